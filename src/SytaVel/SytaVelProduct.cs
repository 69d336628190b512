/*
 * Downloads a plain-text list of games, caches each game's poster on disk, and shows a randomly
 * chosen poster screen for a game other than this one. Start lowercases bundleID and, when
 * autoCheckForGames is set, runs ReadInfoFile, which parses the list and then starts
 * _FetchGamePosters. Each poster that loads adds its index to loadedGames and sets IsReady.
 * ShowProduct picks, from the loaded games, one shown least often according to seenGames, hands it
 * to OtherGamesSceneController through static fields and instantiates the prefab. The static
 * members use the first copy awakened, and later copies destroy themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SytaVel
{
    public class SytaVelProduct : MonoBehaviour
    {
        public delegate void ready();
        public static event ready OnReady;

        static SytaVelProduct _instance;

        public bool isDebugEnabled;
        public GameObject prefab;

        public string bundleID;
        public bool autoCheckForGames = true;

        public string fileUrl = "https://studio.example/Products/games.xml";

        public bool IsReady
        {
            get
            {
                return isReady;
            }
            // OnReady fires whenever the flag is set while it is still false. Posters only ever
            // set it to true, so listeners hear it once, when the first poster loads.
            private set
            {
                if (!isReady && OnReady != null)
                    OnReady();
                isReady = value;
            }
        }
        bool isReady;
        List<GameInfo> games = new List<GameInfo>();
        /// <summary>
        /// Indices into games whose posters loaded; only these can be shown.
        /// </summary>
        List<int> loadedGames = new List<int>();
        /// <summary>
        /// Holds the show count for each game index. It is sized to games once the list is parsed,
        /// so _ShowProduct needs ReadInfoFile to have finished.
        /// </summary>
        int[] seenGames;
        System.Action doneAction;

        public List<GameInfo> Games
        {
            get
            {
                return games;
            }
        }

        private void Awake()
        {
            if (_instance != null)
            {
                Destroy(gameObject);
                return;
            }
            _instance = this;
        }

        void Start()
        {
            // Lowercasing here and in _ShowProduct matches the lowercased game ids in the
            // comparisons.
            if (string.IsNullOrEmpty(bundleID))
                Debug.LogWarning("Sytavel BundleID is not set", this);
            else
                bundleID = bundleID.ToLower();

            if (autoCheckForGames)
                CheckForGames();
        }

        /// <summary>
        /// Fetches game info from server
        /// </summary>
        public void CheckForGames()
        {
            StartCoroutine(ReadInfoFile());
        }

        IEnumerator ReadInfoFile()
        {
            WWW www = new WWW(fileUrl);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                StringReader reader = new StringReader(www.text);

                // Each record is a title, an id, an image url, a store url, and then a fifth line.
                // A fifth line starting with * marks the game unavailable and ends the record. Any
                // other fifth line becomes the button label, and one more line is read and
                // dropped. Example: "A, a.id, img, url, *" is one unavailable five-line record;
                // "B, b.id, img, url, Get, x" is an available six-line one.
                while (true)
                {
                    string title = reader.ReadLine();
                    if (title == null)
                        break;

                    GameInfo game = new GameInfo();
                    game.gameTitle = title;
                    game.id = reader.ReadLine();
                    game.imageUrl = reader.ReadLine();
                    game.url = reader.ReadLine();
                    string line = reader.ReadLine();
                    // A list that ends right after a url still adds that game, as unavailable.
                    if (line == null)
                    {
                        game.isAvailable = false;
                        games.Add(game);
                        break;
                    }
                    if (line.StartsWith("*"))
                    {
                        game.isAvailable = false;
                    }
                    else
                    {
                        game.isAvailable = true;
                        game.buttonText = line;
                        reader.ReadLine();
                    }

                    games.Add(game);

                }
                if (isDebugEnabled)
                    DebugText("SytaVel games fetched.");

                // Counts start at zero for every game, including this one and any whose poster
                // never loads.
                seenGames = new int[games.Count];
                FetchGamePosters();
            }
            else
            {
                if (isDebugEnabled)
                    DebugText("Reading file error:" + www.error);
            }
        }

        public void FetchGamePosters()
        {
            StartCoroutine(_FetchGamePosters());
        }

        IEnumerator _FetchGamePosters()
        {
            for (int i = 0; i < games.Count; i++)
            {
                // This game's own entry is skipped, so it never gets a poster or enters
                // loadedGames.
                if (games[i].id.ToLower() == bundleID)
                    continue;

                // The cache name is the file name from the image url, so entries whose urls end in
                // the same file name share one cached poster.
                string filePath = Application.persistentDataPath + "/SytaVel/" + Path.GetFileName(games[i].imageUrl);
                string directory = Path.GetDirectoryName(filePath);
                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);

                // A cached file is used as it is, so a changed poster saved under the same file
                // name is not downloaded again.
                if (File.Exists(filePath))
                {
                    WWW www = new WWW("file:///" + filePath);
                    yield return www;

                    if (string.IsNullOrEmpty(www.error))
                    {
                        // Pivot (0,0) puts the sprite origin at its bottom-left corner.
                        Texture2D texture = www.texture;
                        games[i].image = UnityEngine.Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
                        IsReady = true;
                        loadedGames.Add(i);
                        if (isDebugEnabled)
                            DebugText("Poster of game " + games[i].gameTitle + " fetched from local disk");
                    }
                    else
                    {
                        if (isDebugEnabled)
                            DebugText("Error fetching file from local disk, game " + games[i].gameTitle + ", image url=" + filePath + " , error=" + www.error);
                    }
                }
                else
                {
                    WWW www = new WWW(games[i].imageUrl);
                    yield return www;

                    if (string.IsNullOrEmpty(www.error))
                    {
                        // The poster is saved as PNG whatever format was downloaded, and later
                        // runs read it from disk.
                        Texture2D texture = www.texture;
                        SaveTextureToFile(texture, filePath);

                        games[i].image = UnityEngine.Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
                        IsReady = true;
                        loadedGames.Add(i);
                        if (isDebugEnabled)
                            DebugText("Poster of game " + games[i].gameTitle + " fetched from internet");
                    }
                    else
                    {
                        if (isDebugEnabled)
                            DebugText("Error fetching file from local disk, game " + games[i].gameTitle + ", image url=" + filePath + " , error=" + www.error);
                    }
                }


            }
        }

        private void SaveTextureToFile(Texture2D texture, string fileName)
        {
            byte[] bytes = texture.EncodeToPNG();
            FileStream file = File.Open(fileName, FileMode.Create);
            var binary = new BinaryWriter(file);
            binary.Write(bytes);
            file.Close();
        }

        private void _ShowProduct(System.Action doneAction = null)
        {
            this.doneAction = doneAction;

            // Starting at int.MaxValue makes the first eligible game the minimum.
            int minimumShowCount = int.MaxValue;
            bundleID = bundleID.ToLower();
            //find the least used
            List<int> candidateIndices = new List<int>();
            for (int i = 0; i < loadedGames.Count; i++)
            {
                if (games[loadedGames[i]].id.ToLower() != bundleID)
                {
                    // A game with an equal count joins the candidates, and a smaller count
                    // restarts the list. Example: counts 1, 0, 0 for loaded games 0, 2, 3 leave
                    // candidates 2 and 3.
                    if (seenGames[loadedGames[i]] == minimumShowCount)
                        candidateIndices.Add(loadedGames[i]);

                    if (seenGames[loadedGames[i]] < minimumShowCount)
                    {
                        minimumShowCount = seenGames[loadedGames[i]];
                        candidateIndices.Clear();
                        candidateIndices.Add(loadedGames[i]);
                    }
                }
            }

            //choose a random index from candidates
            int index = candidateIndices[UnityEngine.Random.Range(0, candidateIndices.Count)];
            // Random.Range with ints excludes the upper bound, so every candidate can be picked.
            // Raising the count makes the next call prefer the others.
            seenGames[index]++;

            // The statics are set before Instantiate so that the controller's Start finds them.
            OtherGamesSceneController.game = games[index];
            OtherGamesSceneController.doneAction = doneAction;
            Instantiate(prefab);
        }

        public void DebugText(string text)
        {
        }

        /// <summary>
        /// Show a random product - Call this function when you need to show an Other Game button
        /// </summary>
        public static void ShowProduct(System.Action doneAction = null)
        {
            // Needs a SytaVelProduct to have awakened, since it goes through _instance.
            _instance._ShowProduct(doneAction);
        }

        public static bool IsLoaded
        {
            get
            {
                // Returns at once without waiting; it reads false until the first poster loads.
                return _instance.isReady;
            }
        }
    }

    [Serializable]
    public class GameInfo
    {
        public string gameTitle;
        public string imageUrl;
        public string url;
        public string buttonText;
        public bool isAvailable;
        public string id;
        public Sprite image;
    }
}
