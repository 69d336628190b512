/*
 * The first loader instantiates the managers prefab and keeps both across scene loads; later
 * loaders destroy themselves, since the static InitOnce stays true.
 */
using UnityEngine;

public class ManagersLoader : MonoBehaviour
{
    public static bool InitOnce = false;
    public GameObject ManagersPrefab;

    void Awake()
    {
        if ((InitOnce))
        {
            Destroy(gameObject);
        }

        else
        {
            GameObject managers = Instantiate(ManagersPrefab);
            DontDestroyOnLoad(managers);
            DontDestroyOnLoad(gameObject);
            Application.targetFrameRate = 60;
            Time.maximumDeltaTime = 1.0f/30.0f;
            InitOnce = true;
        }
    }
}
