/*
 * Runs a phone-number subscription and purchase flow against one HTTP endpoint, MainURl, which
 * Alraren sets, sending the action and phone as query parameters. Each public entry point builds
 * its URL into a field and starts a WWW coroutine. The subscribe and purchase requests store the
 * server reply in ReturnMessage and the caller's callbacks in OndoneConfrim and PuError, then show
 * a code panel. Confirmation and PuConfirmation, started by ConfirmCode and ConfirmPUCode, parse
 * an id out of that stored reply and send it with the typed code, so they only work after the
 * matching request has succeeded. Replies are read at fixed character offsets from key names, not
 * by a JSON parser.
 */
using UnityEngine;
using System.Collections;
using VelmeRel;

public class HamrahAval : MonoBehaviour {
    public GameObject CodePanel;
    public GameObject PuCodePanel;
    public GameObject WaitingPanel;
    public UnityEngine.UI.Text ConfirmText;
    public UnityEngine.UI.Text ConfirmLable;
    public UnityEngine.UI.Text PuConfirmText;
    public UnityEngine.UI.Text PuConfirmLable;
    /// <summary>
    /// Holds the last successful reply body. IESubscribe and Purchase write it and the confirmation
    /// coroutines read their id from it, so any request that finishes in between (status, consume,
    /// confirm) replaces what they will parse.
    /// </summary>
    public string ReturnMessage;

    /// <summary>
    /// Set by Subscribe and Purchase and reused when the confirmation URLs are built, so the code
    /// is confirmed for the same number it was requested for.
    /// </summary>
    public string PhoneNumber = "09120000000";

    public string MainURl = string.Empty;
    public string Confirmurl = string.Empty;
    public string Subscribeurl = string.Empty;
    public string UnSubscribeurl = string.Empty;
    public string Statusurl = string.Empty;
    public string Purchaseurl = string.Empty;
    public string Consumeurl = string.Empty;
    /// <summary>
    /// Filled in Start. Purchase indexes it directly with its id, so valid ids are 0 to 5. Entries
    /// 0 and 5 hold the same code.
    /// </summary>
    public static string[] SkuCodes = new string[6] ;

    
    /// <summary>
    /// Assigned rather than added to, so only the latest Subscribe or Purchase caller is kept.
    /// Confirmation, PuConfirmation and PuConsume report their result through it.
    /// </summary>
    public event System.Action<bool> OndoneConfrim;
    public event System.Action<string> PuError;
    
    void Start() {
        SkuCodes[0] = "HUBMT2000CHUBMOTOR";
        SkuCodes[1] = "HUBMT3000CHUBMOTOR";
        SkuCodes[2] = "HUBMT5000CHUBMOTOR";
        SkuCodes[3] = "HUBMT7000CHUBMOTOR";
        SkuCodes[4] = "HUBMT100000CHUBMOT";
        SkuCodes[5] = "HUBMT2000CHUBMOTOR";
    }

    public void Subscribe(string phonenumber, System.Action<bool> done, System.Action<string> err) {
        // Rebuilt from MainURl on every call, so repeated subscriptions never pile up query
        // parameters.
        Subscribeurl = MainURl + "?action=subscribe&phone=" + phonenumber;
        ConfirmLable.text = "!ﺪﯿﯾﺎﻤﻧ ﺩﺭﺍﻭ ﺍﺭ ﺪﯿﯾﺎﺗ ﻩﺭﺎﻤﺷ ﺎﻔﻄﻟ";
        PhoneNumber = phonenumber;
        StartCoroutine(IESubscribe(done, err));
    }
    public void ConfirmCode() {
        WaitingPanel.SetActive(true);
        CodePanel.SetActive(false);
        // Started by name because Confirmation takes no arguments. The waiting panel shown here is
        // hidden again inside the coroutine once the URL is built, before the reply arrives.
        StartCoroutine("Confirmation");
        
    }

    public void ConfirmPUCode() {
        WaitingPanel.SetActive(true);
        PuCodePanel.SetActive(false);
        StartCoroutine("PuConfirmation");
    }

    public void UnSubscribe(string phonenumber, System.Action done, System.Action<string> error) {
        UnSubscribeurl = MainURl + "?action=unsubscribe&phone=" + phonenumber;
        // Binds to the private coroutine overload UnSubscribe(Action, Action<string>), since the
        // argument list differs from this public method's.
        StartCoroutine(UnSubscribe(done, error));
    }

