/*
 * Seeds saved progress for level 6, opens and plays it, then checks that the level keeps its best
 * stars and gems, unlocks level 7 and credits only newly earned rewards. The win page is then
 * checked mid-count, tapped through, and left for the level list.
 */
using UnityEngine;
using Xunit;

public class WinTests : Play
{
    [Fact]
    public void AWinKeepsTheBestUnlocksTheNextLevelAndCreditsOnlyWhatIsNew()
    {
        Subscriber(); // level 6 played before: a star, the first of its three gems and the crown
        PlayerPrefs.SetInt("Level6Stars", 1);
        PlayerPrefs.SetInt("Level6Gems", 1);
        PlayerPrefs.SetInt("Level6Crown", 1);
        GamePlayTests.Open(6);
        int coins = MainManager.Instance.Coin, gems = MainManager.Instance.MyGem;

        Run("tap StartPanel OnStartGameClick");
        HitNotes(33);
        // Index 5 is level 6. Three gems saved against one before adds exactly two to MyGem.
        LevelManager.LevelDetail level = LevelManager.Instance.levels[5];
        Assert.Equal(3, level.Stars);
        Assert.Equal(3, level.Gems);
        Assert.Equal(gems + 2, MainManager.Instance.MyGem);
        Assert.True(LevelManager.Instance.levels[6].UnLock);

        Run("wait 5.2");
        WinPagePanelScript page = GameScene.Instance.WinPagePanel.GetComponent<WinPagePanelScript>();
        int total = 100 + 2 * 50 + GameScene.Instance.TakedCoin; // WinAward, StarAward for two new stars, no crown again
        Assert.Equal(coins + total, MainManager.Instance.Coin);
        Assert.Same(page.UsedStarSprite, page.StarsBaseImage[0].sprite);
        Assert.Same(page.UsedGemSprite, page.GemBaseImage[0].sprite);
        // The first gem was already saved, so only the two new gems get "Get" set.
        Assert.Equal(new[] { false, true, true }, new[] { page.Gems[0].GetBool("Get"), page.Gems[1].GetBool("Get"), page.Gems[2].GetBool("Get") });
        string counting = Screen();
        Assert.Contains("WinSavedCrown", counting);
        Assert.DoesNotContain("WinCrown\n", counting);
        // After 5.2 seconds the coin count is still running, so the text sits strictly between
        // zero and the total.
        Assert.InRange(int.Parse(page.CoinText.text), 1, total - 1);

        // One tap does not yet reach the total; the second tap does.
        Run("tap WinPage OnEndAnimationClick");
        Assert.NotEqual(total.ToString(), page.CoinText.text);
        Run("tap WinPage OnEndAnimationClick", "wait 0.05");
        Assert.Contains("WinCoins: " + total + "\n", Screen());
        Assert.Contains("[WinPage OnNextClick]", Screen());

        Run("tap WinPage OnNextClick", "wait 3");
        // Next leads to scene 2, where level 7 is shown without its lock.
        Assert.Equal(2, Engine.SceneIndex);
        Assert.Contains("[Level7 OnLevelClick]", Screen());
        Assert.DoesNotContain("Level7Lock", Run("wait 2", "screen"));
    }
}
