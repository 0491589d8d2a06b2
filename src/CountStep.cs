/*
 * Keeps a step counter on screen. It resets to zero when a game starts or is replayed, goes up by
 * one at each PlayerControl.turnEnd, and writes the new number to the step text each time.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountStep : MonoBehaviour
{
    public int countStep = 0;
    public Text step;
    void Awake()
    {
        _RegisterEvent();
    }
    private void _RegisterEvent()
    {
        GameManager.startGameDelegate += delegate
        {
            countStep = 0;
            step.text = countStep.ToString();
        };

        GameManager.rePlayGameDelegate += delegate
        {
            countStep = 0;
            step.text = countStep.ToString();
        };

        PlayerControl.turnEnd += delegate
        {
            countStep++;
            step.text = countStep.ToString();
        };


    }
}
