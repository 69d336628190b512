/*
 * Checks that ImportManager reads a note file from the resources root into a LevelDetails, even
 * under a comma-decimal culture.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ImportManagerTests : Fresh
{
    [Fact]
    public void ReadsTheThreeLanesAndTheSpeedOfANoteFile()
    {
        Engine.ResourcesRoot = Data;
        Directory.CreateDirectory(Data);
        // Each lane ends at "*". Lane 1 holds 1.5 and 3, lane 2 holds 2, lane 3 is empty, and 1.25
        // is the speed. Every lane gets a leading 0, and DelayedTime is 2.2 / 1.25 = 1.76.
        File.WriteAllText(Path.Combine(Data, "Level.txt"), "1.5\n3\n*\n2\n*\n*\n1.25\n*\n");
        ImportManager import = Make<ImportManager>();
        LevelDetails read = null;

        OnACommaLocale(() =>
        {
            import.LoadLevel("Level", l => read = l);
            // The callback arrives only after a frame step.
            Engine.Step();
        });

        Assert.Equal(new[] { 0f, 1.5f, 3f }, read.Line1PointTime);
        Assert.Equal(new[] { 0f, 2f }, read.Line2PointTime);
        Assert.Equal(new[] { 0f }, read.Line3PointTime);
        Assert.Equal(1.25f, read.LevelSpeed);
        Assert.Equal(2, read.Line1PointsNumber);
        Assert.Equal(2.2f / 1.25f, read.DelayedTime);
    }
}
