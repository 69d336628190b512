/*
 * Pools marker objects and activates a free one at a per-line anchored position; Awake publishes
 * the newest instance through Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class WrongCanvas : MonoBehaviour {
	public GameObject[] MyWrong;
	public RectTransform[] MyWrongTransform;
	public Image[] MyWrongImage;

	public Sprite NormalWrongSprite;
	public Sprite BadTouchSprite;

	public Vector2[] Line;

	private static WrongCanvas _refrence = null;
	public static WrongCanvas Instance {
		get {
			return _refrence; 
		}
	}

	void Awake() {
		_refrence = this;
	}

	/// <summary>
	/// Picks the first inactive slot, doing nothing when all are active; the three arrays share
	/// indices and line must index Line.
	/// </summary>
	public void ShowWrong(int line, bool BadTouch = false){
		for (int i = 0; i < MyWrong.Length; i++) {
			if (!MyWrong [i].activeSelf) {
				MyWrong[i].SetActive(true);
				MyWrongTransform [i].anchoredPosition = Line [line];
				if (BadTouch) {
					MyWrongImage[i].sprite = BadTouchSprite;
					MyWrongImage[i].SetNativeSize();
				} else {
					MyWrongImage[i].sprite = NormalWrongSprite;
					MyWrongImage[i].SetNativeSize();
				}
				break;
			}
		}
	}
}
