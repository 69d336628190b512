/*
 * Sends analytics to Cyvarex. The object persists across scene loads and tags the session with the
 * app version, and each method reports one event or view with a fixed numeric value.
 */
using UnityEngine;
public class CyvarexHelper : MonoBehaviour
{
    static CyvarexHelper _instance;
    public static CyvarexHelper Instance { get { return _instance; } }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        Cyvarex.setTags(Application.version, null, null);
    }

    public void GameStarted()
    {
        Cyvarex.trackEvent("game-started", 0l, null, null);
    }

    public void GameEnded()
    {
        // Every call carries the label crash.
        Cyvarex.trackEvent("game-ended", 1l, null, "crash");
    }

    public void SceneOpened(string scene)
    {
        Cyvarex.trackView(scene);
    }

    public void IAP(string itemID)
    {
        Cyvarex.trackEvent("iap", 3l, null, itemID);
    }

    public void ItemBought(int index)
    {
        Cyvarex.trackEvent("item bought", 2l, null, index.ToString());
    }
}
