/*
 * Checks that a lane's PointPool hands out distinct copies parented under itself, and hands one
 * out again once it is deactivated.
 */
using UnityEngine;
using Xunit;

public class PoolTests : Fresh
{
    [Fact]
    public void HandsOutItsOwnInactiveCopiesOfTheNoteInTurn()
    {
        PointPool pool = NoteLanes(3).MyPointPool[0];

        PointScript first = pool.GetFreeItem();
        first.Activate();
        PointScript second = pool.GetFreeItem();
        second.Activate();

        Assert.NotSame(first, second);
        Assert.Same(pool.transform, first.transform.parent);
        Assert.Same(first.transform, first.Signal1.transform.parent);
        // With two handed out nothing is free, so this pool holds two copies.
        Assert.Null(pool.GetFreeItem());
        second.Deactivate();
        Assert.Same(second, pool.GetFreeItem());
    }
}
