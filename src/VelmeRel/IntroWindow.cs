/*
 * Drives the multi-page intro window, whose page texts come from Alraren.introText. Pages turn
 * through an animator trigger, and the window switches between a last-page layout and an
 * other-pages layout. Activate resets to page 0, shows the button set that matches Alraren's
 * free-mode flag and registers the window as Instance. Closing either asks the scene controller to
 * confirm quitting (free mode) or hides the window and runs the stored OnDone callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace VelmeRel
{
    public class IntroWindow : MonoBehaviour
    {
        private static IntroWindow _instance;

        public Text text;
        public Text inviteButtonText;
        public GameObject myGameObject;
        public GameObject lastPageLayout;
        public GameObject otherPagesLayout;
        public GameObject normalVersionButton;
        public GameObject limitedTimeVersionButton;
        public Animator windowAnimator;
        public GetPhoneSceneController controller;

        private int _pageIndex;
        private Action OnDone;

        public static IntroWindow Instance
        {
            get
            {
                return _instance;
            }
        }

        void OnDestroy()
        {
            _instance = null;
        }

        public int PageIndex
        {
            get
            {
                return _pageIndex;
            }
            // The setter only stores the index and fires "flip". The visible text changes in
            // ActuallyChangeThePage, not here.
            private set
            {
                _pageIndex = value;
                windowAnimator.SetTrigger("flip");
            }
        }

        void ActuallyChangeThePage()
        {
            text.text = Alraren.Instance.introText[_pageIndex];
            // The last page is the one whose index equals Length − 1, e.g. index 3 when there are
            // four texts.
            bool lastPage = _pageIndex == Alraren.Instance.introText.Length - 1;
            lastPageLayout.SetActive(lastPage);
            otherPagesLayout.SetActive(!lastPage);
        }

        public void Activate(Action OnDone)
        {
            this.OnDone = OnDone;
            PageIndex = 0;
            normalVersionButton.SetActive(!Alraren.Instance.IsFreeFor48Hours);
            limitedTimeVersionButton.SetActive(Alraren.Instance.IsFreeFor48Hours);
            inviteButtonText.text = Alraren.Instance.inviteText;
            // Instance is set only here and cleared in OnDestroy, so it is null until the window
            // has been activated.
            _instance = this;
            myGameObject.SetActive(true);
        }

        public void NextPage_Click()
        {
            // There is no upper bound here. Callers must keep the index below introText.Length, or
            // ActuallyChangeThePage throws IndexOutOfRangeException.
            PageIndex = PageIndex + 1;
        }

        public void CloseButton_Click()
        {
            if (Alraren.Instance.IsFreeFor48Hours)
            {
                controller.GetQuitConfirm();
            }
            else
            {
                myGameObject.SetActive(false);
                if (OnDone != null)
                    OnDone();
            }
        }

        public void Register_Click()
        {
            Alraren.Instance.SubscribeRequest();
        }

        public void UserRegistered()
        {
            if (OnDone != null)
                OnDone();
        }

        private void _Subscribed(int index, bool successful, string token)
        {
            // On success the token is registered with an empty phone number, and one extra day is
            // given on top of the time-based reward that RegisteredViaStore already requests. A
            // failure does nothing.
            if (successful)
            {
                Alraren.RegisteredViaStore(token);
                Alraren.Instance.ShowMessage(Messages.CongratsOnSubscribe);
                Alraren.GiveReward();
            }
        }

        public void Deactivate()
        {
            myGameObject.SetActive(false);
        }
    }
}
