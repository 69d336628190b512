/*
 * Checks how two notes in neighbouring lanes at nearly one time pair up: they become twins, only
 * one signal shows, and hiding the twin hides it.
 */
using UnityEngine;
using Xunit;

public class PointScriptTests : Fresh
{
    /// <summary>What GameScene.PointCreator does for a note of a lane.</summary>
    static PointScript Note(int lane, float time)
    {
        // Lanes count from 1 while the pools are indexed from 0, so lane 1 takes MyPointPool[0].
        PointScript n = GameScene.Instance.MyPointPool[lane - 1].GetFreeItem();
        n.LineNumber = lane;
        n.Activate();
        n.MyTime = time;
        return n;
    }

    [Fact]
    public void NotesAtOneTimeInLanesOneAndTwoShowOneSignalThatEitherHides()
    {
        NoteLanes(3);
        // The times 2 and 2.03 differ by 0.03 and still pair, as the asserts show.
        PointScript one = Note(1, 2f), two = Note(2, 2.03f);

        Engine.Wait(0.05f);

        Assert.Same(two, one.MyTwin);
        Assert.True(one.Signal1.activeSelf);
        Assert.False(one.Signal2.activeSelf);
        Assert.False(two.Signal1.activeSelf);
        two.DeactiveTwin();
        Assert.False(one.Signal1.activeSelf);
    }
}
