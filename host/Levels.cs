// The level data LevelManager carries in its inspector: five salons starting at levels 1, 9, 18, 27
// and 36, each ending in a concert (two easy songs, then two hard ones, the vocalist thanking the
// audience between the halves), and level 46 the tutorial.
// Note files are src/Resources/Notes/Level<n>.txt (concerts Level<n>_<song>.txt); the clips are
// silent placeholders as long as each song.
using UnityEngine;

public static class Levels
{
    static readonly int[] SalonStart = { 1, 9, 18, 27, 36, 46 };

    // Per level: type (S solo, G gang, V gang with vocalist), requisite (N none, S star, K crown,
    // C coin: LevelRequisite's order) and RequisiteMin (stars, crowns, or coins a play costs).
    const string Table =
        "SN0 SN0 GN0 SC100 VN0 GS6 VK1 VN0 " +
        "SN0 GN0 VC150 SN0 GS20 VN0 SC150 GK2 VS30 " +
        "GN0 SN0 VC200 GS40 SN0 VN0 GK3 SC200 VC250 " +
        "VN0 SN0 GC250 VS60 SN0 GN0 VK5 SC300 VK6 " +
        "GN0 VN0 SC300 GS80 VN0 SN0 GC350 VK8 GS100 VS110 " +
        "SN0";

    const int Rate = 1000;

    public static void Fill(LevelManager manager)
    {
        string[] rows = Table.Split(' ');
        manager.levels = new LevelManager.LevelDetail[rows.Length];
        int salon = 0;
        for (int i = 0; i < rows.Length; i++)
        {
            int n = i + 1;
            if (n == SalonStart[salon + 1]) salon++;
            bool concert = n < 46 && n == SalonStart[salon + 1] - 1;
            string row = rows[i];
            var l = new LevelManager.LevelDetail
            {
                LevelName = "Level" + n,
                LevelNumber = n,
                TitleLevel = "",
                Field = concert ? LevelField.Concert : LevelField.Normal,
                Type = row[0] == 'S' ? LevelType.Solo : LevelType.Group,
                Requisite = (LevelRequisite)"NSKC".IndexOf(row[1]),
                RequisiteMin = int.Parse(row.Substring(2)),
                FriendsLevel = concert || n == 46 ? new int[0] : new[] { n + 1 },
            };
            l.GemDarsad = row[0] == 'S' ? new int[0] : row[1] == 'S' || row[1] == 'K' ? new[] { 40, 70, 95 } : new[] { 80 };
            int songs = concert ? 4 : 1;
            l.FileName = new string[songs];
            l.LevelTime = new float[songs];
            for (int k = 0; k < songs; k++)
            {
                l.FileName[k] = "Notes/" + l.LevelName + (concert ? "_" + (k + 1) : "");
                l.LevelTime[k] = concert ? 20 : n == 46 ? 18 : 22 + 2 * (n - SalonStart[salon]);
            }
            l.SantoorAudio = Clips(l, "Santoor");
            l.GangAudio = row[0] == 'S' ? new AudioClip[0] : Clips(l, "Gang");
            l.VocalistAudio = row[0] == 'V' ? Clips(l, "Vocalist") : new AudioClip[0];
            l.MySpeackingTime = new LevelManager.VocalSpeakingList[row[0] == 'V' ? songs : 0];
            for (int k = 0; k < l.MySpeackingTime.Length; k++)
            {
                float t = l.LevelTime[k];
                l.MySpeackingTime[k] = new LevelManager.VocalSpeakingList
                {
                    MyVocal = new[]
                    {
                        new LevelManager.VocalSpeacking { Start = t * 0.25f, End = t * 0.25f + 3 },
                        new LevelManager.VocalSpeacking { Start = t * 0.6f, End = t * 0.6f + 3 },
                    }
                };
            }
            manager.levels[i] = l;
        }
    }

    static AudioClip[] Clips(LevelManager.LevelDetail l, string part)
    {
        var clips = new AudioClip[l.LevelTime.Length];
        for (int k = 0; k < clips.Length; k++)
            clips[k] = AudioClip.Create(l.LevelName + "_" + (k + 1) + "_" + part, (int)(l.LevelTime[k] * Rate), 1, Rate, false);
        return clips;
    }
}
