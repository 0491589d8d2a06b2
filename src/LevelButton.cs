using UnityEngine;

/// <summary>
/// A level button of the level map (with a collider and a MeshRenderer): shows its number and its
/// lock by colour, and starts its level when tapped while unlocked.
/// </summary>
public class LevelButton : MonoBehaviour
{
    public string worldName;
    public string levelName;
    public bool fromZero;

    public void Init(GameObject number)
    {
        GameObject n = Instantiate(number, transform.position, number.transform.rotation);
        n.transform.SetParent(transform);
    }

    public void CheckUnlock()
    {
        GetComponent<MeshRenderer>().material.color = _IsUnlocked() ? Color.white : Color.gray;
    }

    public void OnClick()
    {
        if (!_IsUnlocked())
        {
            return;
        }
        LevelManager.Instance.SetLevel(new LevelData(worldName, levelName));
        UIManager.instance.StartGame();
    }

    public void StartAnimation(float offset, float speed)
    {
        StartCoroutine(AnimationScript.ScaleYaxis(transform, offset, speed));
    }

    /// <summary>
    /// Marks the level being played; the next CheckUnlock sets the lock colour back.
    /// </summary>
    public void HightLight()
    {
        GetComponent<MeshRenderer>().material.color = Color.yellow;
    }

    bool _IsUnlocked()
    {
        return DataManager.instance.CheckUnlockLevel(worldName + "." + levelName);
    }
}
