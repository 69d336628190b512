/*
 * On enable, asks WorldTime for the time and shows G only when EventService.check reports a
 * connection and an open event window.
 */
using UnityEngine;

public class EventAvailableScriptChek : MonoBehaviour {
    public GameObject G;
    private void OnEnable()
    {
        WorldTime.Instance.FetchUctTime(Timeaction);
    }

    private void Timeaction(System.DateTime time)
    {
        if (EventService.Instance.check(time))
        {
            G.SetActive(true);
        }
        else
        {
            G.SetActive(false);
        }
    }
}
