/*
 * Owns the level buttons under this object. After DataManager's init event it collects them and
 * gives each one its number object, it rechecks their unlock state on every enable, and it looks
 * up a button by level and world name.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateLevelButton : MonoBehaviour
{
    public List<GameObject> numberList;
    LevelButton[] levelButtons;
    void Awake()
    {
        _RegisterEvent();
    }
    void OnEnable()
    {
        ReCheckUnock();
    }
    void _RegisterEvent()
    {
        DataManager.initDelegate += delegate
        {
            _Init();
        };
    }
    void _Init()
    {
        levelButtons = transform.GetComponentsInChildren<LevelButton>();
        if (levelButtons.Length > 0)
        {
            foreach (var l in levelButtons)
            {
                // levelName must parse as an integer, and without fromZero the index shifts by
                // one: level "3" uses numberList[4], or numberList[3] when fromZero is set.
                l.Init(numberList[int.Parse(l.levelName) + ((l.fromZero == true) ? 0 : 1)]);
            }
        }
    }
    public void ReCheckUnock()
    {
        // Until the init event has run, no buttons are known and nothing is rechecked.
        if (levelButtons == null) return;
        for (int i = 0; i < levelButtons.Length; i++)
        {
            levelButtons[i].CheckUnlock();
        }
    }
    public GameObject GetButtonLevel(LevelData info)
    {
        if (levelButtons == null)
            levelButtons = transform.GetComponentsInChildren<LevelButton>();
        if (levelButtons.Length > 0)
        {
            for (int i = 0; i < levelButtons.Length; i++)
            {
                if (info.levelName == levelButtons[i].levelName && info.worldName == levelButtons[i].worldName)
                {
                    return levelButtons[i].gameObject;
                }
            }
        }
        return null;
    }
}