    public void GetStatus(string phonenumber, System.Action<bool> Subscribed, System.Action<bool> IsHamrahAval, System.Action<string> error) {
        Statusurl = MainURl + "?action=status&phone=" + phonenumber;
        StartCoroutine(Status(Subscribed, IsHamrahAval, error));
    }

    public void Purchase(string phonenumber , int id, System.Action<bool> done, System.Action<string> error) {
        PhoneNumber = phonenumber;
        Purchaseurl = MainURl + "?action=purchase&phone=" + phonenumber;
        Consumeurl = MainURl + "?action=consume&phone=" + phonenumber;
        PuConfirmLable.text = "!ﺪﯿﯾﺎﻤﻧ ﺩﺭﺍﻭ ﺍﺭ ﺪﯿﯾﺎﺗ ﻩﺭﺎﻤﺷ ﺎﻔﻄﻟ";
        // The item comes from SkuCodes[id]; an id outside 0–5 throws IndexOutOfRangeException
        // before any request is sent. Both URLs were reset just above, which the coroutine and
        // PuConsume rely on when they append their parameters.
        StartCoroutine(Purchase(SkuCodes[id], done, error));
    }

    public void ResendCode() {
        // Called when the purchase confirmation reply says retry. It changes the label, hides the
        // waiting panel and reopens the purchase code panel so a new code can be typed.
        PuConfirmLable.text = ": ﺪﯿﯾﺎﻤﻧ ﺩﺭﺍﻭ ﺍﺩﺪﺠﻣ ﺍﺭ ﺪﮐ . ﺖﺳﺍ ﻩﺎﺒﺘﺷﺍ ﺪﮐ";
        WaitingPanel.SetActive(false);
        PuCodePanel.SetActive(true);
    }

    public void ShowConfirmpanel () {
        CodePanel.SetActive (true);
		// Clears the previous entry so an old code is not sent again.
		ConfirmText.text = string.Empty;
        Debug.Log("showing confirm Panel");
	}

    public void ShowPuConfirmpanel() {
        PuCodePanel.SetActive(true);
        PuConfirmText.text = string.Empty;
        Debug.Log("showing confirm Panel");
    }

    public void ClosConfirmPanel () {
        CodePanel.SetActive (false);
	}

    public void ClosPuConfirmPanel() {
        PuCodePanel.SetActive(false);
    }


    IEnumerator IESubscribe(System.Action<bool> done , System.Action<string> error) {
        using (WWW www = new WWW(Subscribeurl)) {
            yield return www;
            if (string.IsNullOrEmpty(www.error)) {
                ReturnMessage = www.text;
                Debug.Log(ReturnMessage);
                if (!string.IsNullOrEmpty(ReturnMessage)) {
                    ShowConfirmpanel();
                    OndoneConfrim = done;
                }
                else {
                    done(false);
                    error(string.Empty);
                }
            }
            else {
                Debug.Log("Error : ");
                Debug.Log(www.error);
                done(false);
                error(www.error);
            }
        }
    }

    IEnumerator Purchase(string item, System.Action<bool> done, System.Action<string> error) {
        // Purchase reset Purchaseurl right before starting this coroutine, so exactly one sku
        // parameter is present.
        Purchaseurl += "&sku=" + item;
        Debug.Log(Purchaseurl);
        using (WWW www = new WWW(Purchaseurl)) {
            yield return www;
            if (string.IsNullOrEmpty(www.error)) {
                ReturnMessage = www.text;
                Debug.Log(ReturnMessage);
                if (!string.IsNullOrEmpty(ReturnMessage)) {
                    ShowPuConfirmpanel();
                    // Both callbacks are kept for the later PuConfirmation and PuConsume steps,
                    // which have no parameters through which to receive them.
                    OndoneConfrim = done;
                    PuError = error;
                }
                else {
                    done(false);
                    // An empty body is reported to the caller with this text.
                    error("404 Page Not Found");
                }
            }
            else {
                Debug.Log("Error : ");
                Debug.Log(www.error);
                done.Invoke(false);
                error(www.error);
            }
        }
    }
        
