/*
 * Measures game time since Launch, using Unity's Time.time, with an optional limit. Done stays
 * false without a limit. ElapsedClamped and Remaining both need a limit and throw without one;
 * they clamp to at most the limit and at least zero respectively.
 */
using System;
using UnityEngine;

public class TimeCounter
{
    private float _launchTime;
    private float? _limit;

    public bool Done { get { return _limit.HasValue && Elapsed >= _limit.Value; } }
    public float Elapsed { get { return Time.time - _launchTime; } }
    public float ElapsedClamped
    {
        get
        {
            if (!_limit.HasValue)
            {
                throw new InvalidOperationException("TimeCounter::ElapsedClamped Cannot get elapsed time if a limit has not been set.");
            }
            return Mathf.Min(Elapsed, _limit.Value);
        }
    }
    public float Remaining
    {
        get
        {
            if (!_limit.HasValue)
            {
                throw new InvalidOperationException("TimeCounter::Remaining Cannot get remaining time if a limit has not been set.");
            }
            return Mathf.Max(0f, _limit.Value - Elapsed);
        }
    }

    public void Launch(float? limit = null)
    {
        // Relaunching resets the start time and replaces or clears the limit.
        _limit = limit;
        _launchTime = Time.time;
    }
}
