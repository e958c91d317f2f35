using System;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

    float timeRemaining;
    DateTime startTime, endTime;
    bool timerStarted, timerElapsed;
    public Text timerText;
    public float intervalTimeInSec = 60f;
    public float maxTimeIntervalInSec = 120f;

    // Use this for initialization
    void Start () {
        timerText = GetComponent<Text>();
        timerStarted = false;
        timerElapsed = false;
        timeRemaining = 0;
	}
	
	// Update is called once per frame
	void Update () {
      
        //Update the timer text if start has been pressed but total time has gone
        if (!timerElapsed && timerStarted)
        {
            timeRemaining = (int)endTime.Subtract(DateTime.Now).TotalSeconds;
            timerText.text = timeRemaining.ToString();
            if (timeRemaining <= 0)
            {
                timerElapsed = true;
                timerStarted = false;
                onTimerElapsed?.Invoke();
            }
        }
	}

    public delegate void TimerEvents();
    public static event TimerEvents onTimerStart;
    public static event TimerEvents onTimerStopped;
    public static event TimerEvents onTimerElapsed;

    //Use for starting the timer
    public void startTimer()
    {
        startTime = DateTime.Now;
        endTime = DateTime.Now.AddSeconds(intervalTimeInSec);
        timeRemaining = intervalTimeInSec;
        timerStarted = true;
        timerElapsed = false;
        onTimerStart?.Invoke();
    }

    public bool IsTimerStarted()
    {
        return timerStarted;
    }

    public float GetTimeRemaining()
    {
        return timeRemaining;
    }

    public bool IsTimerElapsed()
    {
        return timerElapsed;
    }

    // This method is for stopping timer And configuring it to preferences
    public void StopTimer()
    {
        timerStarted = false;
        timerElapsed = false;
        timeRemaining = 0f;
        startTime = new DateTime();
        endTime = new DateTime();
        intervalTimeInSec = 60f;
        onTimerStopped?.Invoke();
    }

    public int GetElapsedTimeInSeconds()
    {
        return (int)DateTime.Now.Subtract(startTime).TotalSeconds;
    }
}
