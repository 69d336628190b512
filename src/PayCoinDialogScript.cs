/*
 * Shows the game-over "continue" dialog. Each time it is enabled it raises GameScene's
 * NumberOfGameOver, so the coin price of continuing grows with it, e.g. NeededCoin 50 costs 50,
 * then 100, then 150. It also offers an ad-based continue, a one-gem unlock of the next level, and
 * cancel into GameOver.
 */
using UnityEngine; 
using UnityEngine.UI;  
using System;

public class PayCoinDialogScript : MonoBehaviour 
{

	public int NeededCoin;
	public GameObject Numbers;


	public GameObject SeeVideoAdsButton;

	public GameObject UnlockButtonObj;

	public Text PayCoinButtonText;
	
	void OnEnable()
	{
		// Incremented before the price text is built, so the first showing costs NeededCoin × 1.
		GameScene.Instance.NumberOfGameOver+=1;
		PayCoinButtonText.text="ﻪﻜﺳ "+NeededCoin*GameScene.Instance.NumberOfGameOver+" ﺎﺑ ىﺯﺎﺑ ى ﻪﻣﺍﺩﺍ";

		if(AdManager.Instance.HasConnection())
		{
			if(InterestialAdManager.Instance.IsAdAvailable)
					SeeVideoAdsButton.SetActive(true);
			else
					SeeVideoAdsButton.SetActive(false);
		}
		else
		{
		SeeVideoAdsButton.SetActive(false);
		}

		// The unlock button appears only for Coin or None requisite levels outside the Concert
		// field, when a next level exists and is locked, and outside event matches. LevelNumber is
		// used as the index of the next level because levels are 1-based.
		if(LevelManager.Instance.levels[MainManager.Instance.LevelNumber-1].Requisite==LevelRequisite.Coin || LevelManager.Instance.levels[MainManager.Instance.LevelNumber-1].Requisite==LevelRequisite.None)
		{

			if(LevelManager.Instance.levels[MainManager.Instance.LevelNumber-1].Field!=LevelField.Concert)
			{
				if(MainManager.Instance.LevelNumber < LevelManager.Instance.levels.Length && !LevelManager.Instance.levels[MainManager.Instance.LevelNumber].UnLock)
				{

				if(!MainManager.Instance.EventMatch)
					UnlockButtonObj.SetActive(true);
				else
				UnlockButtonObj.SetActive(false);
		}
		else
		UnlockButtonObj.SetActive(false);
		}
		}
		else
		{
			UnlockButtonObj.SetActive(false);
		}

	}
	public void OnPayCoinClick()
	{
		// Uses the same multiplier as the text shown in OnEnable, so the charge matches the label.
		if(MainManager.Instance.Coin>=NeededCoin*GameScene.Instance.NumberOfGameOver)
		{
			MainManager.Instance.Coin-=NeededCoin*GameScene.Instance.NumberOfGameOver;
			GameScene.Instance.HideDialog();
			GameScene.Instance.ShowNumbersForTryAgian();
		}
		else
		{
			NotEnoughThing.Instance.ShowNotEnough(EnoughThing.Coin);
		}
	}

	public void OnUnlockLevel()
	{
		// Costs one gem. The menu opens with GoMenuPage 2 after LevelUnlocker runs.
		if(MainManager.Instance.MyGem>=1)
		{
			MainManager.Instance.MyGem--;
			LevelManager.Instance.LevelUnlocker(false);
			
			GameScene.Instance.StopAllCoroutinesGameScene();
			GameScene.Instance.ChangeGameStates(GameStates.Load);
			MainManager.Instance.GoMenuPage=2;
			SceneLoader.Instance.LoadScene(Scenes.Menu);
			Time.timeScale=1;
		}
		else
		{
			NotEnoughThing.Instance.ShowNotEnough(EnoughThing.Gem);
		}
	}

	static Action<AdShowResult, string> dc;
	public void OnWatchVideoClick()
	{
		if(AdManager.Instance.HasConnection())
		{
			// Showed and Installed both count as watched and continue the game. Failed and user
			// cancel each open their own sub-dialog, and any other result does nothing.
			InterestialAdManager.Instance.ShowAd((state,name) =>
				                                     {
				switch(state)
				{
				case AdShowResult.Failed: UiManager.Instance.ShowSubDialog(SubDialogs.NoTapsell);
					break;
				case AdShowResult.CancelledByUser: UiManager.Instance.ShowSubDialog(SubDialogs.NoFinishTapsell);
					break;
				case AdShowResult.Showed:
				case AdShowResult.Installed: GameScene.Instance.HideDialog();
					GameScene.Instance.ShowNumbersForTryAgian();
					break;
				}
			}, "YOUR_AD_ZONE_ID");

		}
		else
		{
			UiManager.Instance.ShowSubDialog(SubDialogs.NoTapsell);
		}

	}

	public void OnCancelClick()
	{
		// Hides the dialog before entering GameOver.
		GameScene.Instance.HideDialog();
		GameScene.Instance.ChangeGameStates(GameStates.GameOver);
		
	}
}
