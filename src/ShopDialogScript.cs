/*
 * Shop dialog holding an audio clip and a text box; its close button hides the current dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopDialogScript : MonoBehaviour
{
    public AudioClip MyAudio;

    public Text MytextBox;

    public void OnCloseClick()
    {
        MenuScene.Instance.HideDialog();
    }

    public void OnSaveClick()
    {

    }
}
