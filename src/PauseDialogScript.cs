/*
 * Handles the in-game pause dialog. On enable the layout changes for event matches. Resume returns
 * to play. Main Menu and Restart each stop GameScene coroutines, enter the Load state, load a
 * scene and reset Time.timeScale to 1. Restart needs 10 energy, and for levels whose requisite is
 * Coin or None it also needs the level's RequisiteMin coins.
 */
using UnityEngine; 
using UnityEngine.UI;  

public class PauseDialogScript : MonoBehaviour
{

	
	

	public GameObject MyRestartButton;
	public RectTransform MyMainMenuButtonRect;

	void OnEnable()
	{
		// Event matches hide Restart and move the main menu button to x -3.9 instead of -57,
		// keeping y at -58.3.
		if(MainManager.Instance.EventMatch)
		{
			MyRestartButton.SetActive(false);
			MyMainMenuButtonRect.anchoredPosition=new Vector2(-3.9f,-58.3f);
		}
		else
		{
			MyRestartButton.SetActive(true);
			MyMainMenuButtonRect.anchoredPosition=new Vector2(-57f,-58.3f);
		}

	}

	public void OnResumeClick()
	{
		// Reactivates the shared button that OnBackPuzzClick deactivated after a Pause click.
		MiniShopScript.Instance.ActivePauseButton();
		GameScene.Instance.ChangeGameStates(GameStates.GamePlay);
		GameScene.Instance.HideDialog();
	}

	public void OnMainMenuClick()
	{
		MiniShopScript.Instance.ActivePauseButton();
		MiniShopScript.Instance.ChangeButton(ButtonState.Hide,ButtonStyle.Pause);
		GameScene.Instance.StopAllCoroutinesGameScene();
		GameScene.Instance.ChangeGameStates(GameStates.Load);
		MainManager.Instance.GoMenuPage=1;
		SceneLoader.Instance.LoadScene(Scenes.Menu);
		Time.timeScale=1;
	}

	public void OnRestartClick()
	{
		if(EnergyManager.Instance.CanUseEnergy(10))
		{

			// LevelNumber is 1-based, hence the -1 index. Example: RequisiteMin 200 with 350 coins
			// leaves 150 and restarts. Energy is only checked up front and is deducted after the
			// load has started.
			if(LevelManager.Instance.levels[MainManager.Instance.LevelNumber-1].Requisite==LevelRequisite.Coin || LevelManager.Instance.levels[MainManager.Instance.LevelNumber-1].Requisite==LevelRequisite.None)
			{
				if(MainManager.Instance.Coin>=LevelManager.Instance.levels[MainManager.Instance.LevelNumber-1].RequisiteMin) 
				{
					MainManager.Instance.Coin-=LevelManager.Instance.levels[MainManager.Instance.LevelNumber-1].RequisiteMin;
					
					GameScene.Instance.StopAllCoroutinesGameScene();
					GameScene.Instance.ChangeGameStates(GameStates.Load);
					SceneLoader.Instance.LoadScene(Scenes.GamePlay);
					Time.timeScale=1;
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
				Time.timeScale=1;
				EnergyManager.Instance.UseEnergy(10);
			}
		}
		else
		{
			NotEnoughThing.Instance.ShowNotEnough(EnoughThing.Blit);
		}



	}

}
