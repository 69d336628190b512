/*
 * Selects store-specific behaviour from the static MyPortal value. It builds and opens the
 * more-games and rating links, picks the Apple app id by the paid flag, and decides whether the
 * game counts as released. Identifiers are plain inspector strings appended to each store's link
 * format.
 */
using UnityEngine;

public class PortalManager : MonoBehaviour
{
    #region Reference

    private static PortalManager _reference;

    public static PortalManager Instance 
    {
		get	{ return _reference; }
    }
    #endregion

    /// <summary>
    /// Static, so it applies to every instance, and it is PortalNames.Bazaar unless code changes
    /// it.
    /// </summary>
    public static PortalNames MyPortal = PortalNames.Bazaar;

    public string FacebookPage;

    public bool IsPaidVersion;
    public bool IsBazaarReleasedVersion;
    public bool IsReleasedTest;
    /// <summary>
    /// App Id in Apple store, free version
    /// </summary>
    public string IOSFreeId = "iOS id";

    /// <summary>
    /// App Id in Apple store, paid version
    /// </summary>
    public string IOSPaidId = "iOS paid id";

	/// <summary>
    /// In Format: com.Company.ProductName
    /// </summary>
	public string AppleBundleIdentifier = "com.Company.EnglishProductName";

	/// <summary>
    /// In Format: com.Company.ProductName
    /// </summary>
	public string EnglishBundleIdentifier = "com.Company.EnglishProductName";

	/// <summary>
    /// In Format: com.Company.ProductName
    /// </summary>
	public string PersianBundleIdentifier = "com.Company.PersianProductName";

    /// <summary>
    /// Developer account name, used to open developer games page in Apple store.
    /// </summary>
    public string iOSDeveloperName = "name";
    public string AndroidPublisherName = "name";
    public string BazaarDeveloperId = "id";
    public int BundleVersionCode = 100;

    //apple
    public int AppleReleaseDay = 730000;

    void Awake()
    {
        _reference = this;
    }

    public string GetIOSId()
    {
        // IsPaidVersion alone decides which id is returned.
        return IsPaidVersion ? IOSPaidId : IOSFreeId;
    }

    public void OpenMoreGames()
    {
        string url = null;
        switch(MyPortal)
        {
            case PortalNames.Apple:
                url = "itms-apps://itunes.com/apps/" + iOSDeveloperName;
                break;
            case PortalNames.Play:
                // The doubled quotes in the verbatim string place the publisher name in quotes
                // inside the query.
                url = string.Format(@"market://search?q=pub:""{0}""", AndroidPublisherName);
                break;
            case PortalNames.Bazaar:
                url = "bazaar://collection?slug=by_author&aid=" + BazaarDeveloperId;
                break;
            case PortalNames.PlayBazaar:
                url = string.Format(@"market://search?q=pub:""{0}""", AndroidPublisherName);
                break;
        }
        Application.OpenURL(url);
    }

    public void OpenRatePage()
    {
        // Apple and any other portal fall through without opening anything; Play uses the English
        // identifier and both Bazaar variants use the Persian one.
        switch (MyPortal)
        {
            case PortalNames.Play:
            Application.OpenURL("market://details?id=" + EnglishBundleIdentifier);
            break;
            case PortalNames.Bazaar:
            Application.OpenURL("http://cafebazaar.ir/app/" + PersianBundleIdentifier);
            break;
            case PortalNames.PlayBazaar:
            Application.OpenURL("market://details?id=" + PersianBundleIdentifier);
            break;
        }
    }

    public void OpenFacebookPage()
    {
        Application.OpenURL(FacebookPage);
    }

    public bool IsGameReleased()
    {
        // The editor always uses the test flag, whatever MyPortal is.
        if (Application.isEditor) return IsReleasedTest;
        switch(MyPortal)
        {
		    case PortalNames.Apple:
            // Counts whole days from DateTime ticks and compares them strictly, so the result
            // turns true only on the day after AppleReleaseDay.
            return (int)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay) > AppleReleaseDay;

            case PortalNames.Bazaar:
            return IsBazaarReleasedVersion;

            default:
            return true;
        }
    }
}
