/*
 * Polls AdManager each frame. Once an ad has played it closes the dialog and either offers the
 * retry numbers or shows the not-finished notice. Clearing TapsellIsPlayed means each result is
 * handled once.
 */
using UnityEngine;

public class TapsellShowDialog : MonoBehaviour {

    public void OnShowTapsellClick() {
    }
	
	// Update is called once per frame
	void Update () {
        if (AdManager.Instance.TapsellIsPlayed) {
            if (AdManager.Instance.TapsellIsSuccesFull) {
                GameScene.Instance.HideDialog();
                GameScene.Instance.ShowNumbersForTryAgian();

                AdManager.Instance.TapsellIsPlayed = false;
            }
            else {
                GameScene.Instance.HideDialog();
                UiManager.Instance.ShowSubDialog(SubDialogs.NoFinishTapsell);

                AdManager.Instance.TapsellIsPlayed = false;
            }
        }
	}

    /// <summary>
    /// Declining closes the dialog and ends the game.
    /// </summary>
    public void OnCancelClick() {
        GameScene.Instance.HideDialog();
        GameScene.Instance.ChangeGameStates(GameStates.GameOver);
    }
}
