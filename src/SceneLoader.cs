/*
 * Singleton that switches scenes behind a black fade. Each LoadScene call shows the fade, sets
 * MainManager's scene index and loads the level one second later, or first shows an interstitial
 * ad when enough time has passed since the last one. Entering GamePlay fades the main music out in
 * Update, and the fade lifts only after the UI and map report in through IAmLoaded. Start loads
 * the Loader scene and waits for the intro event before moving on to the menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneLoader : MonoBehaviour {


	public static SceneLoader Instance
	{
		get
		{
			return _refrence;
		}
	}
	/// <summary>
	/// Set in Awake, so Instance is null for code that runs before this object wakes.
	/// </summary>
	static SceneLoader _refrence = null;
	void Awake ()
	{
		_refrence = this;
	}

	public GameObject PleaseWaitText;
	public GameObject BlackImageObj;
	UnityEngine.UI.RawImage BlackColor;
	public Animator BlackAnimator;
	Color t;
	bool _blackShow;
	bool _uiLoaded = false;
	bool _mapLoaded = false;
	bool _gamePlayFinishLoad = false;
	public int NumebrOfLoad;
	public AudioSource MainMusic;
	public Scenes CurrentScene;

	void Start ()
	{
		BlackColor = BlackImageObj.GetComponent<UnityEngine.UI.RawImage> ();
		VelmeRel.Alraren.OnIntroDone += Alraren_OnIntroDone;
		LoadScene (Scenes.Loader);
		// Reset after the first LoadScene call, so the startup Loader call is not counted.
		NumebrOfLoad = 0;
	}

	void Alraren_OnIntroDone ()
	{
		MiniShopScript.Instance.gameObject.SetActive (true);
		LoadScene(Scenes.Menu);
	}

	void Update ()
	{
		// The fade hides once per gameplay load, after both IAmLoaded(1) and an IAmLoaded call
		// with another number have arrived.
		if (CurrentScene == Scenes.GamePlay && _gamePlayFinishLoad == false && _uiLoaded && _mapLoaded)
		{
			_gamePlayFinishLoad = true;
			HideBlackImage();
		}
		if (AudioLowing)
		{
			tim += Time.deltaTime;
			// Volume falls linearly from its starting level to zero as tim * 1.3 reaches 1, after
			// about 0.77 s; playback then stops and volume resets to 1 for the next Play.
			Instance.MainMusic.volume = Mathf.Lerp(audioValume, 0f, tim * 1.3f);
			if (Instance.MainMusic.volume == 0)
			{
				Instance.MainMusic.Stop();
				Instance.MainMusic.volume = 1;
				AudioLowing = false;
			}
		}
	}

	bool AudioLowing;
	float audioValume;
	float tim;
	public bool AdMenu;
	public void LoadScene (Scenes s)
	{
		NumebrOfLoad ++;
		switch (s)
		{		
		case Scenes.Loader :
			CurrentScene = Scenes.Loader;
			MainManager.Instance.CurrentScene = 0;
			if (!MainMusic.isPlaying)
			{
				MainMusic.Play();		
			}
			break;
			
		case Scenes.Menu :
			ShopManager.Instance.CheckForOffer();
			AdMenu = true;
			EventService.Instance.EventServiceProcess = false;

			ShowBlackImage();
			// CurrentScene still holds the previous scene here, so the ad check only runs when
			// leaving gameplay. With the last ad at 100 s and DistanceShowAd at 180, an ad is
			// allowed from 280 s on.
			if (CurrentScene == Scenes.GamePlay)
			{	

				if ((Time.time - AdManager.Instance.LastShowAd >= AdManager.Instance.DistanceShowAd) && AdManager.Instance.ZooriAvaible)
				{
					ShowBlackImage();
					StartCoroutine(WaitForShowAds(0.1f));
				}
				else
				{						
					StartCoroutine(WaitForLoad(1,"Menu"));
					MainManager.Instance.CurrentScene = 1;
					if (!MainMusic.isPlaying)
					{
						MainMusic.Play();		
					}
				}
			}
			else
			{	
				StartCoroutine(WaitForLoad(1,"Menu"));
				MainManager.Instance.CurrentScene = 1;
				if (!MainMusic.isPlaying)
				{
					MainMusic.Play();		
				}
			}
			CurrentScene = Scenes.Menu;
			break;
			
		case Scenes.GamePlay :
			ShopManager.Instance.CheckForOffer();
			AdMenu = false;
			
			EventService.Instance.EventServiceProcess = false;
			// Replaying from gameplay can show an interstitial first, or otherwise a SytaVel ad;
			// these branches leave CurrentScene and the load to what follows the ad.
			if (CurrentScene == Scenes.GamePlay)
			{			
				if ((Time.time - AdManager.Instance.LastShowAd >= AdManager.Instance.DistanceShowAd) && AdManager.Instance.ZooriAvaible)
				{
					ShowBlackImage();
					StartCoroutine(WaitForShowAds(1f));
				}
				else if (((Time.time - AdManager.Instance.LastShowSytaVel >= AdManager.Instance.DistanceShowSytaVel) && SytaVel.SytaVelProduct.IsLoaded))
				{
					ShowBlackImage();
					StartCoroutine(WaitForShowAds(1f,true));
				}
				else
				{	
					CurrentScene = Scenes.GamePlay;
					ShowBlackImage();
					StartCoroutine(WaitForLoad(1,"GamePlay"));
					MainManager.Instance.CurrentScene = 2;
					if (MainMusic.isPlaying)
					{
						AudioLowing = true;
						audioValume = Instance.MainMusic.volume;
						tim = 0;
					}
				}
			}
			else
			{	
				CurrentScene = Scenes.GamePlay;
				ShowBlackImage();
				StartCoroutine(WaitForLoad(1,"GamePlay"));
				MainManager.Instance.CurrentScene = 2;
				if (MainMusic.isPlaying)
				{
					AudioLowing = true;
					audioValume = Instance.MainMusic.volume;
					tim = 0;
				}
			}
			break;
			
		case Scenes.Store :
			ShopManager.Instance.CheckForOffer();
			EventService.Instance.EventServiceProcess = false;
			CurrentScene = Scenes.Store;
			ShowBlackImage();
			StartCoroutine(WaitForLoad(1,"Store"));
			MainManager.Instance.CurrentScene = 3;
			if (!MainMusic.isPlaying)
			{
				MainMusic.Play();		
			}
			break;
			
		default :
			break;
		}
	}


	IEnumerator WaitForShowAds (float s , bool glim = false)
	{
		yield return new WaitForSeconds(s);
		if (!glim)
		{
			// The callback loads the next scene whatever the ad result was.
			InterestialAdManager.Instance.ShowAd((result, name) => 
			{
				Instance.LoadGameSceneFromAdVideo();
			}, "zone");
		}
		else
		{
			AdManager.Instance.ShowSytaVel();
		}
	}

	/// <summary>
	/// AdMenu, set by the last Menu or GamePlay request, decides whether the ad ends in gameplay,
	/// loaded at once, or in the menu after one second.
	/// </summary>
	public void LoadGameSceneFromAdVideo ()
	{
		if (!AdMenu) {
			CurrentScene = Scenes.GamePlay;
			Application.LoadLevel ("GamePlay");
			MainManager.Instance.CurrentScene = 2;
			if (MainMusic.isPlaying) {
				AudioLowing = true;
				audioValume = Instance.MainMusic.volume;
				tim = 0;
			}
		} else {

			StartCoroutine (WaitForLoad (1, "Menu"));
			MainManager.Instance.CurrentScene = 1;
			if (!MainMusic.isPlaying) {
				MainMusic.Play ();		
			}
		}
	}

	IEnumerator WaitForLoad (float s , string LevelName)
	{
		yield return new WaitForSeconds(s);
		Application.LoadLevel(LevelName);
	}

	public void ShowBlackImage ()
	{
		PleaseWaitText.SetActive (true);
		_blackShow = true;
		BlackAnimator.SetBool ("Show", true);
	}

	public void HideBlackImage ()
	{
		BlackAnimator.SetBool ("Show", false);
		_blackShow = false;
		StartCoroutine(WaitForDisableBlackImage(1f));
	}

	IEnumerator WaitForDisableBlackImage (float s)
	{
		yield return new WaitForSeconds(s);
	}

	/// <summary>
	/// Number 1 marks the UI as loaded; any other number marks the map.
	/// </summary>
	public void IAmLoaded (int number)
	{
		if (number == 1) {
			_uiLoaded = true;
		} else {
			_mapLoaded = true;		
		}
	}

	public void IAmDisable (int number)
	{
		_gamePlayFinishLoad = false;
		if (number == 1) {
			_uiLoaded = false;
		} else {
			_mapLoaded = false;		
		}
	}
}
