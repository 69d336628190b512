/*
 * Drives one music entry in a store list. On enable it shows either the owned state or the locked
 * state with a price looked up by ItemId among the shop items. While enabled it listens for
 * purchase results and switches to the owned state when its own item succeeds. Clicks either play
 * the track through the owning tab, save the clip to a file when owned, or start a purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using VelmeRel;

public class MusicButtonStoreScript : MonoBehaviour {
    /// <summary>
    /// Index into ShopManager.Instance.ShopMusics, also handed to the tab when playing.
    /// </summary>
    public int Number;
    public string ItemId;
    public Text ButtonText;
    public Text PriceText;
    public StoreMusicTabScript MyTab;
    public Image PanelImage;
    public Color ActiveColor;
    public Color DeactiveColor;
    public GameObject LockObj;

    private void OnEnable()
    {
        // Registered users see every track as owned without buying it.
        if (ShopManager.Instance.ShopMusics[Number].Purchased || Alraren.IsRegistered)
        {
            ButtonText.text = "ﻥﺩﺮﻛ ﻩﺮﯿﺧﺫ";
            PriceText.text = string.Empty;
            PanelImage.color = ActiveColor;
            LockObj.SetActive(false);
        }
        else
        {
            ButtonText.text = "ﻩﺮﯿﺧﺫ ﻭ ﺪﯾﺮﺧ" + '\n' + "ﺎﻤﺷ ﯽﺷﻮﮔ ىﻭﺭ";
            // Scans every item; if several share the ItemId the last one's price wins, and if none
            // match the price text keeps whatever it held before.
            for (int i = 0; i < ShopManager.Instance.Items.Length; i++)
            {
                if(ShopManager.Instance.Items[i].ItemId==ItemId)
                {
                    // Groups thousands with the current culture's separator, e.g. 25000 becomes
                    // 25,000.
                    PriceText.text = "ﻥﺎﻣﻮﺗ" + string.Format("{0:#,###0}",ShopManager.Instance.Items[i].Price);
                }
            }
            PanelImage.color = DeactiveColor;
            LockObj.SetActive(true);
        }

        // Added here and removed in OnDisable, so a hidden button gets no results and handlers do
        // not pile up when the button is enabled again.
        StoreManager.OnPurchaseFinishedEvent += StoreManager_OnPurchaseFinishedEvent;
    }

    private void OnDisable()
    {
        StoreManager.OnPurchaseFinishedEvent -= StoreManager_OnPurchaseFinishedEvent;
    }

    private void StoreManager_OnPurchaseFinishedEvent(PurchaseState state, string itemId, string token, ShopItems type)
    {
        switch (state)
        {
            case PurchaseState.PurchaseSuccessful:
                // Every enabled button receives the same event, so each one ignores results for
                // other items.
                if(itemId==ItemId)
                {
                    ButtonText.text = "ﻥﺩﺮﻛ ﻩﺮﯿﺧﺫ";
                    PriceText.text = string.Empty;
                    PanelImage.color = ActiveColor;
                    LockObj.SetActive(false);
                }
                break;
            case PurchaseState.PurchaseSuccessfulNoAlarm:
                if (itemId == ItemId)
                {
                    ButtonText.text = "ﻥﺩﺮﻛ ﻩﺮﯿﺧﺫ";
                    PriceText.text = string.Empty;
                    PanelImage.color = ActiveColor;
                    LockObj.SetActive(false);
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

    public void OnPlayClick()
    {
        Debug.Log(Number);
        MyTab.PlayMusic(Number);
    }

    public void OnPurchasClick()
    {
        // Owned tracks are saved as files named after the clip; otherwise the click starts a
        // purchase.
        if (ShopManager.Instance.ShopMusics[Number].Purchased || Alraren.IsRegistered)
        {
            SavWav.Save(ShopManager.Instance.ShopMusics[Number].Clip.name,
                ShopManager.Instance.ShopMusics[Number].Clip);
        }
        else
            StoreManager.Instance.PurchaseItem(ItemId);
    }
}
