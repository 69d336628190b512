/*
 * When its animation ends, hides GameScene's Numbers object, sets CurrentMistake to 9 and returns
 * to gameplay.
 */
using UnityEngine;

public class NumberShowAgianScript : MonoBehaviour {

	public void OnEndAnimation()
	{
		GameScene.Instance.Numbers.SetActive(false);
		GameScene.Instance.CurrentMistake = 9;
		GameScene.Instance.ChangeGameStates(GameStates.GamePlay);
		GameScene.Instance.DisableGameOver(3);
	}
}
