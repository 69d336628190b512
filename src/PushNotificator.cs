/*
 * Each callback only writes its token, its registration error or its payload to the Unity log;
 * nothing is stored or passed on.
 */
using UnityEngine;

public class PushNotificator : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }

    void OnRegisteredForPushNotifications(string token)
    {
        Debug.Log("Received token: \n" + token);
    }

    void OnFailedToRegisteredForPushNotifications(string error)
    {
        Debug.Log("Error ocurred while registering to push notifications: \n" + error);
    }

    void OnPushNotificationsReceived(string payload)
    {
        Debug.Log("Received push notificaiton: \n" + payload);
    }
}
