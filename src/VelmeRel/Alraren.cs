/*
 * Keeps the game's subscription state and daily rewards in a singleton that survives scene loads,
 * storing phone number, token and registration flags in ObscuredPrefs so they last across
 * restarts. Start points the HamrahAval component on the same object at url plus hamrahaval.php,
 * and checks registration through the iap component when a phone number is stored. A registered
 * result asks WorldTime for the date and raises OnReward with the days since the last payout.
 * Cancelling clears the flags and can send an unregistered player back to the Intro scene. Other
 * scripts listen on the static events and call the static wrappers, which all go through Instance,
 * so Awake must have run first.
 */
using System;
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace VelmeRel
{
    public class Alraren : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the most recently awakened instance wins.
        /// </summary>
        private static Alraren _instance;

        public CharkhooneIAP iap;
        public GameObject waitOverlay;
        public Markets Market;
        /// <summary>
        /// Found in Start with GetComponent, so HamrahAval must sit on the same GameObject. It is
        /// null until Start has run.
        /// </summary>
        private HamrahAval hamrahAval;

        [Multiline]
        public string[] introText;
        public string inviteText;
        public string url;

        /// <summary>
        /// Stored by GetUserState and invoked from _DoneUser; a second call replaces the first
        /// callback.
        /// </summary>
        private Action<bool> OnUserStateFetched;

        public bool IsFreeFor48Hours = true;
        /// <summary>
        /// A value of -1 means no cap. _CheckTimeAndGiveReward sets it to 1 and nothing resets it,
        /// so later fetches through _DoneUser are capped to one day as well.
        /// </summary>
        int maxReward = -1;

        /// <summary>
        /// Accepts reward day count
        /// </summary>
        public static event Action<int> OnReward;
        public static event Action<bool> OnUserStateChanged;
        public static event Action<Messages> OnMessage;
        public static event Action OnSubscribtionRequest;
        public static event Action OnIntroDone;
        public static event Action<bool> ConfirmDone;

        public static Alraren Instance
        {
            get
            {
                return _instance;
            }
        }

        public static string PhoneNumber
        {
            get
            {
                return ObscuredPrefs.GetString("AlrarenPhoneNumber");
            }
            set
            {
                ObscuredPrefs.SetString("AlrarenPhoneNumber", value);
            }
        }

        public static bool HasPhoneNumber
        {
            get
            {
                return ObscuredPrefs.HasKey("AlrarenPhoneNumber");
            }
        }

        public static bool IsRegisteredViaStore
        {
            get
            {
                return ObscuredPrefs.GetInt("AlrarenRegisteredViaStore") == 1;
            }
            set
            {
                ObscuredPrefs.SetInt("AlrarenRegisteredViaStore", value ? 1 : 0);
                // Listeners receive IsRegistered, which is the server flag, not the value just
                // stored. Instance must already exist.
                Instance.UserStateChanged();
            }
        }

        public static bool IsRegisteredInServer
        {
            get
            {
                // This is the flag IsRegistered reads, so it alone decides whether the intro is
                // skipped.
                return ObscuredPrefs.GetInt("AlrarenRegisteredInServer") == 1;
            }
            set
            {
                ObscuredPrefs.SetInt("AlrarenRegisteredInServer", value ? 1 : 0);
            }
        }

        public static bool HasSeenIntro
        {
            get
            {
                return ObscuredPrefs.GetInt("HasWatchedIntro") == 1;
            }
            set
            {
                ObscuredPrefs.SetInt("HasWatchedIntro", value ? 1 : 0);
            }
        }

        static int LastRewardDay
        {
            get
            {
                // A value of -1 means never rewarded. Otherwise it holds a DayOfYear from 1 to
                // 366.
                return ObscuredPrefs.GetInt("AlrarenLastReward", -1);
            }
            set
            {
                ObscuredPrefs.SetInt("AlrarenLastReward", value);
            }
        }

        static string SubscribtionToken
        {
            get
            {
                return ObscuredPrefs.GetString("AlrarenSubscriptionToken");
            }
            set
            {
                ObscuredPrefs.SetString("AlrarenSubscriptionToken", value);
            }
        }

        static string SubscribtionPhoneNumber
        {
            get
            {
                return ObscuredPrefs.GetString("AlrarenSubscriptionPhoneNumber");
            }
            set
            {
                ObscuredPrefs.SetString("AlrarenSubscriptionPhoneNumber", value);
            }
        }

        public static bool IsRegistered
        {
            get
            {
                return IsRegisteredInServer;
            }
        }

        public static void RegisteredViaStore(string token, string phoneNumber = "")
        {
            Instance._RegisteredViaStore(token, phoneNumber);
            
        }

        void _RegisteredViaStore(string token, string phoneNumber = "")
        {
            // The flag is stored before ShowIntro runs, so ShowIntro sees the player as registered
            // and raises OnIntroDone instead of loading the Intro scene.
            IsRegisteredInServer = true;
            SubscribtionToken = token;
            SubscribtionPhoneNumber = phoneNumber;
            GiveRewardConsideringTime();
            ShowIntro();
        }

        void UserStateChanged()
        {
            if (OnUserStateChanged != null)
                OnUserStateChanged(IsRegistered);
        }

        void Awake()
        {
            _instance = this;
            // Keeps the singleton and its events alive when ShowIntro loads the Intro scene.
            DontDestroyOnLoad(gameObject);
        }

        public static void GetUserState(Action<bool> OnUserStateFetched)
        {
            Instance.OnUserStateFetched = OnUserStateFetched;
            Instance.iap.IsUserRegistered(Instance._DoneUser);
        }

        /// <summary>
        /// A registered player waits for the date fetch, and the overlay is hidden by
        /// _FetchTime_Done or _FetchTime_OnError. Otherwise the overlay is hidden at once.
        /// </summary>
        void _DoneUser(bool isRegistered)
        {
            if (OnUserStateFetched != null)
                OnUserStateFetched(isRegistered);
            if (isRegistered)
            {
                WorldTime.GetTime(_FetchTime_Done, _FetchTime_OnError);
            }
            else
                waitOverlay.SetActive(false);
        }

        public static void GiveRewardConsideringTime()
        {
            Instance._CheckTimeAndGiveReward();
        }

        void _CheckTimeAndGiveReward()
        {
            // Caps the subscription reward to one day. If the time fetch fails, _GiveRewardAnyway
            // still pays one day but leaves LastRewardDay unchanged.
            maxReward = 1;
            WorldTime.GetTime(_FetchTime_Done, _GiveRewardAnyway);
        }

        void _GiveRewardAnyway(string err)
        {
            GiveReward(1);
        }

        public static void GiveReward()
        {
            Instance.GiveReward(1);
        }

        public static bool DoesNeedToSeeIntro()
        {
            // In free mode the intro is needed until the server flag is set; otherwise it is
            // needed only until it has been seen once.
            if (Instance.IsFreeFor48Hours)
                return !IsRegistered;
            return !HasSeenIntro;
        }

        void GiveReward(int days)
        {
            if (OnReward != null)
                OnReward(days);
        }

        void _FetchTime_Done(DateTime today)
        {
            _FetchTime_Done(today, maxReward);   
        }

        /// <summary>
        /// Example: LastRewardDay 100 and today 103 give 3 days, cut to 1 when maxReward is 1. The
        /// same day gives 0 and no event. After a year change, last 365 and today 2 give −363, so
        /// nothing is paid. LastRewardDay advances only when a reward fires and someone listens, so
        /// days are not lost while no listener exists, while days cut by the cap are used up.
        /// </summary>
        void _FetchTime_Done(DateTime today, int maxReward = -1)
        {
            int rewardCount = 0;
            if (LastRewardDay == -1)
            {
                rewardCount = 1;
            }
            else
            {
                int dayCount = today.DayOfYear - LastRewardDay;
                if (dayCount > 0)
                    rewardCount = dayCount;
            }
            if (rewardCount > 0 && OnReward != null)
            {
                LastRewardDay = today.DayOfYear;
                if (maxReward > 0)
                    rewardCount = Mathf.Min(maxReward, rewardCount);
                OnReward(rewardCount);
            }
            waitOverlay.SetActive(false);
        }

        void _FetchTime_OnError(string obj)
        {
            Alraren.Instance.ShowMessage(Messages.CannotConnectToServerToFetchTime);
            waitOverlay.SetActive(false);
        }

        public void SubscribeRequest()
        {
            iap.Subscribe(subscribedSuccess);
        }

        void subscribedSuccess(bool isSuccessful, string itemID, string token, string phoneNumber)
        {
            _RegisteredViaStore(token, phoneNumber);
        }
        
        public static void CancelSubscribtion(Action done, Action<string> error)
        {
            if (Instance.Market == Markets.HamrahAval)
            {
                // HamrahAval builds its URL before returning, so clearing PhoneNumber below does
                // not affect this request. The other branch also reads PhoneNumber before
                // returning.
                Instance.hamrahAval.UnSubscribe(PhoneNumber, done, error);
                print("Market is Hamrah Aval");
            }
            else
            {
                Instance._CancelSubscribtion(done, error);
                print("Market is Irancell");
            }
            PhoneNumber = string.Empty;
        }

        void _CancelSubscribtion(Action done, Action<string> error)
        {
            string url = GetUrl() + "com.alraren.santoori/purchases/subscriptions/" +
                iap.dailySubscriptionItem + "/tokens/{0}:cancel?access_token=YOUR_ACCESS_TOKEN";
            string phonenumber = string.Empty;
            if (string.IsNullOrEmpty(SubscribtionPhoneNumber))
                phonenumber ="98" + PhoneNumber.Substring(1);
            else phonenumber = SubscribtionPhoneNumber;
            // Fills the {0} placeholder in the path with the stored subscription token.
            url = string.Format(url , SubscribtionToken);
            StartCoroutine(_CancelSubscribtion(url, done, error));
        }
        

        IEnumerator _CancelSubscribtion(string url, Action done, Action<string> error)
        {
            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                if (error != null)
                    error(www.error);
            }
            else
            {
                string code = www.text.ToLower();
                // Any reply without "404" counts as cancelled. Unlike IsRegisteredViaStore,
                // clearing the server flag raises no user-state event. A 404 reply passes the raw
                // text to error.
                if (code.IndexOf("404") == -1)
                {
                    IsRegisteredInServer = false;
                    if(Instance.IsFreeFor48Hours)
                    ShowIntro();
                    if (done != null)
                        done();
                }
                else
                {
                    if (error != null)
                        error(www.text);
                }
            }
        }

        public void IsUserRegistered(Action<bool> OnDone)
        {
            // A player already registered is answered at once without any network request.
            if (IsRegistered)
            {
                if (OnDone != null)
                    OnDone(true);
            }
            else
            {
                if(Instance.Market == Markets.HamrahAval)
                {
                    Instance.hamrahAval.GetStatus(PhoneNumber, Subscribed, isHaval, StatError);
                    print("Get Status from Market Hamrah Aval");
                }
                else StartCoroutine(_IsUserRegistered(OnDone));
            }
        }

        void Subscribed(bool obj)
        {
            print("Subscirbed" + obj);
        }

        void StatError(string obj)
        {
            print("Stat Error");
        }

        void isHaval(bool obj)
        {
            print("Is Haval"+obj);
        }

        IEnumerator _IsUserRegistered(Action<bool> OnDone)
        {
            string phone = string.Empty;
            // Uses the stored subscription phone when present; otherwise the leading digit of
            // PhoneNumber is replaced with 98, e.g. "09120000000" becomes "989120000000".
            if (string.IsNullOrEmpty(SubscribtionPhoneNumber))
                phone = "98" + PhoneNumber.Substring(1);
            else phone = SubscribtionPhoneNumber;
            string url = GetUrl()+"irancell.php?action=status&token=" + SubscribtionToken + "&phone=" + phone;
            WWW www = new WWW(
                url
                );
            yield return www;
            string code = www.text.ToLower();
            // The reply is lowercased, then the value is read after the second quote following the
            // key. For "subscribed":"true", the first quote closes the key, the second opens the
            // value, and four characters are compared with "true". A missing key or missing quotes
            // report false.
            int index = code.IndexOf("subscribed");
            if (index != -1)
            {
                index = code.IndexOf("\"", index);
                if (index == -1)
                {
                    if (OnDone != null)
                        OnDone(false);
                    yield break;
                }
                index = code.IndexOf("\"", index + 1);
                if (index == -1)
                {
                    if (OnDone != null)
                        OnDone(false);
                    yield break;
                }
                string result = code.Substring(index + 1, 4);
                bool b = false;
                if (result == "true")
                    b = true;
                Debug.Log("Result=" + result);
                if (OnDone != null)
                    OnDone(b);
            }
            else if (OnDone != null)
                OnDone(false);
        }

        public static void Subscribe(Action<bool> done, Action<string> error)
        {
            // Uses the stored PhoneNumber, so PhoneNumberRegistered must have run first for the
            // request to carry a number.
            Instance.hamrahAval.Subscribe(PhoneNumber, done, error);
        }

        public static void Purchase(int id, Action<bool> done, Action<string> error)
        {
            Instance.hamrahAval.Purchase(PhoneNumber, id, done, error);
        }

        public void Start()
        {
            CyvarexHelper.Instance.GameStarted();
            hamrahAval = gameObject.GetComponent<HamrahAval>();
            // Set here, before any HamrahAval request, because every HamrahAval URL is built from
            // MainURl.
            hamrahAval.MainURl = GetUrl() + "hamrahaval.php";
            if (HasPhoneNumber)
                GetUserState(null);
        }

        void OnDestroy()
        {
            CyvarexHelper.Instance.GameEnded();
        }

        string GetUrl()
        {
            // Ensures exactly one trailing slash is added, e.g. "api" becomes "api/" and "api/"
            // stays as is.
            if (url.EndsWith("/"))
                return url;
            return url + "/";
        }

        public static void PhoneNumberRegistered(string _phoneNumber)
        {
            PhoneNumber = _phoneNumber;
            // Also copies the number into InAppPurchases.Instance, so both components share one
            // phone number.
            InAppPurchases.Instance.phonenumber = _phoneNumber;
        }

        public static void IntroDone()
        {
            if (OnIntroDone != null)
                OnIntroDone();
        }

        public static void ShowIntro()
        {
            Instance.waitOverlay.SetActive(false);
            print(IsRegistered);
            print(HasPhoneNumber);
            // An unregistered player has the mini shop hidden and the Intro scene loaded by name.
            // A registered player gets OnIntroDone instead. The overlay is hidden first in both
            // cases.
            if (!IsRegistered)
            {
                MiniShopScript.Instance.gameObject.SetActive(false);
                Application.LoadLevel("Intro");
                Debug.Log("showing Intro");
            }
            else
            {
                if (OnIntroDone != null)
                    OnIntroDone();
            }
        }

        public void ShowMessage(Messages messages)
        {
            if (OnMessage != null)
                OnMessage(messages);
        }
    }
}
