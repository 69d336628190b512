/*
 * Stands in for the SavWav script: Save writes an AudioClip as a 16-bit PCM WAV file, name.wav under
 * Application.persistentDataPath.
 */
using System;
using System.IO;
using UnityEngine;

public static class SavWav
{
    public static void Save(string name, AudioClip clip)
    {
        string path = Path.Combine(Application.persistentDataPath, name + ".wav");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        float[] samples = new float[clip.samples * clip.channels];
        // With this stub's AudioClip, GetData gives zeros, so every file written here is silence
        // of the clip's length.
        clip.GetData(samples, 0);
        using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
        {
            writer.Write("RIFF".ToCharArray());
            writer.Write(36 + samples.Length * 2);
            writer.Write("WAVEfmt ".ToCharArray());
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)clip.channels);
            writer.Write(clip.frequency);
            writer.Write(clip.frequency * clip.channels * 2);
            writer.Write((short)(clip.channels * 2));
            writer.Write((short)16);
            writer.Write("data".ToCharArray());
            writer.Write(samples.Length * 2);
            foreach (float sample in samples)
                writer.Write((short)(Math.Clamp(sample, -1f, 1f) * 32767));
        }
    }
}
