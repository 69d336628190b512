using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void ANewUserSeesTheIntrosFirstPage()
    {
        Launch();

        Assert.Contains("IntroText: " + VelmeRel.Alraren.Instance.introText[0], Screen());
    }

    [Fact]
    public void ASubscriberPlaysTheTutorialFromTheMenuAndComesBack()
    {
        Subscriber();
        Launch();
        Assert.Contains("[StartPanel OnStartClick]", Screen());

        Run("tap StartPanel OnStartClick", "wait 6", "tap StartPanel OnStartGameClick", "wait 5");
        Assert.Equal(GameStates.LearnPage, GameScene.Instance.CurrentGameState);

        Run("tap GameScene HideLearning");
        HitNotes(20);

        Assert.Equal(2, Engine.SceneIndex);
        Assert.True(GameScene.Instance == null);
        Assert.Contains("[StartPanel OnStartClick]", Screen());
    }
}
