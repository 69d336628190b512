using System;
using System.Diagnostics.Contracts;
using VelmeRel;
using UnityEngine;

public enum PurchaseState
{
	PurchaseSuccessful,
	AlreadyPurchased,
	RestoreSuccessful,
	PurchaseFailed,
	RestoreFailed
}

public enum ShopItems
{
	ItemCoin,
	ItemGem,
	ItemStar,

	ItemGem20,
	ItemGem50,
	ItemGem130,
	ItemGem400,
	ItemGem900,
	ItemAdFree,

	ItemCoin20,
	ItemCoin50,
	ItemCoin130,
	ItemCoin400,
	ItemCoin900,
	ItemVip,
	ItemHint,
	ItemBlit,
	ItemShortBlit,
	ItemOneToHundred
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
