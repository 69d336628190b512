/*
 * Pressing K copies the full screen into a new texture at frame end and shows it on MySprite with
 * a top-left pivot.
 */
using UnityEngine;

public class ScreenShoter : MonoBehaviour {
	
	public Texture2D mTexture;
	public Camera c;
	public SpriteRenderer MySprite;
	
	void Start () {
	
	}
	bool Take ;
	void LateUpdate () {
		Take = Take || Input.GetKeyDown ("k");
		if (Take) {
			Texture2D tex = new Texture2D(Screen.width,Screen.height);
			tex.ReadPixels (new Rect(0,0,Screen.width,Screen.height),0,0);
			tex.Apply();
			mTexture = tex;
			MySprite.sprite = Sprite.Create(mTexture,new Rect(new Vector2(0,0),new Vector2(Screen.width,Screen.height)),Vector2.up);
			Take = false;		
		}		
	}
}
