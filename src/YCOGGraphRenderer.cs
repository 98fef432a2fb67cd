/*
 * Plots the y component of centre-of-gravity samples against time since the first sample. Smoothed
 * samples go into the base point list through Insert, and raw samples into a separate list exposed
 * read-only. Each stream has its own time origin, and Clear empties both.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections.ObjectModel;

public class YCOGGraphRenderer : GraphRenderer
{
    protected List<Vector2> _samplesRaw = new List<Vector2>();
    public ReadOnlyCollection<Vector2> SamplesRaw
    {
        get { return _samplesRaw.AsReadOnly(); }
    }

    protected float _firstRecordTime;
    protected float _firstRawRecordTime;

    public YCOGGraphRenderer() {
        // The y axis spans half the sensor area's y size on each side of zero.
        _axisMinima = new Vector2(0, -PlatformDimensions.sensorArea.y / 2);
        _axisMaxima = new Vector2(2,  PlatformDimensions.sensorArea.y / 2);
        _drawAreaDimensions = new Vector2(1024f, 1024f);
    }

    public void InsertCOGRecordSampleRaw(RecordSample<Vector2> recordSample)
    {
        // The first raw sample sets the origin. Samples at 12.4 and 12.5 become times 0 and 0.1.
        // After Clear, the next sample sets a new origin.
        if (SamplesRaw.Count == 0)
            _firstRawRecordTime = recordSample.Time;
        _samplesRaw.Add(new Vector2(recordSample.Time - _firstRawRecordTime, recordSample.Value.y));
    }

    public void InsertCOGRecordSampleSmooth(RecordSample<Vector2> recordSample)
    {
        // The origin resets whenever the base point list is empty, such as after Clear.
        if (_points.Count == 0)
            _firstRecordTime = recordSample.Time;
        Insert(new Vector2(recordSample.Time - _firstRecordTime, recordSample.Value.y));
    }

    public override void Clear()
    {
        base.Clear();
        _samplesRaw.Clear();
    }
}
