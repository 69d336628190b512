/*
 * Drives an intro and a phone-number screen for a subscription service. Start shows the intro, or
 * leaves the phone entry open when no number is stored, or finishes at once. OK validates the
 * typed number, stores it through Alraren and sends a subscribe request. Escape goes back from
 * phone entry to the intro, or asks to quit. InIntro is set in Start and cleared when the scene
 * ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace VelmeRel
{
    public class GetPhoneSceneController : MonoBehaviour
    {
		public GameObject rootGameObject;
		public GameObject phoneSectionGameObject;
		public IntroWindow introWindow;
        public InputField inputfield;
		public MessageBox messageBox;
		public static bool InIntro = false;

		[Multiline]
        public string tooLong;
		[Multiline]
		public string tooShort;
		[Multiline]
		public string wrongFormat;
		[Multiline]
		public string illegalCharacters;
		[Multiline]
		public string exitConfirmText;

		void Start ()
        {
            InIntro = true;
			messageBox.Deactivate();
			// The intro comes first, and when it finishes IntroDone closes it and hides the whole
			// root.
			if (Alraren.DoesNeedToSeeIntro())
			{
				phoneSectionGameObject.SetActive(false);
				introWindow.Activate(IntroDone);
			}
			else if (!Alraren.HasPhoneNumber)
			{
				introWindow.Deactivate();
			}
			else
			{
				IntroReallyDone();
			}
        }

		void OnDestroy()
		{
			InIntro = false;
		}

		void IntroReallyDone()
		{
			rootGameObject.SetActive(false);
			Alraren.IntroDone();
		}

        void IntroDone()
        {
            introWindow.Deactivate();
			IntroReallyDone();
		}
        

        public void OKButton_Click()
        {
            string str = inputfield.text;
            bool hasIllegalChar = false;
            // Char.IsDigit also accepts non-Latin decimal digits. Such a number passes here but
            // then fails the "09" prefix check, so the player sees wrongFormat.
            for (int i = 0; i < str.Length; i++)
            {
                if (!Char.IsDigit(str[i]))
                {
                    hasIllegalChar = true;
                    break;
                }
            }
            string errorText = String.Empty;
            // The checks run in order: characters, too long, too short, prefix. Example: "0912345"
            // has 7 digits, so tooShort is formatted with 4, and an empty field gives 11.
            if (hasIllegalChar)
            {
                errorText = illegalCharacters;
            }
            else if (str.Length > 11)
            {
                errorText = String.Format(tooLong, str.Length - 11);
            }
            else if (inputfield.text.Length < 11)
            {
                errorText = String.Format(tooShort, 11 - str.Length);
            }
            else if (!inputfield.text.StartsWith("09"))
            {
                errorText = wrongFormat;
            }
            
            if(!String.IsNullOrEmpty(errorText))
            {   
                messageBox.Show(errorText, null);
            }
            else
            {
                Debug.Log("done with " + str);
                Alraren.PhoneNumberRegistered(str);
                phoneSectionGameObject.SetActive(false);
                Alraren.Instance.SubscribeRequest();
            }
        }
		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Escape acts only while the phone section or the intro window is showing.
				if (phoneSectionGameObject.activeSelf)
					Phone_BackButton_Click();
				else if (introWindow.myGameObject.activeSelf)
					GetQuitConfirm();
			}
		}

        public void Subscribe()
        {
			if (!Alraren.HasPhoneNumber)
			{
				introWindow.Deactivate();
				phoneSectionGameObject.SetActive(true);
				return;
			}

			Alraren.Subscribe(_Subscribed, _SubErr);
        }

        /// <summary>
        /// The err text is ignored, and the player always gets the same fixed message.
        /// </summary>
        void _SubErr(string err)
        {
			messageBox.Show(".ﺪﯿﻨﮐ ﯽﻌﺳ ﻩﺭﺎﺑﻭﺩ ! ﺭﻭﺮﺳ ﺎﺑ ﻁﺎﺒﺗﺭﺍ ﺭﺩ ﺎﻄﺧ", null);
		}

        void _Subscribed(bool successful)
        {
            // An unsuccessful result does nothing and shows no message.
            if (successful)
            {   
                Alraren.RegisteredViaStore(String.Empty, String.Empty);
                Alraren.Instance.ShowMessage(Messages.CongratsOnSubscribe);
                Alraren.GiveReward();
            }
        }

        public void ExitGame_Click()
        {
            Debug.Log("Quiting the game");
            Application.Quit();
        }
        public void Phone_BackButton_Click()
        {
			phoneSectionGameObject.SetActive(false);
            introWindow.Activate(IntroDone);
        }

		public void GetQuitConfirm()
		{
			messageBox.Ask(exitConfirmText, ExitGame_Click, null);
		}
    }
}
