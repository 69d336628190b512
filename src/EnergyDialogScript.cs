/*
 * Rewrites the dialog's time text every frame with EnergyManager.TimeToEnother().
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyDialogScript : MonoBehaviour
{
    public Text TimeText;

    void Update()
    {
        TimeText.text = EnergyManager.Instance.TimeToEnother();
    }
}
