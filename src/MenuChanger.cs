/*
 * Captures the screen as four quarter-screen sprites and starts a pixel transition over them.
 * Show, also bound to the P key, only raises a private flag; LateUpdate does the capture once,
 * after every Update of that frame, then clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuChanger : MonoBehaviour
{
	public GameObject Pixels;
	public Animator PixelsAnimator;
	public bool InProcess;
	public bool ShowingEnd;
	public bool ScreenShotCraet;
	public Image[] P;

	private bool _capture;
	public SpriteRenderer l;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.P))
		{
			Show();
		}
	}

	public void Show()
	{
		if (!InProcess)
		{
			InProcess = true;
		}
		_capture = true;
	}

	void LateUpdate()
	{
		if (_capture)
		{
			Vector2 cur = new Vector2(Screen.currentResolution.width, Screen.currentResolution.height);

			// The resolution saved in cur is restored at the end of this block.
			Screen.SetResolution(Screen.width / 8, Screen.height / 8, true);

			ScreenShotCraet = false;
			ShowingEnd = false;

			// ReadPixels counts from the bottom-left, so P[0] gets the bottom-left quarter, P[1]
			// bottom-right, P[2] top-right and P[3] top-left; with Screen.width 1920 and
			// Screen.height 1080 at this point, each is 960 by 540.
			Texture2D Q1 = new Texture2D(Screen.width / 2, Screen.height / 2);
			Q1.ReadPixels(new Rect(0, 0, Screen.width / 2, Screen.height / 2), 0, 0, false);
			Q1.Apply();
			P[0].sprite = Sprite.Create(Q1, new Rect(new Vector2(0, 0), new Vector2(Screen.width / 2, Screen.height / 2)), Vector2.up);

			Texture2D Q2 = new Texture2D(Screen.width / 2, Screen.height / 2);
			Q2.ReadPixels(new Rect(Screen.width / 2, 0, Screen.width / 2, Screen.height / 2), 0, 0, false);
			Q2.Apply();
			P[1].sprite = Sprite.Create(Q2, new Rect(new Vector2(0, 0), new Vector2(Screen.width / 2, Screen.height / 2)), Vector2.up);

			Texture2D Q3 = new Texture2D(Screen.width / 2, Screen.height / 2);
			Q3.ReadPixels(new Rect(Screen.width / 2, Screen.height / 2, Screen.width / 2, Screen.height / 2), 0, 0, false);
			Q3.Apply();
			P[2].sprite = Sprite.Create(Q3, new Rect(new Vector2(0, 0), new Vector2(Screen.width / 2, Screen.height / 2)), Vector2.up);

			Texture2D Q4 = new Texture2D(Screen.width / 2, Screen.height / 2);
			Q4.ReadPixels(new Rect(0, Screen.height / 2, Screen.width / 2, Screen.height / 2), 0, 0, false);
			Q4.Apply();
			P[3].sprite = Sprite.Create(Q4, new Rect(new Vector2(0, 0), new Vector2(Screen.width / 2, Screen.height / 2)), Vector2.up);

			ScreenShotCraet = true; ;

			Pixels.SetActive(true);
			// Integer Random.Range excludes its upper bound, so Fade becomes 2 or 3.
			PixelsAnimator.SetInteger("Fade", Random.Range(2, 4));

			_capture = false;
			Screen.SetResolution((int)cur.x, (int)cur.y, true);
		}
	}
}
