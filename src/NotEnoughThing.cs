/*
 * Shows a page explaining which resource is lacking and routes the player to the matching store
 * tab. Setting CurrentNeed activates exactly one of five tabs and the title with the same index,
 * so EnoughTab and PageTitle need at least five entries. ShowNotEnough opens the page and sets the
 * need; HideNotEnough and OnGoToMiniStoreClick close it, the latter then opening MiniShopScript's
 * store.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotEnoughThing : MonoBehaviour
{
	public EnoughThing ShowingNeed;
	public GameObject[] EnoughTab;
	public string[] PageTitle;
	public GameObject Page;
	public Text TitleText;

	private static NotEnoughThing _refrence = null;

	public static NotEnoughThing Instance
	{
		get { return _refrence; }
	}

	private EnoughThing _currentNeed;

	public EnoughThing CurrentNeed
	{
		get { return _currentNeed; }
		set
		{
			// Index order is Coin 0, Gem 1, Star 2, Crown 3, Blit 4; any other value changes
			// nothing and keeps the previous need.
			switch (value)
			{
				case EnoughThing.Coin:
					EnoughTab[0].SetActive(true);
					EnoughTab[1].SetActive(false);
					EnoughTab[2].SetActive(false);
					EnoughTab[3].SetActive(false);
					EnoughTab[4].SetActive(false);
					TitleText.text = PageTitle[0];
					_currentNeed = EnoughThing.Coin;
					break;
				case EnoughThing.Gem:
					EnoughTab[0].SetActive(false);
					EnoughTab[1].SetActive(true);
					EnoughTab[2].SetActive(false);
					EnoughTab[3].SetActive(false);
					EnoughTab[4].SetActive(false);
					TitleText.text = PageTitle[1];
					_currentNeed = EnoughThing.Gem;
					break;
				case EnoughThing.Star:
					EnoughTab[0].SetActive(false);
					EnoughTab[1].SetActive(false);
					EnoughTab[2].SetActive(true);
					EnoughTab[3].SetActive(false);
					EnoughTab[4].SetActive(false);
					TitleText.text = PageTitle[2];
					_currentNeed = EnoughThing.Star;
					break;
				case EnoughThing.Crown:
					EnoughTab[0].SetActive(false);
					EnoughTab[1].SetActive(false);
					EnoughTab[2].SetActive(false);
					EnoughTab[3].SetActive(true);
					EnoughTab[4].SetActive(false);
					TitleText.text = PageTitle[3];
					_currentNeed = EnoughThing.Crown;
					break;
				case EnoughThing.Blit:
					EnoughTab[0].SetActive(false);
					EnoughTab[1].SetActive(false);
					EnoughTab[2].SetActive(false);
					EnoughTab[3].SetActive(false);
					EnoughTab[4].SetActive(true);
					TitleText.text = PageTitle[4];
					_currentNeed = EnoughThing.Blit;
					break;
			}
		}
	}

	// Use this for initialization
	void Awake()
	{
		_refrence = this;
	}
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// Mirrors the private need into the public ShowingNeed field every frame.
		ShowingNeed = CurrentNeed;
	}

	public void ShowNotEnough(EnoughThing s)
	{
		Page.SetActive(true);
		CurrentNeed = s;
		MiniShopScript.Instance.ShowButton(ButtonStyle.Back);
	}

	public void HideNotEnough()
	{
		Page.SetActive(false);
		// Only the tab for the current need is hidden, matching the setter leaving just that one
		// active; CurrentNeed itself is kept.
		switch (CurrentNeed)
		{
			case EnoughThing.Coin:
				EnoughTab[0].SetActive(false);
				break;
			case EnoughThing.Gem:
				EnoughTab[1].SetActive(false);
				break;
			case EnoughThing.Star:
				EnoughTab[2].SetActive(false);
				break;
			case EnoughThing.Crown:
				EnoughTab[3].SetActive(false);
				break;
			case EnoughThing.Blit:
				EnoughTab[4].SetActive(false);
				break;
			default:
				break;
		}
	}

	public void OnGoToMiniStoreClick()
	{
		HideNotEnough();
		// Star and Crown have no store tab of their own here, so they fall back to this Blit
		// default; HideNotEnough does not reset CurrentNeed, so it is still valid after the call
		// above.
		StoreTab tab = StoreTab.Blit;
		switch (CurrentNeed)
		{
			case EnoughThing.Coin:
				tab = StoreTab.Coin;
				break;
			case EnoughThing.Gem:
				tab = StoreTab.Gem;
				break;
			case EnoughThing.Star:
				break;
			case EnoughThing.Crown:
				break;
			case EnoughThing.Blit:
				tab = StoreTab.Blit;
				break;
		}
		MiniShopScript.Instance.ShowMiniStore(tab);
	}

	public void OnFreeCoinClick()
	{
		MiniShopScript.Instance.ShowMiniStore(StoreTab.Coin);
		MiniShopScript.Instance.OnFreeCoinsClick();
	}
}
