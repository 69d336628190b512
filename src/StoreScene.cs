/*
 * Drives a four-tab store screen and keeps a static reference to the live instance, set in Awake.
 * Setting the current tab turns on the matching entry in SelectImg and TabsObj and turns off the
 * other three, so each array needs at least four elements. While enabled, it shows the back button
 * and header through MiniShopScript, listens for its button clicks and flags that the store is
 * showing. Disabling removes the listener and clears the flag. ChangeTabState maps a UI index onto
 * a tab after resetting the content position.
 */
using UnityEngine;
using UnityEngine.UI;


public class StoreScene : MonoBehaviour {
    /// <summary>
    /// Nothing clears this field, so it keeps the last instance whose Awake ran.
    /// </summary>
    private static StoreScene _refrence = null;
    private StoreSceneTabs _currentStoreScene;
    public GameObject[] SelectImg;
    public GameObject[] TabsObj;
    public RectTransform MyContentTransform;
    public static StoreScene Instance { get { return _refrence; } }
    public StoreSceneTabs CurrentStoreSceneTabs
    {
        get
        {
            return _currentStoreScene;
        }
        // A value that matches none of the four cases leaves both the field and every object
        // untouched.
        set
        {
            switch (value)
            {
                case StoreSceneTabs.Casset:
                    _currentStoreScene = StoreSceneTabs.Casset;
                    this.SelectImg[0].SetActive(true);
                    this.SelectImg[1].SetActive(false);
                    this.SelectImg[2].SetActive(false);
                    this.SelectImg[3].SetActive(false);
                    this.TabsObj[0].SetActive(true);
                    this.TabsObj[1].SetActive(false);
                    this.TabsObj[2].SetActive(false);
                    this.TabsObj[3].SetActive(false);
                    break;
                case StoreSceneTabs.Coin:
                    _currentStoreScene = StoreSceneTabs.Coin;
                    this.SelectImg[0].SetActive(false);
                    this.SelectImg[1].SetActive(true);
                    this.SelectImg[2].SetActive(false);
                    this.SelectImg[3].SetActive(false);
                    this.TabsObj[0].SetActive(false);
                    this.TabsObj[1].SetActive(true);
                    this.TabsObj[2].SetActive(false);
                    this.TabsObj[3].SetActive(false);
                    break;
                case StoreSceneTabs.Gem:
                    _currentStoreScene = StoreSceneTabs.Gem;
                    this.SelectImg[0].SetActive(false);
                    this.SelectImg[1].SetActive(false);
                    this.SelectImg[2].SetActive(true);
                    this.SelectImg[3].SetActive(false);
                    this.TabsObj[0].SetActive(false);
                    this.TabsObj[1].SetActive(false);
                    this.TabsObj[2].SetActive(true);
                    this.TabsObj[3].SetActive(false);
                    break;

                case StoreSceneTabs.Ticket:
                    _currentStoreScene = StoreSceneTabs.Ticket;
                    this.SelectImg[0].SetActive(false);
                    this.SelectImg[1].SetActive(false);
                    this.SelectImg[2].SetActive(false);
                    this.SelectImg[3].SetActive(true);
                    this.TabsObj[0].SetActive(false);
                    this.TabsObj[1].SetActive(false);
                    this.TabsObj[2].SetActive(false);
                    this.TabsObj[3].SetActive(true);
                    break;
               

            }
        }
    }
    void Awake () {
        StoreScene._refrence = this;
    }
	void OnEnable () {
        // Every enable starts on the Casset tab, whichever tab was open before.
        this.CurrentStoreSceneTabs = StoreSceneTabs.Casset;
        MiniShopScript.Instance.ChangeButton(ButtonState.Show, ButtonStyle.Back);
        MiniShopScript.Instance.ChangeHeaderState(HeaderState.Show);
        // The matching unsubscribe in OnDisable keeps one handler per enable cycle. Without it,
        // repeated enables would run the handler several times per click.
        MiniShopScript.OnButtonClickEvent += MiniShopScript_OnButtonClickEvent;
        MiniShopScript.Instance.InStorePos = true;
    }
    void OnDisable()
    {
        MiniShopScript.OnButtonClickEvent -= MiniShopScript_OnButtonClickEvent;
        MiniShopScript.Instance.InStorePos = false;

    }
    /// <summary>
    /// Only Back reacts: it starts loading the menu scene and then hides the back button.
    /// </summary>
    void MiniShopScript_OnButtonClickEvent(ButtonStyle style)
    {
        if (style == ButtonStyle.Back)
        {
            SceneLoader.Instance.LoadScene(Scenes.Menu);
            MiniShopScript.Instance.ChangeButton(ButtonState.Hide, ButtonStyle.Back);
        }
    }
    // Use this for initialization
    void Start () {

        // Copied once, after Awake and the first OnEnable. The initial values of 1 apply only
        // until this runs.
        PriceItemsRatio = ShopManager.Instance.PriceRatio;
        ValueItemsRatio = ShopManager.Instance.ValueRatio;

    }
    void Update()
    {

    }
    public float ValueItemsRatio = 1;
    public float PriceItemsRatio = 1;

    public class MyItems
    {
        public string ItemId;
        public string Value;

        public string Price;
    }
    public void ChangeTabState(int n)
    {
        // Moving the content back to (0,0) makes each tab start from the origin. This also happens
        // for an out-of-range index.
        Vector2 temp=MyContentTransform.anchoredPosition;
        temp.x = 0;
        temp.y = 0;
        MyContentTransform.anchoredPosition = temp;
        // Index 0 is Casset, 1 is Coin, 2 is Gem and 3 is Ticket. For example, n = 2 shows
        // SelectImg[2] and TabsObj[2]. Any other n changes nothing beyond the position reset.
        switch (n)
        {

            case 0: CurrentStoreSceneTabs = StoreSceneTabs.Casset;
                break;
            case 1: CurrentStoreSceneTabs = StoreSceneTabs.Coin;
                break;
            case 2: CurrentStoreSceneTabs = StoreSceneTabs.Gem;
                break;

            case 3: CurrentStoreSceneTabs = StoreSceneTabs.Ticket;
                break;


        }

    }
}
