using UnityEngine;

/// <summary>
/// While recording, hands the platform's centre of gravity, raw and smoothed, to its callbacks each
/// frame.
/// </summary>
public class COGRecorder : MonoBehaviour
{
    public delegate void OnSampleRecordedCallback(RecordSample<Vector2> recordSample);

    public OnSampleRecordedCallback OnRawSampleRecorded;
    public OnSampleRecordedCallback OnSmoothSampleRecorded;

    private bool _recording = false;

    public void StartRecording()
    {
        _recording = true;
    }

    public void StopRecording()
    {
        _recording = false;
    }

    private void Update()
    {
        if (!_recording)
            return;

        OnRawSampleRecorded?.Invoke(new RecordSample<Vector2>(Time.time, PlatformInputHandler.GetCOF(false)));
        OnSmoothSampleRecorded?.Invoke(new RecordSample<Vector2>(Time.time, PlatformInputHandler.GetCOF(true)));
    }
}
