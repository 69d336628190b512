/*
 * Shows one shared sub-dialog window for confirmations and notices and reacts to its button.
 * ShowSubDialog records which dialog is open in CurrentSubDialog and fills the window's two text
 * lines; when the window raises its static button event, the handler uses that record to decide
 * what the answer does, hides the window and resets the record to None. Only one dialog is tracked
 * at a time, so showing a new one replaces the record.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiManager : MonoBehaviour
{

	private static UiManager _refrence = null;

	public SubDialogWindow MySubDilog;

	public static UiManager Instance
	{
		get { return _refrence; }
	}

	public SubDialogs CurrentSubDialog;

	void Awake()
	{
		_refrence = this;
	}

	void OnEnable()
	{
		// Subscribing in OnEnable and removing in OnDisable keeps the static event from calling
		// this component while it is disabled.
		SubDialogWindow.OnSubDialogButtonClickedEvent += SubDialogWindow_OnSubDialogButtonClickedEvent;
	}

	void OnDisable()
	{
		SubDialogWindow.OnSubDialogButtonClickedEvent -= SubDialogWindow_OnSubDialogButtonClickedEvent;
	}

	void Update()
	{
		// GetKey is true on every frame the key is held, so Exit is shown again on each of those
		// frames.
		if (Input.GetKey(KeyCode.B))
		{
			ShowSubDialog(SubDialogs.Exit);
		}
	}

	private void SubDialogWindow_OnSubDialogButtonClickedEvent(bool positive)
	{
		// positive matters only for Exit, NoStar, NoCoin and NoGemEnough; every other listed
		// dialog is just hidden. A value not listed, such as None, skips Hide but still resets the
		// record.
		switch (CurrentSubDialog)
		{
			case SubDialogs.AlrarenReward:
				MySubDilog.Hide();
				break;
			case SubDialogs.Exit:
				if (positive)
				{
					// Quit is called before Hide; in the editor Application.Quit does nothing, so
					// the window is then hidden as usual.
					Application.Quit();
				}
				MySubDilog.Hide();
				break;
			case SubDialogs.NoStar:
				if (positive)
				{
					// Opens the shop dialog through MenuScene.Instance, which must exist in the
					// current scene.
					MenuScene.Instance.ShowDialog(Dialogs.Shop);
				}
				MySubDilog.Hide();
				break;

			case SubDialogs.NoCoin:
				if (positive)
				{
					MiniShopScript.Instance.OnTabClick(1);
				}
				MySubDilog.Hide();
				break;
			case SubDialogs.NoFinishTapsell:
				MySubDilog.Hide();
				break;
			case SubDialogs.NoEnoughStar:
				MySubDilog.Hide();
				break;
			case SubDialogs.NoEnoughCrown:
				MySubDilog.Hide();
				break;
			case SubDialogs.LevelLocked:
				MySubDilog.Hide();
				break;
			case SubDialogs.NoTapsell:
				MySubDilog.Hide();
				break;
			case SubDialogs.NoGemEnough:
				if (positive)
				{
					MiniShopScript.Instance.OnTabClick(3);
				}
				MySubDilog.Hide();
				break;
			case SubDialogs.NoInternet:
				MySubDilog.Hide();
				break;
			case SubDialogs.NoAvaibleVideoAds:
				MySubDilog.Hide();
				break;
			case SubDialogs.VideoAdGiftCoin:
				MySubDilog.Hide();
				break;
			case SubDialogs.VideoAdGiftBlit:
				MySubDilog.Hide();
				break;
			case SubDialogs.CongratsOnSubscribe:
				MySubDilog.Hide();
				break;
			case SubDialogs.CannotConnectToServerToFetchTime:
				MySubDilog.Hide();
				break;
		}
		CurrentSubDialog = SubDialogs.None;
	}
	public void ShowSubDialog(SubDialogs d)
	{
		// The third Show argument is true for exactly the four dialogs whose answer the handler
		// acts on; values with no case here, such as None, show nothing and leave CurrentSubDialog
		// unchanged.
		switch (d)
		{
			case SubDialogs.Exit:
				CurrentSubDialog = SubDialogs.Exit;
				MySubDilog.Show("؟ىﺮﺑ ىﺍﻮﺧ ﯽﻣ", "", true);
				break;
			case SubDialogs.NoStar:
				CurrentSubDialog = SubDialogs.NoStar;
				MySubDilog.Show("!ىﺭﺍﺩ ﻢﻛ ﻩﺭﺎﺘﺳ", "؟ىﺮﺨﺑ ىﺍﻮﺧ ﯽﻣ", true);
				break;
			case SubDialogs.NoCoin: 
				CurrentSubDialog = SubDialogs.NoCoin;
				MySubDilog.Show(".ﺪﯾﺭﺍﺩ ﻢﻛ ﻪﻜﺳ", "؟ىﺮﺨﺑ ىﺍﻮﺧ ﯽﻣ", true);
				break;
			case SubDialogs.NoFinishTapsell:
				CurrentSubDialog = SubDialogs.NoFinishTapsell;
				MySubDilog.Show("!!!ﯽﻨﯿﺒﺑ ﺮﺧﺁ ﺎﺗ ﻭﺭ ﻮﯾﺪﯾﻭ ﺪﯾﺎﺑ", "", false);
				break;
			case SubDialogs.NoEnoughStar:
				CurrentSubDialog = SubDialogs.NoEnoughStar;
				MySubDilog.Show("...ىﺭﺍﺪﻧ ﯽﻓﺎﻛ ﻩﺭﺎﺘﺳ", "", false);
				break;
			case SubDialogs.NoEnoughCrown:
				CurrentSubDialog = SubDialogs.NoEnoughCrown;
				MySubDilog.Show("...ىﺭﺍﺪﻧ ﯽﻓﺎﻛ ﺝﺎﺗ", "", false);
				break;
			case SubDialogs.LevelLocked:
				CurrentSubDialog = SubDialogs.LevelLocked;
				MySubDilog.Show("ﻪﻠﻔﻗ ﻪﻠﺣﺮﻣ", "", false);
				break;
			case SubDialogs.NoTapsell:
				CurrentSubDialog = SubDialogs.NoTapsell;
				MySubDilog.Show(".ﺖﺴﯿﻧ ﺩﻮﺟﻮﻣ ﻮﯾﺪﯾﻭ ﺮﺿﺎﺣ ﻝﺎﺣ ﺭﺩ", "", false);
				break;
			case SubDialogs.NoGemEnough:
				CurrentSubDialog = SubDialogs.NoGemEnough;
				MySubDilog.Show("!ىﺭﺍﺩ ﻢﻛ ﺱﺎﻤﻟﺍ", "؟ىﺮﺨﺑ ىﺍﻮﺧ ﯽﻣ", true);
				break;
			case SubDialogs.NoInternet:
				CurrentSubDialog = SubDialogs.NoInternet;
				MySubDilog.Show(".ﺪﯾﺭﺍﺪﻧ ﯽﺳﺮﺘﺳﺩ ﺖﻧﺮﺘﻨﯾﺍ ﻪﺑ ﺎﻤﺷ", "", false);
				break;
			case SubDialogs.NoAvaibleVideoAds:
				CurrentSubDialog = SubDialogs.NoAvaibleVideoAds;
				MySubDilog.Show(".ﺖﺴﯿﻧ ﺩﻮﺟﻮﻣ ﻎﯿﻠﺒﺗ ﺮﺿﺎﺣ ﻝﺎﺣ ﺭﺩ", ".ﺪﯿﻨﻛ ﻥﺎﺤﺘﻣﺍ ﺍﺪﻌﺑ ﺎﻔﻄﻟ", false);
				break;
			case SubDialogs.VideoAdGiftCoin:
				CurrentSubDialog = SubDialogs.VideoAdGiftCoin;
				MySubDilog.Show("!ﯽﺘﻓﺮﮔ ﻩﺰﯾﺎﺟ ﻪﻜﺳ 200 ﻮﯾﺪﯾﻭ ﻥﺪﯾﺩ ﺎﺑ", "", false);
				break;
			case SubDialogs.VideoAdGiftBlit:
				CurrentSubDialog = SubDialogs.VideoAdGiftBlit;
				MySubDilog.Show("!ﯽﺘﻓﺮﮔ ﻩﺰﯾﺎﺟ ﻂﯿﻠﺑ ﻮﯾﺪﯾﻭ ﻥﺪﯾﺩ ﺎﺑ", "", false);
				break;
			case SubDialogs.CongratsOnSubscribe:
				CurrentSubDialog = SubDialogs.CongratsOnSubscribe;
				MySubDilog.Show(".ﺪﯾﺪﺷ ىﺭﻮﺘﻨﺳ کﺮﺘﺸﻣ ﺖﯿﻘﻓﻮﻣ ﺎﺑ ﺎﻤﺷ", "", false);
				break;
			case SubDialogs.CannotConnectToServerToFetchTime:
				CurrentSubDialog = SubDialogs.CannotConnectToServerToFetchTime;
				MySubDilog.Show(".ﺪﺷ ﻪﺟﺍﻮﻣ ﻞﻜﺸﻣ ﺎﺑ ﻁﺎﺒﺗﺭﺍ",".ﺪﯿﻨﻛ ﯽﻌﺳ ﻩﺭﺎﺑﻭﺩ ﺎﻔﻄﻟ" ,false);
				break;
			case SubDialogs.AlrarenReward:
				CurrentSubDialog = SubDialogs.AlrarenReward;
				MySubDilog.Show(".ﺪﺷ ﻩﺩﺍﺩ ﺎﻤﺷ ﻪﻧﺍﺯﻭﺭ ﻩﺰﯾﺎﺟ",  "", false);
				break;
		}
	}
}
