/// <summary>
/// Marks the trial just run as a fall, locks its no-fall button, then goes on to the next trial.
/// </summary>
public class MarkingFall : ADTState
{
    public MarkingFall(ADTStateSharedData sharedData) : base(sharedData) { }

    public override void Enter()
    {
        _sharedData.CurrentTrialTile.OnFallToggled(true);
        _sharedData.CurrentTrialTile.LockNoFallButtons();
    }

    public override State Process()
    {
        return new ChooseNext(_sharedData, false, false);
    }
}
