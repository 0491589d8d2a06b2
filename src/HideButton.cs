/*
 * Hides its GameObject on Android each time it is enabled, and keeps it active on every other
 * platform.
 */
using UnityEngine;

public class HideButton : MonoBehaviour
{
    // Use this for initialization
    void OnEnable()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                gameObject.SetActive(false);
                break;
            case RuntimePlatform.IPhonePlayer:
                gameObject.SetActive(true);
                break;
            default:
                gameObject.SetActive(true);
                break;
        }
    }
}
