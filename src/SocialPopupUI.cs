/*
 * A yes/no prompt asking the player to rate the game, visit Facebook or follow on Twitter. Start
 * caches the child widgets, wires both buttons, subscribes to three static events and hides the
 * panel. A win schedules a random rate prompt two seconds later, and the shop's Facebook and
 * Twitter unlock events show the matching prompt at once. ShowPopupFor records which prompt is up,
 * and OpenLink, run by Yes, acts on that record before hiding the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class SocialPopupUI : MonoBehaviour
{

    public enum SocialPopupType
    {
        RateUs,
        LikeUs,
        FollowUs,
        NotSetYet
    }
    
    /// <summary>
    /// Set by OpenLink once the matching link has been opened.
    /// </summary>
    public bool IsShownRateUs;
    public bool IsShownLikeUs;
    public bool IsShownFollowUs;

    private const string RATE_US = "Would you like\n to rate us ?";
    private const string LIKE_US = "Wanna visit \nour Facebook ?";
    private const string FOLLOW_US = "Follow us \non Twitter ?";

    public static SocialPopupUI Instance;

    private SocialPopupType _currentSocialShowing = SocialPopupType.NotSetYet;
    private Text _text;
    private Button _yes;
    private Button _no;

    /// <summary>
    /// Denominator of the win-prompt chance: ScriptedPopup fires when Random.Range(0, PopupRate)
    /// returns 1, so 10 gives one chance in 10 and any value of 1 or less gives none.
    /// </summary>
    public int PopupRate = 10;
    private GameManager.EventDelegate _onWinGame;
    private CharacterShop.EventShop _onUnlockByFacebook, _onUnlockByTwitter;


    /// <summary>
    /// Level names compared with LevelManager.Instance.LoadingLevel; only a win on one of these may
    /// raise the rate prompt.
    /// </summary>
    private readonly List<string> _levels = new List<string>()
    {
        "W2L1",
        "W2L2",
        "W2L4",
        "W2L6",
        "W2L9",
        "W3L1",
        "W3L2",
        "W3L4",
        "W3L7",
        "W3L9"
    };

    void Start ()
	{
		Instance = this;
        // All three widgets must sit under the first child with these exact names, or Find returns
        // null and Start fails here.
        _text = transform.GetChild(0).Find("Text").GetComponent<Text>();
        _yes = transform.GetChild(0).Find("Yes").GetComponent<Button>();
        _no = transform.GetChild(0).Find("No").GetComponent<Button>();

        _no.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
           
        });
        _yes.onClick.AddListener(() =>
        {
            OpenLink();
        });

        // These handlers are kept so that OnDestroy can take them off the static events.
        GameManager.winGameDelegate += _onWinGame = (a) =>
	    {
            // Invoked by name, so renaming ScriptedPopup breaks this call without a compile error.
            Invoke("ScriptedPopup", 2f);
	    };

        CharacterShop.unlockByFacebook += _onUnlockByFacebook = () =>
        {
            ShowPopupFor(SocialPopupType.LikeUs);
        };
        CharacterShop.unlockByTwitter += _onUnlockByTwitter = () =>
        {
            ShowPopupFor(SocialPopupType.FollowUs);
        };
		
		// Start needs the panel active to run once; after this it only appears through
		// ShowPopupFor or ScriptedPopup.
		gameObject.SetActive(false);
	}

    void OnDestroy()
    {
        GameManager.winGameDelegate -= _onWinGame;
        CharacterShop.unlockByFacebook -= _onUnlockByFacebook;
        CharacterShop.unlockByTwitter -= _onUnlockByTwitter;
    }

    private void ScriptedPopup()
    {
        if (Random.Range(0, PopupRate) == 1 && _levels.Contains(LevelManager.Instance.LoadingLevel))
        {
            Instance.gameObject.SetActive(true);
            ShowPopupFor(SocialPopupType.RateUs);
        }
    }

    public void ShowPopupFor(SocialPopupType social)
    {
        // Stored so OpenLink knows what Yes stands for; the default case leaves the previous text
        // in place.
        _currentSocialShowing = social;
        switch (social)
        {
                case SocialPopupType.RateUs:
                    _text.text = RATE_US;
                    break;
                case SocialPopupType.LikeUs:
                    _text.text = LIKE_US;
                    break;
                case SocialPopupType.FollowUs:
                    _text.text = FOLLOW_US;
                    break;
                default:
                    break;
        }
        gameObject.SetActive(true);
    }

    void OpenLink()
    {
        switch (_currentSocialShowing)
        {
            case SocialPopupType.LikeUs:
                // Unlocks the character currently selected in the shop scroll before opening the
                // page.
                CharacterShop.Instance.UnlockCharacterLocally(CharacterShop.Instance.scrollUI.GetCharacterWithIndex(ScrollRectSnap_CS.selectedCharacterID).keyStore);
                UIManager.instance.LinkFaceBook();
                IsShownLikeUs = true;
                break;
            case SocialPopupType.FollowUs:
                CharacterShop.Instance.UnlockCharacterLocally(CharacterShop.Instance.scrollUI.GetCharacterWithIndex(ScrollRectSnap_CS.selectedCharacterID).keyStore);
                UIManager.instance.LinkTweet();
                IsShownFollowUs = true;
                break;
            case SocialPopupType.RateUs:
                UIManager.instance.LinkStore();
                IsShownRateUs = true;
                break;
            default:
                break;
        }
        gameObject.SetActive(false);
    }
}