    IEnumerator UnSubscribe(System.Action done , System.Action<string> error) {

        using (WWW www = new WWW(UnSubscribeurl)) {
            yield return www;
            if (string.IsNullOrEmpty(www.error)) {
                string ErrorResult = www.text.ToLower();
                Debug.Log(ErrorResult);
                // Any reply without "404" (checked after ToLower) counts as success. It clears the
                // store flag, which raises Alraren's user-state event, returns to the intro in
                // free mode, and then calls done. A reply containing 404 calls neither done nor
                // error.
                if(ErrorResult.IndexOf("404") == -1) {
                    Alraren.IsRegisteredViaStore = false;
                    if (Alraren.Instance.IsFreeFor48Hours)
                        Alraren.ShowIntro();
                    done();
                }
            }
            else {
                error(www.error);
                Debug.Log("Error : ");
                Debug.Log(www.error);
            }
        }
    }

    IEnumerator Status(System.Action<bool> IsSubscribed , System.Action<bool> IsHamrahAval , System.Action<string> Error ) {
        using (WWW www = new WWW(Statusurl)) {
            yield return www;
            if (string.IsNullOrEmpty(www.error)) {
                string ErrorResult = www.text.ToLower();
                if (ErrorResult.IndexOf("404") == -1) {
                    ReturnMessage = www.text;
                    Debug.Log(Statusurl);
                    Debug.Log(ReturnMessage);
                    // Reads Subscribed by offset. For a reply like {"Subscribed": True, ...}, the
                    // colon after the key plus 2 lands on T, and the next four characters are
                    // compared with "True"; anything else, such as "Fals", reports false. The
                    // parse assumes the key is present.
                    int pos = ReturnMessage.IndexOf("Subscribed");
                        pos = ReturnMessage.IndexOf(":", pos) + 2;   
                    int pos2 = ReturnMessage.IndexOf(",", pos) - 1;
                    string value = ReturnMessage.Substring(pos, 4);
                    if (value == "True") {
                        IsSubscribed(true);
                    }
                    else {
                        IsSubscribed(false);
                    }
                    // "regex_operator" is 14 characters. Adding 18 also skips four more, as in the
                    // "regex_operator": "mci" form, landing on the first letter of the
                    // three-character value compared below.
                    pos = ReturnMessage.IndexOf("regex_operator") + 18;
                    value = ReturnMessage.Substring(pos, 3);
                    Debug.Log(value);
                    if (value == "mci")
                        IsHamrahAval(true);
                    else IsHamrahAval(false);
                }
                else {
                    Error("Error 404 Page Not Found!");
                    Debug.Log("Error 404 ");
                }
            }
            else {
                Error(www.error);
                Debug.Log("Error : ");
                Debug.Log(www.error);
            }
        }
    }
    
    IEnumerator PuConsume(string id , System.Action<bool> done) {
        // Consumeurl was reset by Purchase, so a single id parameter is appended here.
        Consumeurl  += "&id=" + id;
        Debug.Log(Consumeurl);
        using (WWW www = new WWW(Consumeurl)) {
            yield return www;
            if (string.IsNullOrEmpty(www.error)) {
                ReturnMessage = www.text;
                Debug.Log(ReturnMessage);
                if (!string.IsNullOrEmpty(ReturnMessage)) {
                    // The status value is taken between fixed offsets. For {"status": "consumed"},
                    // start is 2 + 10 = 12, "}" is at 21, end is 20, and Substring(12, 8) gives
                    // "consumed".
                    int start = ReturnMessage.IndexOf("status") + 10 ;
                    int end = ReturnMessage.IndexOf("}", start) - 1 ;
                    string result = ReturnMessage.Substring(start , end - start);
                    Debug.Log(result);
                    if (result == "consumed") {
                        Debug.Log("Confirmed");
                        done(true);
                    }
                    else {
                        done(false);
                        Debug.Log("NotConfirmed");
                    }   
                }
                else {
                    Debug.Log("404 Error");
                    // PuError is the error callback that Purchase stored.
                    PuError("404 Error Page Not Found");
                    done(false);
                }
            }
            else {
                Debug.Log("Error : ");
                Debug.Log(www.error);
                done(false);
                PuError(www.error);
            }
        }
    }

