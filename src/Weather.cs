/*
 * Shows at most one random weather child at the start of each game when the weather option is on,
 * and hides all of them when the game is cleared. The option is read once in Start, before the
 * static game events are subscribed, and Init uses that flag.
 */
using UnityEngine;

public class Weather : MonoBehaviour
{
    private bool active;
    private GameManager.EventDelegate _onStartGame, _onClearGame;
    void Start() {
		ActiveWeather();
		RegisterEvent();
	}

	private void RegisterEvent()
	{
		GameManager.startGameDelegate += _onStartGame = (a) =>
		{
			Init();
		};
		GameManager.clearGameDelegate += _onClearGame = (a) =>
		{
			DeactiveWeather();
		};
	}

	void OnDestroy()
	{
		GameManager.startGameDelegate -= _onStartGame;
		GameManager.clearGameDelegate -= _onClearGame;
	}

	public void Init()
    {
        if (active)
        {
            // Range excludes its upper bound, so with 3 children value runs 0 to 3: 0 to 2 turns
            // on that child alone, and 3 means no weather, each at one chance in 4.
            var value = Random.Range(0, transform.childCount + 1);
            if (value < transform.childCount)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (i == value)
                    {
                        transform.GetChild(i).gameObject.SetActive(true);
                    }
                    else
                    {
                        transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                DeactiveWeather();
            }
        }
    }

    public void DeactiveWeather()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
			transform.GetChild(i).gameObject.SetActive(false);
		}
    }

    public void ActiveWeather()
    {
        // GetInt gives 0 for a missing key, so weather stays off until the option stores 1.
        if (PlayerPrefs.GetInt(OptionUI.KEY_WEATHER) == 1)
        {
            active = true;
        }
        else
        {
            active = false;
        }
    }
}
