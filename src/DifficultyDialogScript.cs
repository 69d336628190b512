/*
 * Handles the difficulty dialog. A choice sets MainManager's difficulty and match flags from the
 * chosen level, then checks energy and coins before loading GamePlay. Closing goes through
 * MenuScene.
 */
using UnityEngine;

public class DifficultyDialogScript : MonoBehaviour
{
    // The chosen level (MainManager.LevelNumber) is played at difficulty 1 or 2. Like a retry, it needs
    // 10 energy, and RequisiteMin coins for a Coin or None requisite.
    public void OnDifficultyClick(int difficulty)
    {
        // LevelNumber counts from 1, so level 1 reads index 0.
        LevelManager.LevelDetail level = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1];
        MainManager.Instance.DifficultyLevel = difficulty;
        MainManager.Instance.Concert = level.Field == LevelField.Concert;
        MainManager.Instance.GroupPerformance = level.Type == LevelType.Group;
        MainManager.Instance.EventMatch = false;
        MainManager.Instance.ToturialMatch = false;
        // Energy is checked first, so when energy is short the Blit notice shows even if coins are
        // short too.
        if (!EnergyManager.Instance.CanUseEnergy(10))
        {
            NotEnoughThing.Instance.ShowNotEnough(EnoughThing.Blit);
        }
        else if (level.Requisite == LevelRequisite.Coin || level.Requisite == LevelRequisite.None)
        {
            if (MainManager.Instance.Coin >= level.RequisiteMin)
            {
                // Coins are taken before the scene load, while energy is spent after the LoadScene
                // call.
                MainManager.Instance.Coin -= level.RequisiteMin;
                SceneLoader.Instance.LoadScene(Scenes.GamePlay);
                EnergyManager.Instance.UseEnergy(10);
            }
            else
            {
                NotEnoughThing.Instance.ShowNotEnough(EnoughThing.Coin);
            }
        }
        else
        {
            // Other requisites charge no coins, only energy.
            SceneLoader.Instance.LoadScene(Scenes.GamePlay);
            EnergyManager.Instance.UseEnergy(10);
        }
    }

    public void OnCloseClick()
    {
        MenuScene.Instance.HideDialog();
    }

    // The Close animation's last frame.
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
