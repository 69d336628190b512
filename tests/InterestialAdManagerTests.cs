using UnityEngine;
using Xunit;

public class InterestialAdManagerTests : Fresh
{
    /// <summary>A started manager with two Tapsell networks, "first" and "second"; the SDK's one reward
    /// listener is the last started, so only an ad shown by "second" reports back.</summary>
    static InterestialAdManager Launch()
    {
        InterestialAdManager m = Make<InterestialAdManager>();
        m.adSystems = new InterestialAdSystemBase[] { m.gameObject.AddComponent<TapsellHelper>(), m.gameObject.AddComponent<TapsellHelper>() };
        m.adSystems[0].systemName = "first";
        m.adSystems[1].systemName = "second";
        Engine.Step();
        return m;
    }

    [Fact]
    public void ANetworkSwitchedOffStaysOffAfterARestart()
    {
        Launch().SetDisabledSystems(1);
        Engine.Reset();

        string shownBy = null;
        Launch().ShowAd((result, system) => shownBy = system);

        Assert.Equal("second", shownBy);
    }
}
