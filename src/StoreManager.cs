/*
 * Runs in-app purchases end to end. StoreManager.PurchaseItem looks up an item id in ProductsArr
 * and starts a purchase through InAppPurchases. Its result callback turns success into a
 * PurchaseState, resolves the item's ShopItems type and raises the static OnPurchaseFinishedEvent.
 * ShopManager subscribes to that event in Start and credits coins, gems, music or a subscription.
 * It also fetches remote price ratios that scale the coin and gem amounts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Collections;
using VelmeRel;

[Serializable]
public class ProductData
{
    public string ItemId;
    public string AppleId;
    public string BazaarId;
    public bool IsConsumable;

    /// <summary>
    /// Read by GetShopItem to classify a finished purchase.
    /// </summary>
    public ShopItems Type;
}

public class ShopManager : MonoBehaviour
{
    [Serializable]
    public class Item
    {
        public string ItemId;
        /// <summary>
        /// For coin and gem items this is the base amount before a ratio is applied; for music
        /// items it is an index into ShopMusics.
        /// </summary>
        public int Value;
        public int Price;
        public Sprite Sprite;
    }

    // Reference
    private static ShopManager _refrence = null;

    public static ShopManager Instance
    {
        get { return _refrence; }
    }

    public Item[] Items;
    /// <summary>
    /// Multiplies coin amounts on purchase; the remote file replaces it when it supplies a value in
    /// (0, 2].
    /// </summary>
    public float ValueRatio;
    public float PriceRatio;
    public float GemValueRatio;

    public bool DeactiveAds
    {
        // Stores 1 whatever is assigned, so ads can only be switched off through this property.
        set { PlayerPrefs.SetInt("DeactiveAds",1); }
        get { return PlayerPrefs.GetInt("DeactiveAds", 0) == 1; }
    }

    private void Awake()
    {
        _refrence = this;
    }


    [Serializable]
    public class StoreMusic
    {
        public string Name;
        public bool Purchased
        {
            // Keyed by Name, so two entries with the same Name share one purchase flag.
            set { PlayerPrefs.SetInt("StoreMusic"+Name+"Purchased", 1); }
            get { return PlayerPrefs.GetInt("StoreMusic"+Name+"Purchased") == 1; }
        }

        public AudioClip Clip;
    }
	void Start () 
    {
        StoreManager.OnPurchaseFinishedEvent += StoreManager_OnPurchaseFinishedEvent;
		CheckForOffer();
	}

    void StoreManager_OnPurchaseFinishedEvent(PurchaseState state, string itemId, string token, ShopItems type)
    {
        Debug.Log(itemId + ":" + state);
        switch (state)
        {
            case PurchaseState.PurchaseSuccessful:
                switch(type)
                {
                    case ShopItems.ItemCoin:
                        // Every entry with a matching id is credited, e.g. Value 500 with
                        // ValueRatio 1.2 adds 600 coins; an id with no entry adds nothing.
                        for (int i = 0; i < Items.Length; i++)
                        {
                            if (Items[i].ItemId == itemId)
                            {
                                Debug.LogError(Items[i].Value);
                                MainManager.Instance.Coin += Mathf.RoundToInt(Items[i].Value * ValueRatio);
                            }
                        }
                        break;
                    case ShopItems.ItemGem:
                        for (int i = 0; i < Items.Length; i++)
                        {
                            if (Items[i].ItemId == itemId)
                            {
                                MainManager.Instance.MyGem += Mathf.RoundToInt(Items[i].Value * GemValueRatio);
                            }
                        }
                        break;
                    case ShopItems.ItemMusic:
                        for (int i = 0; i < Items.Length; i++)
                        {
                            if (Items[i].ItemId == itemId)
                            {
                                ShopMusics[Items[i].Value].Purchased=true;
                            }
                        }
                        break;
                    case ShopItems.Subscrib:
                        Debug.Log("oK");
                        // The store token is passed on to register the subscription.
                        VelmeRel.Alraren.RegisteredViaStore(token, string.Empty);
                        break;
                }
                // A successful purchase of any type turns ads off permanently.
                if (!DeactiveAds)
                {
                    DeactiveAds = true;
                }
                break;

            case PurchaseState.PurchaseSuccessfulNoAlarm:

                // This path ignores the type and treats every matching item's Value as a music
                // index.
                for (int i = 0; i < Items.Length; i++)
                {
                    if (Items[i].ItemId == itemId)
                    {
                        ShopMusics[Items[i].Value].Purchased=true;
                    }
                }
                break;

            case PurchaseState.PurchaseFailed:
                break;

            case PurchaseState.RestoreSuccessful:
                break;

            case PurchaseState.RestoreFailed:
                break;
            default:
                break;
        }
    }

    public void HideOffer()
    {
    }

    public void ShowOfferIfNecessary()
    {
        if (ValueRatio > 1 || (PriceRatio < 1))
        {
        }
    }

    /// <summary>
    /// Starts far enough back that the first CheckForOffer always fetches, since 0 - (-10000000) is
    /// well past the 1200-second window.
    /// </summary>
    private float lastCheckTime = -10000000;

    public void CheckForOffer()
    {
        // Fetches again at most once per 20 minutes (1200 seconds) of game time; lastCheckTime
        // moves only after a successful fetch, so a failed one is tried again on the next call.
        if (Time.time - lastCheckTime > 20 * 60)
        {
            StartCoroutine(ReadPricesFile());
        }
        else
        {
            ShowOfferIfNecessary();
        }
    }

    /// <summary>
    /// Expects six lines: an ignored version, the price ratio, a skipped line, the coin ratio, a
    /// skipped line and the gem ratio. Each ratio is kept only if it parses in the invariant
    /// culture and lies in (0, 2]; e.g. 1.5, 0.8 and 3 set PriceRatio to 1.5 and ValueRatio to 0.8
    /// but leave GemValueRatio unchanged.
    /// </summary>
    private IEnumerator ReadPricesFile()
    {
        yield return new WaitForSeconds(1);
        WWW www = new WWW("http://prices.example/_webservices/info/santoori-prices.htm");
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            // parse response
            StringReader reader = new StringReader(www.text);

            // read version, not used yet
            reader.ReadLine();

            // price ratio
            float newPriceRatio = 0;
            if (float.TryParse(reader.ReadLine(), NumberStyles.Float, CultureInfo.InvariantCulture, out newPriceRatio) && newPriceRatio > 0 && newPriceRatio <= 2)
            {
                PriceRatio = newPriceRatio;
                if (Debug.isDebugBuild)
                    Debug.Log("Price multiplyer loaded from website=" + newPriceRatio);
            }

            // value ratio
            float newValueRatio = 0;
            reader.ReadLine();
            if (float.TryParse(reader.ReadLine(), NumberStyles.Float, CultureInfo.InvariantCulture, out newValueRatio) && newValueRatio > 0 && newValueRatio <= 2)
            {
                ValueRatio = newValueRatio;
                if (Debug.isDebugBuild)
                    Debug.Log("Coins multiplyer loaded from website=" + newValueRatio);
            }

            // jewel ratio
            float newJewelRatio = 0;
            reader.ReadLine();
            if (float.TryParse(reader.ReadLine(), NumberStyles.Float, CultureInfo.InvariantCulture, out newJewelRatio) && newJewelRatio > 0 && newJewelRatio <= 2)
            {
                GemValueRatio = newJewelRatio;
                if (Debug.isDebugBuild)
                    Debug.Log("Gems multiplyer loaded from website=" + newJewelRatio);
            }
            lastCheckTime = Time.time;
            ShowOfferIfNecessary();
            reader.Close();
            www.Dispose();
            www = null;
        }
        else
        {
            Debug.Log("error fetching prices file, err=" + www.error);
            www.Dispose();
        }
    }

    public StoreMusic[] ShopMusics;
}

public class StoreManager : MonoBehaviour
{
	public delegate void PurchaseFinishedEvent(PurchaseState state, string itemId, string token,ShopItems shopItem);
	public static event PurchaseFinishedEvent OnPurchaseFinishedEvent;

	public delegate void StoreFocusEvent(bool focus);
	public static event StoreFocusEvent OnStoreFocus;

	private static StoreManager _reference = null;

	public static StoreManager Instance
	{
		get { return _reference; }
	}

	public ProductData[] ProductsArr;

	void Awake()
	{
		_reference = this;
	}

	// Use this for initialization
	void Start()
	{

	}

	public void PurchaseItem(string item)
	{
		// One Markets value only logs; every other market goes on to the product lookup.
		if (Alraren.Instance.Market == VelmeRel.Markets.HamrahAval)
		{
			Debug.Log("Market is Hamrah Aval");
		}
		else
		{
			Debug.Log("Market is Irancell");
			for (int i = 0; i < ProductsArr.Length; i++)
			{
				if (ProductsArr[i].ItemId == item)
				{
					print(item);
					// Buy receives the array index, not the id, so the order of ProductsArr
					// selects the product; only the first match is bought, and an unknown id
					// starts nothing.
					InAppPurchases.Instance.Buy(i, onPurchaseFinished);
					break;
				}
			}
		}
	}

	private void onPurchaseSuccessful(string item,string token)
	{
	}

	private void onPurchaseFinished(bool success, string item, string token,string phone)
	{

		// With no subscriber the result is dropped.
		if (OnPurchaseFinishedEvent != null)
		{
			PurchaseState pstate;
			if (success)
			{
				pstate = PurchaseState.PurchaseSuccessful;
			}
			else
			{
				pstate = PurchaseState.PurchaseFailed;
			}
			OnPurchaseFinishedEvent(pstate, item, token,GetShopItem(item));
		}
	}

	/// <summary>
	/// An id that isn't found is logged and reported as ItemCoin; ShopManager then credits coins
	/// only if its Items list holds that id.
	/// </summary>
	public ShopItems GetShopItem(string itemId)
	{
		for (int i = 0; i < ProductsArr.Length; i++)
		{
			if (ProductsArr[i].ItemId == itemId)
			{
				return ProductsArr[i].Type;
			}
		}
		Debug.LogError("ItemId: " + itemId);
		return ShopItems.ItemCoin;
	}

	private void setActivityView(bool focus)
	{
		if (OnStoreFocus != null)
		{
			OnStoreFocus(focus);
		}
	}

	private bool _restoring;
	private bool _isAnyBazaarPurchaseRestored;


	public void AppleRestoreTransactions()
	{
	}
}
