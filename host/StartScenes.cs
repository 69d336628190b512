// Scenes 0 (splash), 1 "Loader" (ManagersLoader and the subscription intro) and 5 "Intro" (the intro alone).
using UnityEngine;
using UnityEngine.UI;
using VelmeRel;

public static class StartScenes
{
    /// <summary>
    /// Scene 0 is a splash script, its image and IamLoaded number 0.
    /// </summary>
    public static void Splash()
    {
        B.Make<LaodingScript>("Splash", null);
        B.Img("SplashImage", null);
        B.Make<IamLoaded>("IamLoaded", null).LevelNumber = 0;
    }

    public static void Loader()
    {
        // The loader gets the managers prefab from Game, and then the scene builds the same intro
        // set as scene 5.
        B.Make<ManagersLoader>("ManagersLoader", null).ManagersPrefab = Game.ManagersPrefab;
        B.Make<IamLoaded>("IamLoaded", null).LevelNumber = 1;
        Subscription();
    }

    /// <summary>
    /// Scene 5 builds only the intro set, without a ManagersLoader.
    /// </summary>
    public static void Intro()
    {
        B.Make<IamLoaded>("IamLoaded", null).LevelNumber = 5;
        Subscription();
    }

    /// <summary>The intro pages, the phone entry and their message box.</summary>
    static void Subscription()
    {
        // The controller's rootGameObject is its own object. The intro window, the phone section
        // and the message box are all built under it.
        var c = B.Make<GetPhoneSceneController>("PhoneScene", null);
        c.rootGameObject = c.gameObject;
        // The {0} in these messages is a placeholder for a digit count.
        c.tooLong = "The number has {0} digits too many.";
        c.tooShort = "The number needs {0} more digits.";
        c.wrongFormat = "The number must start with 09.";
        c.illegalCharacters = "Use digits only.";
        c.exitConfirmText = "Do you want to quit?";

        var w = B.Make<IntroWindow>("Intro", c.transform);
        w.myGameObject = w.gameObject;
        w.controller = c;
        w.windowAnimator = B.Anim(w.gameObject);
        // The flip clip calls ActuallyChangeThePage at time 0.3.
        Engine.AddClipEvent(w.windowAnimator, "flip", 0.3f, "ActuallyChangeThePage");
        w.text = B.Txt("IntroText", w.transform);
        w.otherPagesLayout = B.Obj("OtherPages", w.transform);
        B.Btn(w.otherPagesLayout.transform, "Intro NextPage_Click");
        w.lastPageLayout = B.Obj("LastPage", w.transform, false);
        B.Btn(w.lastPageLayout.transform, "Intro Register_Click");
        // The normal and the limited-time buttons carry the same PhoneScene Subscribe target; only
        // their labels differ.
        w.normalVersionButton = B.Btn(w.transform, "PhoneScene Subscribe", false);
        B.Txt("SubscribeText", w.normalVersionButton.transform, "Subscribe");
        w.limitedTimeVersionButton = B.Btn(w.transform, "PhoneScene Subscribe", false);
        B.Txt("LimitedTimeText", w.limitedTimeVersionButton.transform, "Free for 48 hours");
        w.inviteButtonText = B.Txt("InviteText", w.transform);
        B.Btn(w.transform, "Intro CloseButton_Click");
        c.introWindow = w;

        // The phone entry section has a text, an input field, an OK button and a back button.
        c.phoneSectionGameObject = B.Obj("PhoneSection", c.transform);
        B.Txt("PhoneText", c.phoneSectionGameObject.transform, "Enter your mobile number");
        c.inputfield = B.Make<InputField>("PhoneInput", c.phoneSectionGameObject.transform);
        B.Btn(c.phoneSectionGameObject.transform, "PhoneScene OKButton_Click");
        B.Btn(c.phoneSectionGameObject.transform, "PhoneScene Phone_BackButton_Click");

        // The message box has two layouts: a question with yes and no buttons, and a message with
        // a single OK button.
        var box = B.Make<MessageBox>("MessageBox", c.transform);
        box.myGameObject = box.gameObject;
        box.myTransform = B.RT(box.gameObject);
        box.messageText = B.Txt("MessageText", box.transform);
        box.questionLayout = B.Obj("Question", box.transform);
        B.Btn(box.questionLayout.transform, "MessageBox YesButton_Click");
        B.Btn(box.questionLayout.transform, "MessageBox NoButton_Click");
        box.messageLayout = B.Obj("Message", box.transform);
        B.Btn(box.messageLayout.transform, "MessageBox OKButton_Click");
        c.messageBox = box;
    }
}
