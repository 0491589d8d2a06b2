/*
 * Plays each child LevelButton's animation in turn, timeDelay seconds apart, then pauses and
 * starts the cycle again. Every OnEnable begins a new chain of these coroutines, and Unity stops
 * them when the object is disabled.
 */
using UnityEngine;
using System.Collections;

public class AnimationButtonLevel : MonoBehaviour
{
    LevelButton[] _levelButtons;
    public float speed; public float offset;
    public float timeDelay;
    void OnEnable()
    {        
        StartCoroutine(DelayInit(_levelButtons, offset, speed));
    }
    void Awake()
    {
        //get data
        _levelButtons = transform.GetComponentsInChildren<LevelButton>();
    }
    IEnumerator DelayInit(LevelButton[] lbs, float offset, float speed)
    {
        for (int i = 0; i < lbs.Length; i++)
        {
            yield return new WaitForSeconds(timeDelay);
            lbs[i].StartAnimation(offset, speed);
        }
        // The pause lasts 100 frame-lengths at the current frame rate, e.g. about 1.7 s at 60 fps.
        yield return new WaitForSeconds(Time.deltaTime * 100);
        StartCoroutine(DelayInit(lbs, offset, speed));
    }
}
