using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs one trial: leans the platform and records the centre of gravity for the graph's time axis,
/// then scores the sway energy. Fall and Interrupt stop it.
/// </summary>
public class Recording : ADTState
{
    /// <summary>
    /// Seconds; the YCOG graph's time axis spans the same 2 s.
    /// </summary>
    private const float _duration = 2f;

    private readonly TimeCounter _timeCounter = new TimeCounter();
    private TrialTile _tile;
    private bool _fall;
    private bool _interrupted;

    public Recording(ADTStateSharedData sharedData) : base(sharedData) { }

    public override void Enter()
    {
        _tile = _sharedData.NextTrialTile;
        _sharedData.CurrentTrialTile = _tile;
        _sharedData.NextTrialTile = null;

        _tile.Status = TrialTile.StatusType.InProgress;
        _tile.Progress = 0f;
        _tile.SetLiveTexture();

        _sharedData.YCOGGraphRenderer.Clear();
        _sharedData.COGRecorder.OnRawSampleRecorded += _sharedData.YCOGGraphRenderer.InsertCOGRecordSampleRaw;
        _sharedData.COGRecorder.OnSmoothSampleRecorded += _sharedData.YCOGGraphRenderer.InsertCOGRecordSampleSmooth;
        _sharedData.COGRecorder.StartRecording();

        if (_tile.ToesUp)
            _sharedData.PlatformLeaning.LeanBackward();
        else
            _sharedData.PlatformLeaning.LeanForward();

        _sharedData.FallButton.interactable = true;
        _sharedData.InterruptButton.interactable = true;
        _sharedData.FallButton.onClick.AddListener(OnFallClicked);
        _sharedData.InterruptButton.onClick.AddListener(OnInterruptClicked);

        _timeCounter.Launch(_duration);
    }

    public override State Process()
    {
        if (_interrupted)
            return new Interrupting(_sharedData);

        if (_fall)
        {
            StopTrial();
            _tile.Status = TrialTile.StatusType.Done;
            return new MarkingFall(_sharedData);
        }

        _tile.SetProgressSmoothTo(_timeCounter.ElapsedClamped / _duration);
        if (!_timeCounter.Done)
            return this;

        StopTrial();
        Score();
        _tile.Status = TrialTile.StatusType.Done;
        _tile.MakeFallButtonClickable();

        // Picked now so that the validation popup shows it.
        _sharedData.NextTrialTile = ChooseNext.PickNext(_sharedData);

        if (Variables.Autovalidate)
            return new ChooseNext(_sharedData, false, false);
        return new Validating(_sharedData);
    }

    public override void Exit()
    {
        _sharedData.COGRecorder.OnRawSampleRecorded -= _sharedData.YCOGGraphRenderer.InsertCOGRecordSampleRaw;
        _sharedData.COGRecorder.OnSmoothSampleRecorded -= _sharedData.YCOGGraphRenderer.InsertCOGRecordSampleSmooth;
        _sharedData.FallButton.onClick.RemoveListener(OnFallClicked);
        _sharedData.InterruptButton.onClick.RemoveListener(OnInterruptClicked);
        _sharedData.FallButton.interactable = false;
        _sharedData.InterruptButton.interactable = false;
    }

    private void StopTrial()
    {
        _sharedData.COGRecorder.StopRecording();
        _sharedData.PlatformLeaning.Flatten();
    }

    /// <summary>
    /// Stores the trial's sway energy, samples and graph, and shows them on its tile, graph tile and
    /// gauge.
    /// </summary>
    private void Score()
    {
        _tile.SwayEnergy = SwayEnergyComputer.Compute(_sharedData.YCOGGraphRenderer.SamplesRaw);

        Trial[] trials = _tile.ToesUp ? Variables.Trial_ToesUp : Variables.Trial_ToesDown;
        trials[_tile.Index].YCOGGraph = new List<Vector2>(_sharedData.YCOGGraphRenderer.SamplesRaw);

        _tile.FreezeTexture();
        trials[_tile.Index].YGraphTexture = TextureUtilities.ExtractTexture2DFromRenderTexture(_sharedData.GraphRenderTexture);
        (_tile.ToesUp ? _sharedData.GraphTilesToesUp : _sharedData.GraphTilesToesDown)[_tile.Index].SetTexture(trials[_tile.Index].YGraphTexture);
        (_tile.ToesUp ? _sharedData.SwayGaugeContainerToesUp : _sharedData.SwayGaugeContainerToesDown)[_tile.Index].UpdateWithVariables();
    }

    private void OnFallClicked()
    {
        _fall = true;
    }

    private void OnInterruptClicked()
    {
        _interrupted = true;
    }
}
