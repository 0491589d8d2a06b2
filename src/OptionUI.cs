/*
 * Keeps player options in PlayerPrefs and mirrors them onto the option panel's toggles and swipe
 * slider. InitSettings writes the defaults, and ApplySettings pushes the stored values into the
 * sound, weather, quality and swipe systems. OnEnable reloads the controls from storage. Each
 * public Set method saves its control's value, applies it at once and logs it through Analytic.
 */
using UnityEngine;
using UnityEngine.UI;

// OptionUI Object : Control Option of Player ---------------------------

public class OptionUI : MonoBehaviour {

	public static readonly string KEY_MUSIC = "sound";
	public static readonly string KEY_EFFECT = "audio";
	public static readonly string KEY_WEATHER = "weather";
	public static readonly string KEY_SHADOW = "shadow";
	public static readonly string KEY_SWIPE = "swipe";

	public Toggle toggleSound;
	public Toggle toggleAudio;
	public Toggle toggleWeather;
	public Toggle toggleShadow;
	public Slider swipe;

	void _LoadOption () {
		_LoadToggle(toggleAudio,KEY_EFFECT);
		_LoadToggle(toggleSound,KEY_MUSIC);
		_LoadToggle(toggleWeather,KEY_WEATHER);
		_LoadToggle(toggleShadow,KEY_SHADOW);
		_LoadSwipe();
	}

	public static void InitSettings () {
		string[] keys = {KEY_MUSIC, KEY_EFFECT, KEY_WEATHER, KEY_SHADOW};
		foreach (var item in keys) {
			PlayerPrefs.SetInt(item,1);
		}
		// Swipe defaults to 100 and is stored as a float, unlike the four 0/1 flags above.
		PlayerPrefs.SetFloat(KEY_SWIPE,100);
		PlayerPrefs.SetInt(GameKey.CAMERA_IS_LOCKED,1);
	}
	public static void ApplySettings () {
		// The stored flag, 0 or 1, is what is passed as the volume.
		SoundManager.instance.SetMusicVolume(PlayerPrefs.GetInt(KEY_MUSIC));
		SoundManager.instance.SetEffectVolume(PlayerPrefs.GetInt(KEY_EFFECT));
		Object.FindObjectOfType<Weather>().ActiveWeather();
		Object.FindObjectOfType<GameManager>().SetQuality();
		Object.FindObjectOfType<PlayerControl>().SetSwipe();
	}

	void OnEnable () {
		_LoadOption();
	}

	public void SetMusicVolume () {
		_SaveOption(toggleSound,KEY_MUSIC);
		SoundManager.instance.SetMusicVolume(PlayerPrefs.GetInt(KEY_MUSIC));
	}
	public void SetEffectVolume () {
		_SaveOption(toggleAudio,KEY_EFFECT);
		SoundManager.instance.SetEffectVolume(PlayerPrefs.GetInt(KEY_EFFECT));
	}
	public void SetWeather () {
		_SaveOption(toggleWeather,KEY_WEATHER);
		Object.FindObjectOfType<Weather>().ActiveWeather();
	}
	public void SetShadow () {
		_SaveOption(toggleShadow,KEY_SHADOW);
		Object.FindObjectOfType<GameManager>().SetQuality();
	}
	public void SetSwipe () {
		PlayerPrefs.SetFloat(KEY_SWIPE,swipe.value);
		Object.FindObjectOfType<PlayerControl>().SetSwipe();
		Analytic.instance.OptionLog("swipe", PlayerPrefs.GetFloat(KEY_SWIPE).ToString());
	}

	void _LoadSwipe () {
		swipe.value = PlayerPrefs.GetFloat(KEY_SWIPE);
	}

	/// <summary>
	/// Writes the flag before the callers read it back with GetInt, so they apply the new value.
	/// </summary>
	void _SaveOption (Toggle toggle,string key) {
		if(toggle.isOn) {
			PlayerPrefs.SetInt(key,1);
		}else {
			PlayerPrefs.SetInt(key,0);
		}
		SoundManager.instance.PlayButtonClick();
		Analytic.instance.OptionLog(toggle.name,PlayerPrefs.GetInt(key).ToString());
	}

	void _LoadToggle (Toggle toggle,string key) {
		// Only an exact 1 turns a toggle on; a key that was never written reads as 0 and shows as
		// off.
		if(PlayerPrefs.GetInt(key) == 1) {
			toggle.isOn = true;
		}else {
			toggle.isOn = false;
		}
	}
}
