/*
 * Runs the top header (gem, coin and energy counts), the mini store panel with three tabs and a
 * shared back/pause button, and exposes itself through a static Instance set in Awake. Start fills
 * the header and caches each raw value as a string. Update then compares the live values with
 * those strings every frame: it shows a green "+n" or red "-n" change label, refreshes the capped
 * header text and stores the new value. ShowMiniStore opens the store together with the header and
 * a Back button. OnBackPuzzClick unwinds open UI in a fixed priority and otherwise raises
 * OnButtonClickEvent with the current button style.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class MiniShopScript : MonoBehaviour {


	#region Header

	public HeaderState CurrentHeaderState;
	public Animator HeaderAnimator;


	#endregion



	#region Button

	/// <summary>
	/// Raised by OnBackPuzzClick with CurrentButtonStyle only when the app is not in the intro, and
	/// no store page, phone or not-enough page is open; subscribers decide what Back or Pause
	/// means.
	/// </summary>
	public delegate void ButtonClickEvent (ButtonStyle style);
	public static event ButtonClickEvent OnButtonClickEvent;

	/// <summary>
	/// Raised with Back instead of OnButtonClickEvent while CurrentPhone is anything but None.
	/// </summary>
	public delegate void PhoneBackEvent (ButtonStyle style);
	public static event PhoneBackEvent OnPhoneButtonClickEvent;

	public ButtonState CurrentButtonState;
	public ButtonStyle CurrentButtonStyle;
	public Animator ButtonAnimator;
	public GameObject ButtonBackIcon;
	public GameObject ButtonPauseIcon;
	public GameObject ButtonObj;

	#endregion

	#region Mini Shop

	public StoreTab CurrentStoreTab;
	public GameObject StorePage;
	public GameObject CoinTab;
	public GameObject GemTab;
	public GameObject BlitTab;

	public Text HeaderCoinText;
	public Text HeaderGemText;
	public Text HeaderBlitText;



	/// <summary>
	/// Hold the unformatted ToString of the last value Update handled. Update compares them with
	/// the live value and passes them to int.Parse, so they must hold plain digits and never the
	/// capped or comma-grouped header text.
	/// </summary>
	public string HeaderCoinString;
	public string HeaderGemString;
	public string HeaderBlitStirng;

	public Text HeaderCoinTextNumberChange;
	public Text HeaderGemTextNumberChange;
	public Text HeaderBlitTextNumberChange;

	public GameObject HeaderCoinTextNumberChangeG;
	public GameObject HeaderGemTextNumberChangeG;
	public GameObject HeaderBlitTextNumberChangeG;

	public string coint;
	public string gemt;
	public string tickett;

	public Image CoinTabButton;
	public Image GemTabButton;
	public Image TicketTabButton;

	public Color NormalColor;
	public Color SelectedColor;

	public PhoneState CurrentPhone;

	/// <summary>
	/// When true, OnTabClick forwards to StoreScene instead of opening the mini store.
	/// </summary>
	public bool InStorePos;



	//تخفیف

	public GameObject CoinTakhfifPage;
	public GameObject GemTakhfifPage;

	public Text CoinTakhfifText;
	public Text GemTakhfifText;

	#endregion

	/// <summary>
	/// Set by Awake; null until an Awake runs, and a later Awake replaces an earlier one.
	/// </summary>
	private static MiniShopScript _refrence = null;



	public static MiniShopScript Instance {
		get {
			return _refrence;
		}

	}

	void Awake(){
		_refrence = this;

	}



	public int MyGem {
		get {
            return MainManager.Instance.MyGem;
		}
	}

    public GameObject FreeCoinsPage;


	void Start () {
		HeaderGemText.text=MyGem.ToString();
		HeaderCoinText.text=MainManager.Instance.Coin.ToString();
		HeaderBlitText.text=EnergyManager.Instance.EnergyValue.ToString();

		// Copied before the capping below overwrites the header text, so the cache keeps digits
		// only; e.g. Coin 123456 caches "123456" while the header shows "+99999".
		HeaderBlitStirng=HeaderBlitText.text;
		HeaderCoinString=HeaderCoinText.text;
		HeaderGemString=HeaderGemText.text;
		if(MainManager.Instance.MyGem<1000) HeaderGemText.text=MainManager.Instance.MyGem.ToString();
		else  HeaderGemText.text="+999";

		// Below 100000 the coin count is shown with group separators from the current culture,
		// e.g. 12345 as "12,345" where the separator is a comma.
		if(MainManager.Instance.Coin<100000)HeaderCoinText.text=string.Format("{0:#,###0}", MainManager.Instance.Coin);
		else  HeaderCoinText.text="+99999";
		if(EnergyManager.Instance.EnergyValue<100)HeaderBlitText.text=EnergyManager.Instance.EnergyValue.ToString();
		else  HeaderBlitText.text="+99";
		// The store panel starts closed whatever state it was saved in.
		HideMiniStore();
	}
	

	void Update () {
		// Example: cached "50" and MyGem now 65 gives a green "+15"; the cache then becomes "65",
		// so each change is reported once.
		if(MainManager.Instance.MyGem.ToString()!=HeaderGemString)
		{
			if(MainManager.Instance.MyGem>int.Parse(HeaderGemString))
			{
				HeaderGemTextNumberChangeG.SetActive(true);
				HeaderGemTextNumberChange.text="+"+(MainManager.Instance.MyGem-int.Parse(HeaderGemString));
				HeaderGemTextNumberChange.color=Color.green;

			}
			else
			{
				HeaderGemTextNumberChangeG.SetActive(true);
				HeaderGemTextNumberChange.text="-"+(int.Parse(HeaderGemString)-MainManager.Instance.MyGem);
				HeaderGemTextNumberChange.color=Color.red;
			}

			HeaderGemString=MainManager.Instance.MyGem.ToString();
			if(MainManager.Instance.MyGem<1000) HeaderGemText.text=MainManager.Instance.MyGem.ToString();
			else  HeaderGemText.text="+999";
		}


		if(MainManager.Instance.Coin.ToString()!=HeaderCoinString)
		{
			if(MainManager.Instance.Coin>int.Parse(HeaderCoinString))
			{
				HeaderCoinTextNumberChangeG.SetActive(true);
				HeaderCoinTextNumberChange.text="+"+(MainManager.Instance.Coin-int.Parse(HeaderCoinString));
				HeaderCoinTextNumberChange.color=Color.green;

			}
			else
			{
				HeaderCoinTextNumberChangeG.SetActive(true);
				HeaderCoinTextNumberChange.text="-"+(int.Parse(HeaderCoinString)-MainManager.Instance.Coin);
				HeaderCoinTextNumberChange.color=Color.red;
			}

			HeaderCoinString=MainManager.Instance.Coin.ToString();
			if(MainManager.Instance.Coin<100000)HeaderCoinText.text=string.Format("{0:#,###0}", MainManager.Instance.Coin);
			else  HeaderCoinText.text="+99999";
		}

		if(EnergyManager.Instance.EnergyValue.ToString()!=HeaderBlitStirng)
		{
			if(EnergyManager.Instance.EnergyValue>int.Parse(HeaderBlitStirng))
			{
				HeaderBlitTextNumberChangeG.SetActive(true);
				HeaderBlitTextNumberChange.text="+"+(EnergyManager.Instance.EnergyValue-int.Parse(HeaderBlitStirng));
				HeaderBlitTextNumberChange.color=Color.green;

			}
			else
			{
				HeaderBlitTextNumberChangeG.SetActive(true);
				HeaderBlitTextNumberChange.text="-"+(int.Parse(HeaderBlitStirng)-EnergyManager.Instance.EnergyValue);
				HeaderBlitTextNumberChange.color=Color.red;
			}

			HeaderBlitStirng=EnergyManager.Instance.EnergyValue.ToString();
			if(EnergyManager.Instance.EnergyValue<100)HeaderBlitText.text=EnergyManager.Instance.EnergyValue.ToString();
			else  HeaderBlitText.text="+99";
		}

		if(CurrentButtonState==ButtonState.Show &&  Input.GetKeyDown(KeyCode.Escape))
		{
		}
	}

	/// <summary>
	/// Waits s seconds of scaled time, then deactivates g.
	/// </summary>
	IEnumerator DeactiveGameObject(float s,GameObject g)
	{
		yield return new WaitForSeconds(s);
		g.SetActive(false);

	}

	/// <summary>
	/// Hide only lowers the animator flag and leaves the discount pages as they are. Show first
	/// hides both pages, then reopens them by ratio.
	/// </summary>
	public void ChangeHeaderState(HeaderState s)
	{
		switch (s)
		{
		case HeaderState.Hide:
			CurrentHeaderState=s;
			HeaderAnimator.SetBool("Show",false);

			break;

		case HeaderState.Show:
			CurrentHeaderState=s;
			HeaderAnimator.SetBool("Show",true);

                //تخفیف
                
                CoinTakhfifPage.SetActive(false);
              GemTakhfifPage.SetActive(false);
                // A PriceRatio other than 1 shows both pages with the percentage (1 - ratio) *
                // 100, e.g. 0.75 gives 25. Only when PriceRatio is 1 are ValueRatio and
                // GemValueRatio checked, each showing only its own page with fixed text.
                if(ShopManager.Instance.PriceRatio!=1)
                {
                    CoinTakhfifPage.SetActive(true);
                   GemTakhfifPage.SetActive(true);
                    CoinTakhfifText.text="ﻒﯿﻔﺨﺗ %"+(1-ShopManager.Instance.PriceRatio)*100;
                    GemTakhfifText.text="ﻒﯿﻔﺨﺗ %"+(1-ShopManager.Instance.PriceRatio)*100;
                    
                }
                else
                {
            
                if(ShopManager.Instance.ValueRatio!=1)
                {
                    CoinTakhfifPage.SetActive(true);
                    CoinTakhfifText.text="ﻩﮋﯾﻭ ﺩﺎﻬﻨﺸﯿﭘ";
                }
                
                if(ShopManager.Instance.GemValueRatio!=1)
                {
                    GemTakhfifPage.SetActive(true);
                    GemTakhfifText.text="ﻩﮋﯾﻭ ﺩﺎﻬﻨﺸﯿﭘ";
                }
                }

			break;

		}
	}


	/// <summary>
	/// n maps 1 to Coin, 2 to Blit and 3 to Gem; inside the store scene the same buttons map to tab
	/// indices 1, 3 and 2. Any other n does nothing.
	/// </summary>
	public void OnTabClick(int n)
	{
		if(!InStorePos)
		{
			switch(n)
			{
			case 1: ShowMiniStore(StoreTab.Coin); break;
			case 2: ShowMiniStore(StoreTab.Blit); break;
			case 3:	ShowMiniStore(StoreTab.Gem); break;
			}

			// Closes the not-enough page so it is not left open over the store just opened.
			if(NotEnoughThing.Instance.Page.activeSelf)
				NotEnoughThing.Instance.HideNotEnough();
		}
		else
		{
			switch(n)
			{
			case 1: StoreScene.Instance.ChangeTabState(1); break;
			case 2: StoreScene.Instance.ChangeTabState(3); break;
			case 3:	StoreScene.Instance.ChangeTabState(2); break;
			}
		}
	}

	public void ShowMiniStore(StoreTab st)
	{
		EventService.Instance.EventServiceProcess=false;
		ChangeHeaderState(HeaderState.Show);

		if(!StorePage.activeSelf)
			StorePage.SetActive(true);
		// The button is forced to Back only when it is hidden; if it is already showing, its style
		// is kept.
		if(CurrentButtonState==ButtonState.Hide)
		{
			if(!ButtonObj.activeSelf)
				ActivePauseButton();
			ChangeButton(ButtonState.Show,ButtonStyle.Back);
		}

		// All tabs are switched off first, so exactly one of them ends up active; the Blit tab
		// highlights TicketTabButton.
		CoinTab.SetActive(false);
		GemTab.SetActive(false);
		BlitTab.SetActive(false);

		CurrentStoreTab=st;
		switch(st)
		{
		case StoreTab.Coin:
			CoinTab.SetActive(true);

			CoinTabButton.color=SelectedColor;
			GemTabButton.color=NormalColor;
			TicketTabButton.color=NormalColor;
		break;

		case StoreTab.Blit:
			BlitTab.SetActive(true);

			CoinTabButton.color=NormalColor;
			GemTabButton.color=NormalColor;
			TicketTabButton.color=SelectedColor;
		break;

		case StoreTab.Gem:
			GemTab.SetActive(true);

			CoinTabButton.color=NormalColor;
			GemTabButton.color=SelectedColor;
			TicketTabButton.color=NormalColor;
		break;

		}
	}

	public void HideMiniStore()
	{
		if(StorePage.activeSelf)
			StorePage.SetActive(false);
	}
	/// <summary>
	/// The animator flag and CurrentButtonState change only when the flag was false. The icon swap
	/// runs every time.
	/// </summary>
	public void ShowButton(ButtonStyle s)
	{
		if(!ButtonAnimator.GetBool("Show"))
		{
			ButtonAnimator.SetBool("Show",true);
			CurrentButtonState=ButtonState.Show;
		}

		switch(s)
		{
		case ButtonStyle.Back:
			CurrentButtonStyle=ButtonStyle.Back;
			ButtonBackIcon.SetActive(true);
			ButtonPauseIcon.SetActive(false);
		break;

		case ButtonStyle.Pause:
			CurrentButtonStyle=ButtonStyle.Pause;
			ButtonBackIcon.SetActive(false);
			ButtonPauseIcon.SetActive(true);
		break;

		}
	}

	/// <summary>
	/// On Hide the style argument is ignored, and the shown icon stays as it was.
	/// </summary>
	public void ChangeButton(ButtonState st,ButtonStyle sy)
	{
		switch(st)
		{
		case ButtonState.Hide:
			ButtonAnimator.SetBool("Show",false);
			CurrentButtonState=ButtonState.Hide;
		break;

		case ButtonState.Show:
			CurrentButtonState=ButtonState.Show;
			ShowButton(sy);
	    break;

		}
	}

	/// <summary>
	/// In the intro the app quits. An open store page is closed first, and in the GamePlay scene
	/// the button is hidden as well. Otherwise an active phone gets the back event, then an open
	/// not-enough page is closed, and only after that is the general event raised.
	/// </summary>
	public void OnBackPuzzClick()
	{
		if (VelmeRel.GetPhoneSceneController.InIntro)
		{
			Application.Quit();
			return;
		}

		if(StorePage.activeSelf)
		{
			HideMiniStore();
			Debug.Log(SceneLoader.Instance.CurrentScene);
			if(SceneLoader.Instance.CurrentScene==Scenes.GamePlay)
			{
				Debug.Log("Gaem");
				ChangeButton(ButtonState.Hide,ButtonStyle.Back);
			}

		}
		else
		{
			if(CurrentPhone!=PhoneState.None)
			{
				if(OnPhoneButtonClickEvent!=null)
					OnPhoneButtonClickEvent(ButtonStyle.Back);
			}
			else
			{

				if(NotEnoughThing.Instance.Page.activeSelf)
					NotEnoughThing.Instance.HideNotEnough();
				else
				{
					if(OnButtonClickEvent!=null)
					{
						OnButtonClickEvent(CurrentButtonStyle);
						// After a Pause click the button object is deactivated. It comes back
						// through ActivePauseButton, which the pause dialog and ShowMiniStore
						// call.
						if(CurrentButtonStyle==ButtonStyle.Pause)
						{
							ButtonObj.SetActive(false);
							ChangeButton(ButtonState.Hide,ButtonStyle.Back);
						}
					}
				}
					

			}
		}

	}

	public void ActivePauseButton()
	{
		ButtonObj.SetActive(true);
	}

	public void OnFreeCoinsClick()
	{
		FreeCoinsPage.SetActive(true);
	}
}