    IEnumerator PuConfirmation() {
        // The id is parsed before ReturnMessage is overwritten below, and is reused for PuConsume.
        // For {"id": "42"}, pos is 2 + 6 = 8 and pos2 is 11 − 1 = 10, giving "42". The first "id"
        // in the text is used.
        int pos = ReturnMessage.IndexOf("id")+6;
        int pos2 = ReturnMessage.IndexOf("}", pos)-1;
        string id = ReturnMessage.Substring(pos, pos2 - pos);
        string confirmcode = PuConfirmText.text;
        Confirmurl = MainURl + "?action=puconfirm&phone=" + PhoneNumber + "&code=" + confirmcode+"&id="+id;
        Debug.Log(Confirmurl);
        WaitingPanel.SetActive(false);
        using (WWW www = new WWW(Confirmurl)) {
            yield return www;
            if (string.IsNullOrEmpty(www.error)) {
                ReturnMessage = www.text;
                Debug.Log(ReturnMessage);
                if (!string.IsNullOrEmpty(ReturnMessage)) {
                    int start = ReturnMessage.IndexOf("status") + 10;
                    // The status ends one character before the next comma, which drops its closing
                    // quote. "waiting" goes on to consume, "retry" reopens the code panel, and any
                    // other status ends here without calling a callback.
                    int end = ReturnMessage.IndexOf(",", start) - 1;
                    string result = ReturnMessage.Substring(start, end - start);
                    PuConfirmText.text = string.Empty;
                    if (result == "waiting") {
                        // OndoneConfrim here is the done callback that Purchase stored, so the
                        // purchase caller gets the consume result.
                        StartCoroutine(PuConsume(id, OndoneConfrim));
                    }
                    else if(result == "retry") {
                        Debug.Log("Try Again");
                        ResendCode();
                    }
                }
                else {
                    OndoneConfrim(false);
                    PuError("Error : Page Not Found");
                }
            }
            else {
                OndoneConfrim(false);
                PuError(www.error);
                Debug.Log(www.error);
            }
        }
    }

    IEnumerator Confirmation () {
        // "Id" here is case-sensitive and its value is unquoted. For {"Id": 42, ...}, pos is 2 + 5
        // = 7 and the comma is at 9, giving "42".
        int pos = ReturnMessage.IndexOf ("Id") + 5;
        int pos2 = ReturnMessage.IndexOf (",", pos);
        string optid = ReturnMessage.Substring (pos, pos2 - pos);
        string confirmcode = ConfirmText.text;
        Confirmurl = MainURl + "?action=confirm&phone=" + PhoneNumber + "&code=" + confirmcode+"&opt_id=" + optid;
        Debug.Log(Confirmurl);
        WaitingPanel.SetActive(false);
        using (WWW www = new WWW(Confirmurl)) {
            yield return www;
            if (string.IsNullOrEmpty(www.error)) {
                string text = www.text;
                Debug.Log(text);
                pos = text.IndexOf("Status");
                // The status is the three characters starting two past the colon. A 500 means the
                // code was wrong, and the subscription is requested again with the same phone and
                // stored callbacks, which reopens the code panel.
                pos = text.IndexOf(":", pos) + 2;
                string Result = text.Substring(pos, 3);
                if (Result == "500") {
                    ConfirmLable.text = ": ﺪﯿﯾﺎﻤﻧ ﺩﺭﺍﻭ ﺍﺩﺪﺠﻣ ﺍﺭ ﺪﮐ . ﺖﺳﺍ ﻩﺎﺒﺘﺷﺍ ﺪﮐ";
                    Subscribe(PhoneNumber, OndoneConfrim, PuError);
                }
                else {
                    int subscribedPos = text.IndexOf("Subscribed");
                    // Here the value starts three characters after the colon, e.g. the T in
                    // "Subscribed": "True", and four characters are compared with "True".
                    subscribedPos = text.IndexOf(":", subscribedPos) + 3;
                    Result = text.Substring(subscribedPos, 4);
                    if (Result == "True") {
                        Debug.Log("Confirmed");
                        OndoneConfrim(true);
                    }
                    else {
                        Debug.Log("Not Succesfull");
                        OndoneConfrim(false);
                    }               
                }
            }
            else {
                Debug.Log("Unconfirmed ");
                OndoneConfrim(false);
                Debug.Log(www.error);
            }
        }
    }
}
