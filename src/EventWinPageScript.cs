/*
 * Shows the reward screen after an event match. On enable it builds a pool of effect objects,
 * draws a random gift and credits it straight away. Tapping the gift opens it and starts a
 * coroutine that releases pooled objects one by one. The coroutine then shows a panel with the
 * amount and the OK button, which loads the menu scene on page 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class EventWinPageScript : MonoBehaviour
{
    static EventWinPageScript _refrence = null;
    public static EventWinPageScript Instance { get { return _refrence; } }
    void Awake()
    {
        // Each Awake replaces the static reference, so Instance points to the most recently woken
        // page.
        _refrence = this;
    }
    public GiftType CurrentType;
    public Button GiftButton;
    public Button OkButton;
    public Animator GiftAnimator;
    public GameObject GiftButtonObj;
    public GameObject OkButtonObj;
    public GameObject TextShowObj;
    public Text TextShow;


    public int GiftMaxNumbers;
    public GameObject ObjectsPrefs;
    public Transform ParentObjets;
    public GameObject[] MyObjects;
    public List<GameObject> ReadyObjects;

    public GameObject ShowUpPanel;
    public Text ShowUpText;
    public Image ShowUpImage;
    public Sprite[] ShowUpSprites;

    public GameObject GemObject;
    public Animator GemAnimator;
    public AudioSource GemAudioSource;
    private void OnEnable()
    {
        ShowUpPanel.SetActive(false);
        // Creates GiftMaxNumbers inactive copies of the prefab under ParentObjets; ReadyObjects
        // needs at least 25 entries for a coin gift and 15 for tickets.
        MyObjects = new GameObject[GiftMaxNumbers];
        for (int i = 0; i < GiftMaxNumbers; i++)
        {
            MyObjects[i] = Instantiate(ObjectsPrefs);
            MyObjects[i].transform.parent = ParentObjets;
            MyObjects[i].SetActive(false);
            ReadyObjects.Add(MyObjects[i]);
        }

        // Integer Random.Range gives 0 to 10. Values 0 to 2 (3 of 11) become a gem, 3 to 7 (5 of
        // 11) become coins, and 8 to 10 (3 of 11) become tickets.
        int type = UnityEngine.Random.Range(0, 11);
        if (type < 3)
        {
            type = 1;
        }
        else if (type < 8)
        {
            type = 0;
        }
        else
        {
            type = 2;
        }

        switch (type)
        {
            case 0:
                CurrentType = GiftType.Coin;
                TextShow.text = "ﻪﯾﺪﻫ ﻪﻜﺳ ﺎﺗ ٢٠٠";
                NumberOfGift = 200;
                // The gift is credited here on enable, before the player opens it.
                MainManager.Instance.Coin += NumberOfGift;
                GemObject.SetActive(false);
                break;
            case 1:
                CurrentType = GiftType.Gem;
                TextShow.text = "ﻪﯾﺪﻫ ﺱﺎﻤﻟﺍ ﻚﯾ";
                NumberOfGift = 1;
                MainManager.Instance.MyGem += NumberOfGift;
                GemObject.SetActive(false);
                break;
            case 2:
                CurrentType = GiftType.Ticket;
                TextShow.text = "ﻪﯾﺪﻫ ﻂﯿﻠﺑ ﺎﺗ ٢0";
                NumberOfGift = 20;
                EnergyManager.Instance.EnergyValue += NumberOfGift;
                GemObject.SetActive(false);
                break;
            default:
                Debug.Log("BadRandom");
                break;
        }

        TextShowObj.SetActive(false);
        OkButtonObj.SetActive(false);

        GiftButtonObj.SetActive(true);

    }

    public void OnGiftButtonClick()
    {
        GiftAnimator.SetTrigger("Open");
        TextShowObj.SetActive(true);

        if (CurrentType == GiftType.Gem)
        {
            GemObject.SetActive(true);
        }
        StartCoroutine(WaitForSendObjects(0.5f));

        // Disabling the button keeps a second tap from starting the coroutine again.
        GiftButton.enabled = false;
    }

    IEnumerator WaitForSendObjects(float s)
    {

        yield return new WaitForSeconds(s);

        if (CurrentType != GiftType.Gem)
        {
            if (CurrentType == GiftType.Coin)
            {
                // Each step takes the first ready object, shows it and drops it from the list, so
                // no object is shown twice within one opening.
                for (int i = 0; i < 25; i++)
                {
                    ReadyObjects[0].SetActive(true);
                    ReadyObjects.Remove(ReadyObjects[0]);
                    yield return new WaitForSeconds(0.1f);
                }
            }
            else
            {
                for (int i = 0; i < 15; i++)
                {
                    ReadyObjects[0].SetActive(true);
                    ReadyObjects.Remove(ReadyObjects[0]);
                    yield return new WaitForSeconds(0.2f);
                }
            }
        }
        else
        {
            // A gem gets its own animation and sound instead of the pooled objects.
            GemAnimator.SetTrigger("Show");
            GemAudioSource.Play();
        }

        switch (CurrentType)
        {
            case GiftType.Coin:
                {
                    ShowUpPanel.SetActive(true);
                    ShowUpImage.sprite = ShowUpSprites[0];
                    ShowUpText.text = "٢00";
                    break;
                }
            // A gem shows no amount panel.
            case GiftType.Gem:
                {
                    break;
                }
            case GiftType.Ticket:
                {
                    ShowUpPanel.SetActive(true);
                    ShowUpImage.sprite = ShowUpSprites[1];
                    ShowUpText.text = "٢0";
                    break;
                }
        }

        // The OK button appears only after the gift display finishes.
        OkButtonObj.SetActive(true);
    }


    public int NumberOfGift;

    public void OnOkClick()
    {
        GameScene.Instance.StopAllCoroutinesGameScene();
        GameScene.Instance.ChangeGameStates(GameStates.Load);
        MainManager.Instance.GoMenuPage = 1;
        SceneLoader.Instance.LoadScene(Scenes.Menu);
        // Clearing EventMatch ends event mode so later matches are normal.
        MainManager.Instance.EventMatch = false;
        Time.timeScale = 1;
    }
}
