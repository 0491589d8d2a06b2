/*
 * Win screen that rates the level by the share of coins collected. Each time the object is
 * enabled, Review picks a rank text and ProcessEffect fills the progress bar, shows the heart
 * reward if one is pending, then starts a fade chain: rank text, next-level button, then quote. A
 * fade starts the next step only when its nextButton flag is true.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WinUI : MonoBehaviour
{
    public Text reviewText;
    public Image reviewProcess;
    public Button nextLevel;
    public PlayerState playerState;
    public Text quote;

    public Text heartCount;
    public Image heartIcon;

    private float _process;
    private int _playerLevelRank;

    private readonly List<string> _PlayerRanking = new List<string>()
    {
        "You Made it !",
        "Well Played !",
        "Great !",
        "Awesome !",
        "Perfect !",
    };

	void Start ()
	{
	    
	}

    public void OnEnable()
    {
        if (playerState == null)
        {
            // Looked up only when no PlayerState was assigned in the Inspector.
            playerState = FindObjectOfType<PlayerState>();
        }
        Review(playerState.coin, playerState.coinCount);
    }

    public void Review(int collectedCoin, int total)
    {
        // Coin share scaled to 0..5, truncated. 7 of 10 gives 3.5, then 3, which shows "Great !".
        // 10 of 10 gives 5, which shows "Perfect !". A level without coins counts as all taken.
        // Valid only while collectedCoin stays between 0 and total.
        _process = total > 0 ? (float)collectedCoin / total : 1f;
        _playerLevelRank = (int)(_process * 5);
        // Ranks 0 and 1 both pick "You Made it !": 1 of 10 coins gives rank 0 and 2 of 10 gives
        // rank 1, while 4 of 10 gives rank 2 and "Well Played !".
        reviewText.text = _PlayerRanking[_playerLevelRank > 0 ? _playerLevelRank - 1 : 0];
        StartCoroutine(ProcessEffect(0.4f));
    }

    IEnumerator ProcessEffect(float speed)
    {
        float progress = 0;
        heartIcon.gameObject.SetActive(false);
        nextLevel.gameObject.SetActive(false);
        reviewText.gameObject.SetActive(false);
        quote.gameObject.SetActive(false);
        // Everything is hidden and the bar emptied first, so each time the screen is enabled the
        // sequence replays from zero.
        reviewProcess.fillAmount = 0;
        // Lerp clamps at 1, so fillAmount equals _process once progress reaches 1. At 0.4 that takes
        // 2.5 seconds.
        while (reviewProcess.fillAmount != _process)
        {
            progress += speed*Time.deltaTime;
            reviewProcess.fillAmount = Mathf.Lerp(reviewProcess.fillAmount, _process, progress);
            yield return null;
        }
        // IsRewarded is cleared inside ShowHeart, so the heart shows once per reward.
        if (GameManager.Instance.IsRewarded)
        {
            ShowHeart();
            yield return new WaitForSeconds(0.5f);
        }
        // Fading the rank text in with nextButton left true is what later brings in the button and
        // then the quote.
        StartCoroutine(FadeText(reviewText));
    }

    void ShowHeart()
    {
        heartIcon.gameObject.SetActive(true);
        // Both heart fades pass false, so they do not start a second button fade.
        StartCoroutine(FadeImage(heartIcon, false));
        heartCount.text = "+" + GameManager.Instance.SaveMeReward.ToString();
        StartCoroutine(FadeText(heartCount, false));
        GameManager.Instance.IsRewarded = false;
    }
    IEnumerator FadeImage(Image image, bool nextButton = true)
    {
        image.gameObject.SetActive(true);
        Color startColor = new Color32(255, 255, 255, 0);
        Color endColor = new Color32(255, 255, 255, 255);
        image.color = startColor;
        float elapsed = 0;
        // elapsed is the Lerp factor and reaches 1 after one second, which sets the colour to
        // endColor exactly and ends the loop; FadeText and FadeButton end the same way.
        while (image.color != endColor)
        {
            elapsed += Time.deltaTime;
            image.color = Color.Lerp(image.color, endColor, elapsed);
            yield return null;
        }
        if (nextButton)
        {
            StartCoroutine(FadeButton());
        }
    }

    IEnumerator FadeText(Text text, bool nextButton = true)
    {
        text.gameObject.SetActive(true);
        Color startColor = new Color32(255, 255, 255, 0);
        Color endColor = new Color32(255, 255, 255, 255);
        text.color = startColor;
        float elapsed = 0;
        while (text.color != endColor)
        {
            elapsed += Time.deltaTime;
            text.color = Color.Lerp(text.color, endColor, elapsed);
            yield return null;
        }
        if (nextButton)
        {
            StartCoroutine(FadeButton());
        }
    }

    IEnumerator FadeButton()
    {
        nextLevel.gameObject.SetActive(true);
        Color startColor = new Color32(255, 255, 255, 0);
        Color endColor = new Color32(255, 255, 255, 255);
        nextLevel.GetComponent<Image>().color = startColor;
        float elapsed = 0;
        while (nextLevel.GetComponent<Image>().color != endColor)
        {
            elapsed += Time.deltaTime;
            nextLevel.GetComponent<Image>().color = Color.Lerp(nextLevel.GetComponent<Image>().color, endColor, elapsed);
            yield return null;
        }
        // Last step of the chain; the quote fades in without starting another button fade.
        StartCoroutine(FadeText(quote, false));
    }
}
