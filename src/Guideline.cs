/*
 * Shows a guide sprite tied to one player action, which Mode picks. While the guide is up it
 * switches the Weather object off, and it hands AccomplishedTask as a Notifier to whichever
 * PlayerState, CameraFollow or ITrigger reports that action. When called back, it clears that
 * notifier, turns the weather on, fades the sprite out and later deactivates itself. Without a
 * SpriteRenderer, or with Mode None, it turns the weather back on and destroys its object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Guideline : MonoBehaviour
{
    Weather _weather;
    SpriteRenderer _sprite;
    public ITrigger trigger;

    bool _isFadingNow;
    float _minimum;
    float _maximum = 1;
    float startTime;
    float _fadeProgress;
    public float fadeDuration = 1.5F;

    public enum OffWhen
    {
        Swipe, Rotate, Pan, Pinch, Trigger, None
    }

    public OffWhen Mode = OffWhen.None;

    T _Get<T>() where T : MonoBehaviour
    {
        return FindObjectOfType<T>();
    }

    void Start()
    {
        _weather = GameObject.Find("Weather").GetComponent<Weather>();
        TurnWeatherOff(true);

        _sprite = GetComponent<SpriteRenderer>();
        if (_sprite == null)
        {
            Debug.Log("[Guideline] specifically work with animated guides");
            Mode = OffWhen.None;
        }
        if (Mode == OffWhen.None)
            TurnWeatherOff(false);

        _Register(new Notifier(AccomplishedTask));
    }

    void _Register(Notifier n)
    {
        // Any exception here is swallowed, such as one raised when _Get finds no PlayerState or
        // CameraFollow and returns null. In that case the guide stays up with no notifier
        // registered.
        try
        {
            switch (Mode)
            {
                case OffWhen.Swipe:
                    _Get<PlayerState>().SwipeNotifier = n; break;
                case OffWhen.Rotate:
                    _Get<CameraFollow>().RotateNotifier = n; break;
                case OffWhen.Pan:
                    _Get<CameraFollow>().PanNotifier = n; break;
                case OffWhen.Pinch:
                    _Get<CameraFollow>().PinchNotifier = n; break;
                case OffWhen.Trigger:
                    if (trigger != null)
                        trigger.IsTriggeredNotifier = n;
                    break;
                default:
                    Destroy(this.gameObject);
                    break;
            }
        } catch
        {

        }
    }

    void TurnWeatherOff(bool sleep)
    {
        if (sleep) _weather.DeactiveWeather(); else _weather.ActiveWeather();
    }

    public void AccomplishedTask()
    {
        _Register(null);

        TurnWeatherOff(false);
        Fade();
        StartCoroutine(SelfDispose());
    }

    IEnumerator SelfDispose()
    {
        // With the default fadeDuration of 1.5, the object is disabled 4.5 s after the task, well
        // after the alpha has reached zero.
        yield return new WaitForSeconds(fadeDuration * 3F);

        StopCoroutine(SelfDispose());
        this.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        _Register(null);
    }

    void Fade()
    {
        startTime = Time.time;
        _isFadingNow = true;
    }

    void Update()
    {
        if (!_isFadingNow) return;
        // Mathf.SmoothStep clamps the progress, so the alpha eases from 1 to 0 over fadeDuration
        // and then stays at 0; halfway through it is 0.5.
        _fadeProgress = (Time.time - startTime) / fadeDuration;
        _sprite.color = new Color(1, 1, 1, Mathf.SmoothStep(_maximum, _minimum, _fadeProgress));
    }
}
