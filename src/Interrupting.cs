/// <summary>
/// Stops the trial, flattens the platform and shows the interruption popup until Resume runs the
/// same trial again.
/// </summary>
public class Interrupting : ADTState
{
    private bool _resumed;

    public Interrupting(ADTStateSharedData sharedData) : base(sharedData) { }

    public override void Enter()
    {
        _sharedData.COGRecorder.StopRecording();
        _sharedData.PlatformLeaning.Flatten();
        _sharedData.CurrentTrialTile.Status = TrialTile.StatusType.Interrupted;
        _sharedData.InterruptionPopup.OnResumeClicked += OnResumeClicked;
        _sharedData.InterruptionPopup.gameObject.SetActive(true);
    }

    public override State Process()
    {
        if (_resumed)
            return new ChooseNext(_sharedData, true, false);

        return this;
    }

    public override void Exit()
    {
        _sharedData.InterruptionPopup.OnResumeClicked -= OnResumeClicked;
        _sharedData.InterruptionPopup.gameObject.SetActive(false);
    }

    private void OnResumeClicked()
    {
        _resumed = true;
    }
}
