using System;
using UnityEngine;

/// <summary>
/// Measures game time (Time.time), so only the frames that the engine runs count. Start begins again
/// from zero; Stop holds the elapsed time where it is.
/// </summary>
public class TimeKeeper
{
    float startTime, stopTime;
    bool running;

    public void Start()
    {
        startTime = Time.time;
        running = true;
    }

    public void Stop()
    {
        stopTime = Time.time;
        running = false;
    }

    public TimeSpan CurrentElapsedTime
    {
        get { return TimeSpan.FromSeconds((running ? Time.time : stopTime) - startTime); }
    }
}
