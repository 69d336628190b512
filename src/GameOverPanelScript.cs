/*
 * Game-over panel: on enable it shows the match's coins and mistakes and hides restart during
 * event matches. Its buttons retry the level, return to the menu or open the store, each stopping
 * the game scene and resetting time scale.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class GameOverPanelScript : MonoBehaviour
{

    public Text CoinText;
    public Text MistakeText;
    public GameObject ReStartButton;

    private void OnEnable()
    {
        CoinText.text = GameScene.Instance.TakedCoin.ToString();

        MistakeText.text = GameScene.Instance.MatchMistake.ToString() + "          ﺎﻄﺧ";
        if (MainManager.Instance.EventMatch)
        {
            ReStartButton.SetActive(false);
        }
        else
        {
            ReStartButton.SetActive(true);
        }
    }

    private void Timeaction(System.DateTime time)
    {
        EventService.Instance.EventShowService(time);
    }

    public void OnTryAgainClick()
    {
        // A retry always needs 10 energy; without it the not-enough panel opens and nothing else
        // changes.
        if (EnergyManager.Instance.CanUseEnergy(10))
        {
            // Coin and no-requisite levels also charge RequisiteMin coins. With 40 coins and
            // RequisiteMin 50, the coin warning shows and no energy is used. Other requisites cost
            // only energy.
            if (LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Requisite == LevelRequisite.Coin || LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Requisite == LevelRequisite.None)
            {
                if (MainManager.Instance.Coin >= LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].RequisiteMin)
                {
                    MainManager.Instance.Coin -= LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].RequisiteMin;
                    GameScene.Instance.StopAllCoroutinesGameScene();
                    GameScene.Instance.ChangeGameStates(GameStates.Load);
                    SceneLoader.Instance.LoadScene(Scenes.GamePlay);
                    Time.timeScale = 1;
                    // Energy is spent only on paths that pass every check, after the reload has
                    // been started.
                    EnergyManager.Instance.UseEnergy(10);
                }
                else
                {
                    NotEnoughThing.Instance.ShowNotEnough(EnoughThing.Coin);
                }
            }
            else
            {
                GameScene.Instance.StopAllCoroutinesGameScene();
                GameScene.Instance.ChangeGameStates(GameStates.Load);
                SceneLoader.Instance.LoadScene(Scenes.GamePlay);
                Time.timeScale = 1;
                EnergyManager.Instance.UseEnergy(10);
            }
        }
        else
        {
            NotEnoughThing.Instance.ShowNotEnough(EnoughThing.Blit);
        }
    }

    public void OnMainMenuClick()
    {
        GameScene.Instance.StopAllCoroutinesGameScene();
        GameScene.Instance.ChangeGameStates(GameStates.Load);
        MainManager.Instance.GoMenuPage = 1;
        SceneLoader.Instance.LoadScene(Scenes.Menu);
        Time.timeScale = 1;
    }

    public void OnStoreClick()
    {
        GameScene.Instance.StopAllCoroutines();
        GameScene.Instance.ChangeGameStates(GameStates.Load);
        SceneLoader.Instance.LoadScene(Scenes.Store);
        Time.timeScale = 1;
    }

    private void OnDisable()
    {
        // Clears the event service's processing flag when the panel is hidden.
        EventService.Instance.EventServiceProcess = false;
    }
}
