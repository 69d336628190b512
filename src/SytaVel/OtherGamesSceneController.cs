/*
 * Fills a poster screen with the game picked by SytaVelProduct, which sets the static game and
 * doneAction before instantiating the screen. Start uses the portrait layout when the canvas is
 * taller than it is wide and the landscape layout otherwise, then gives every poster slot the same
 * sprite and button state. Going back destroys the screen and then runs doneAction.
 */
using RTLService;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SytaVel
{
    public class OtherGamesSceneController : MonoBehaviour
    {
        public RectTransform canvasTransform;
        public GameObject landscapeLayout;
        public GameObject portraitLayout;
        public Image[] gamePosters;
        public GameObject[] downloadButtons;
        public Text[] downloadTexts;

        public static GameInfo game;
        public static System.Action doneAction;

        bool isPortrait;

        void Start()
        {
            isPortrait = canvasTransform.rect.width < canvasTransform.rect.height;
            portraitLayout.SetActive(isPortrait);
            landscapeLayout.SetActive(!isPortrait);
            for (int i = 0; i < gamePosters.Length; i++)
            {
                // gamePosters, downloadButtons and downloadTexts are indexed together, so the
                // other two arrays need at least as many entries as gamePosters.
                gamePosters[i].sprite = game.image;
                if (game.isAvailable)
                {
                    downloadButtons[i].SetActive(true);
                    if (!String.IsNullOrEmpty(game.buttonText))
                        downloadTexts[i].text = RTL.GetText(game.buttonText, default(RTL.NumberFormat), false, 0);
                }
                else
                    downloadButtons[i].SetActive(false);
            }
        }

        public void GoBackButton_Click()
        {
            DestroyImmediate(gameObject);
            if (doneAction != null)
                doneAction();
        }

        public void DownloadButton_Click()
        {
            Application.OpenURL(game.url);
        }
    }
}
