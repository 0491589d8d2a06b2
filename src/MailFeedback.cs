/*
 * Runs a feedback form that pays out once. OnEnable turns the send button on only while the
 * network is reachable and no feedback has been sent. Send checks the message and posts device
 * model, message, OS and game version to a web form. A post without error pays SendMailCoin,
 * stores the sendmail key as 1, and locks the send and free-coin buttons through ReLoad. That
 * PlayerPrefs key, read as 0 when absent, is the shared state marking feedback as done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Analytics;
public class MailFeedback : MonoBehaviour {

    public static readonly string SEND_MAIL_KEY = "sendmail";
	public GameObject bonus;
	public Button sendButton,coinFree;
    public InputField message;
    private string deviceName;
    private string messageText;
    private string osVersion;
    private string gameVersion;
    string BASE_URL = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/formResponse";
    string PROMPT = "Please enter more than 20 characters!";
	void OnEnable(){
        // Once the key is 1, the button's state is left as ReLoad set it, even when the network is
        // back.
        if (PlayerPrefs.GetInt(SEND_MAIL_KEY) == 0)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                sendButton.interactable = false;
            }
            else
            {
                sendButton.interactable = true;
            }
        }        
        Analytics.CustomEvent("Open Mail Feedback");
    }
    public void ReLoad()
    {
        if (bonus == null)
        {
            Debug.Log("[MailFeedback] null bonus");
            return;
        }
        // Before the first successful send, only the bonus is shown; after it, both buttons are
        // locked as well.
        if (PlayerPrefs.GetInt(SEND_MAIL_KEY)==0){
		bonus.SetActive (true);}
        else
        {
            bonus.SetActive(false);
            sendButton.interactable = false;
            coinFree.interactable = false;
        }
	}

	public void Send(){
        string txt = message.text;
        // Feedback shorter than 20 characters, or the prompt itself, is replaced with the prompt
        // and not sent. The button stays off while a post is pending.
        if(txt.Length < 20 || txt == PROMPT)
        {
            message.text = PROMPT;
        } else { 
        sendButton.interactable = false;
        messageText = message.text;
        deviceName = SystemInfo.deviceModel;
        osVersion = SystemInfo.operatingSystem;
        gameVersion = Application.version;
        StartCoroutine(Post(deviceName, messageText));
        }
	}
    /// <summary>
    /// Only deviceName and message arrive as arguments; OS and game version come from the fields
    /// that Send filled just before starting this coroutine.
    /// </summary>
    IEnumerator Post(string deviceName, string message) {

        WWWForm form = new WWWForm();

        form.AddField("entry.1480679793", deviceName);
        form.AddField("entry.798276066", message);
        form.AddField("entry.162420544", osVersion);
        form.AddField("entry.506032035", gameVersion);

        WWW www = new WWW(BASE_URL, form.data);
        // The coroutine resumes when the request completes, whether it succeeded or failed.
        yield return www;

        // Only an error-free post pays the coins and sets the key. On error the message box shows
        // the error text, and the send button is turned back on for a retry.
        if (string.IsNullOrEmpty(www.error))
        {
            CoinTable.instance.AddCoin(CoinTable.SendMailCoin);
            PlayerPrefs.SetInt(SEND_MAIL_KEY,1);
            ReLoad();
            this.message.text = "Thank you very much! ^^";
            Analytic.instance.FeedbackLog("Send");
        }
        else
        {
            this.message.text = www.error;
            sendButton.interactable = true;
        }
        
    }
}
