/*
 * Pauses the game from its own button or from a mini shop pause event, listening only while the
 * panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayPanelScript : MonoBehaviour
{

    void OnEnable()
    {
        MiniShopScript.OnButtonClickEvent += MiniShopScript_OnButtonClickEvent;
    }
    void OnDisable()
    {
        // Unsubscribing keeps the static event from calling a disabled panel.
        MiniShopScript.OnButtonClickEvent -= MiniShopScript_OnButtonClickEvent;
    }

    void MiniShopScript_OnButtonClickEvent(ButtonStyle style)
    {
        if (style == ButtonStyle.Pause)
            OnPauseClick();
    }

    public void OnPauseClick()
    {
        GameScene.Instance.ChangeGameStates(GameStates.Pause);
        GameScene.Instance.ChangePauseStates(PauseStates.MenuPause);
    }
}
