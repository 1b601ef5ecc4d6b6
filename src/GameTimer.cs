using System;
using UnityEngine;
using TMPro;

/// <summary>
/// The bonus levels' clock, on the QuestManager's object. UsefulFunctions switches it on at StartOk and off
/// when the target coins are reached; while on, it counts down and shows the seconds left on the TimeBar.
/// </summary>
public class GameTimer : MonoBehaviour
{
    public float levelTime = 60f;
    float timeLeft;
    TextMeshProUGUI timeText;

    void Start()
    {
        timeLeft = levelTime;
        timeText = UiManager.Instance.TimeBar.GetComponentInChildren<TextMeshProUGUI>();
    }

    void Update()
    {
        timeLeft = Math.Max(timeLeft - Time.deltaTime, 0);
        timeText.text = Math.Ceiling(timeLeft).ToString();
        if (timeLeft == 0)
        {
            enabled = false;
            GetComponent<UsefulFunctions>().GameFail();
        }
    }
}
