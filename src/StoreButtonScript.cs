/*
 * Fills a store button from ShopManager's entry with the same ItemId: name, value, price and
 * image. It adds struck-through offer figures when a value or price ratio applies. The work runs
 * 0.1 s after each enable, and a click passes ItemId to StoreManager.
 */
using UnityEngine;
using UnityEngine.UI; 

public class StoreButtonScript : MonoBehaviour {


	public enum StoreItems 
	{
		Coin,
		Gem,
		Blit
	}
	public StoreItems MyItems;
	public string ItemId;
	
	float Price;
	float value;
	float OfferValue;
	float OfferPrice;
	
	public bool ValueOffer;
	public bool PriceOffer;
	
	public string MyName;
	public Text MyPriceText;
	public Text MyValueText;
	public Text MyNameText;

	public Text MyOfferPriceText;
	public Text MyOfferValueText;
	public GameObject MyOfferPriceObj;
	public GameObject MyOfferValueObj;
	public GameObject MyOfferPriceLineObj;
	public GameObject MyOfferValueLineObj;
	public Image MyImage;



	void OnEnable()
	{
		// Refresh happens 0.1 s after every enable, not only the first.
		Invoke("EnableFunc",0.1f);
	}

	void EnableFunc ()
	{
		switch (MyItems) {
		case StoreItems.Coin : 
			MyName = "ﻪﻜﺳ ﺎﺗ"; 
			break;
		case StoreItems.Gem : 
			MyName = "ﺱﺎﻤﻟﺍ ﺎﺗ"; 
			break;
		case StoreItems.Blit : 
			MyName = "ﻂﯿﻠﺑ ﺎﺗ"; 
			break;
		}
		Refresh ();

	}
	void Refresh ()
	{
		// If no entry matches, value, Price and the image keep what they held before; if several
		// match, the last one wins.
		for (int i = 0 ; i < ShopManager.Instance.Items.Length ; i++) {
			if (ShopManager.Instance.Items [i].ItemId == ItemId) {
				value = ShopManager.Instance.Items [i].Value;
				Debug.Log (value);
				Price = ShopManager.Instance.Items [i].Price;
				MyImage.sprite = ShopManager.Instance.Items [i].Sprite;
				MyImage.SetNativeSize ();
			}
		}
		
		MyNameText.text = MyName;
		// The format groups thousands with no decimals: 12500 shows as 12,500 and 0 as 0.
		MyValueText.text = MyName + " " + string.Format ("{0:#,###0}", value);
		MyPriceText.text = string.Format ("{0:#,###0}", Price);
		
		
		// Coin buttons use ValueRatio, while Gem and Blit buttons use GemValueRatio; a ratio of
		// 1.5 on a value of 1000 gives an offer of 1500.
		if (MyItems == StoreItems.Coin) {
			if (ShopManager.Instance.ValueRatio > 1) {
				MyOfferValueObj.SetActive (true);
				Debug.Log (value);
				OfferValue = Mathf.RoundToInt (ShopManager.Instance.ValueRatio * value);
				Debug.Log (OfferValue);
				ValueOffer = true;
				MyOfferValueText.text = MyName + " " + string.Format ("{0:#,###0}", OfferValue);
				MyOfferValueLineObj.SetActive (true);
			} else {
				MyOfferValueObj.SetActive (false);
				ValueOffer = false;
				MyOfferValueLineObj.SetActive (false);
			}
		} else {
			if (ShopManager.Instance.GemValueRatio > 1) {
				MyOfferValueObj.SetActive (true);
				Debug.Log (value);
				OfferValue = Mathf.RoundToInt (ShopManager.Instance.GemValueRatio * value);
				Debug.Log (OfferValue);
				ValueOffer = true;
				MyOfferValueText.text = MyName + " " + string.Format ("{0:#,###0}", OfferValue);
				MyOfferValueLineObj.SetActive (true);
			} else {
				MyOfferValueObj.SetActive (false);
				ValueOffer = false;
				MyOfferValueLineObj.SetActive (false);
			}
		}
		
		// Any ratio below 1 counts as a discount: 0.8 on a price of 25000 shows 20000.
		if (ShopManager.Instance.PriceRatio < 1) {
			MyOfferPriceObj.SetActive (true);
			OfferPrice = Mathf.RoundToInt (ShopManager.Instance.PriceRatio * Price);
			PriceOffer = true;
			MyOfferPriceText.text = "ﻥﺎﻣﻮﺗ " + string.Format ("{0:#,###0}", OfferPrice);
			MyOfferPriceLineObj.SetActive (true);
		} else {
			MyOfferPriceLineObj.SetActive (false);
			MyOfferPriceObj.SetActive (false);
			PriceOffer = false;
		}
		
	}

	public void OnButtonClick ()
	{
		StoreManager.Instance.PurchaseItem (ItemId);
	}

}
