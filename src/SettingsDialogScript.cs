/*
 * Settings dialog: shows the version text on enable, pushes slider changes to the shared listener
 * volume and can swap itself for the credits dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsDialogScript : MonoBehaviour
{
    public Slider VolumeSlider;

    public Text VersionSettingText;

    void OnEnable()
    {
        // The version code is divided by 100 and shown with two decimals, e.g. 105 becomes 1.05.
        VersionSettingText.text = (PortalManager.Instance.BundleVersionCode / 100f).ToString("F2") + " : ﻪﺨﺴﻧ ﻩﺭﺎﻤﺷ";
    }

    void Update()
    {

    }

    public void OnCloseClick()
    {
        MenuScene.Instance.HideDialog();
    }

    public void OnChange()
    {
        MainManager.Instance.AudioListenersValume = VolumeSlider.value;
    }

    public void OnCreditsClick()
    {
        MenuScene.Instance.HideDialog();
        MenuScene.Instance.ShowDialog(Dialogs.Credits);
    }
}
