using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The new-character notice: the Image on this object. It is kept in PlayerPrefs under
/// GameKey.NEW_CHARACTER_KEY, so it shows again after a restart.
/// </summary>
public class NewCharacter : MonoBehaviour
{
    public static NewCharacter Instance;
    Image _notice;

    void Awake()
    {
        Instance = this;
        _notice = GetComponent<Image>();
        _notice.enabled = PlayerPrefs.GetInt(GameKey.NEW_CHARACTER_KEY) == 1;
    }

    public void ActiveNewCharacterNotice()
    {
        PlayerPrefs.SetInt(GameKey.NEW_CHARACTER_KEY, 1);
        _notice.enabled = true;
    }
}
