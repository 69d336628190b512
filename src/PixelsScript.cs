/*
 * Ends MenuChanger's running process, marks its end screen shown, hides T.
 */
using UnityEngine;

public class PixelsScript : MonoBehaviour {

	public GameObject T;
	public MenuChanger mc;

	public void End()
	{
		mc.InProcess = false;
		mc.ShowingEnd = true;
		T.SetActive(false);
	}
}
