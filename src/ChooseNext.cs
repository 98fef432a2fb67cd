using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Picks the next trial, waits for Start if asked and for the platform to be flat, then runs it. With
/// no trial left the test is over and the results can be shown.
/// </summary>
public class ChooseNext : ADTState
{
    private readonly bool _retry;
    private readonly bool _waitForStart;
    private bool _started;

    public ChooseNext(ADTStateSharedData sharedData, bool retry, bool waitForStart) : base(sharedData)
    {
        _retry = retry;
        _waitForStart = waitForStart;
    }

    public override void Enter()
    {
        if (_retry)
            _sharedData.NextTrialTile = _sharedData.CurrentTrialTile;
        else if (_sharedData.NextTrialTile == null)
            _sharedData.NextTrialTile = PickNext(_sharedData);

        if (_sharedData.NextTrialTile == null)
        {
            _sharedData.ResultButton.interactable = true;
            _sharedData.StartButton.interactable = false;
            _sharedData.FallButton.interactable = false;
            _sharedData.InterruptButton.interactable = false;
            return;
        }

        _sharedData.NextTrialTile.Status = TrialTile.StatusType.Next;

        _started = !_waitForStart;
        if (_waitForStart)
        {
            _sharedData.StartButton.interactable = true;
            _sharedData.StartButton.onClick.AddListener(OnStartClicked);
        }
    }

    public override State Process()
    {
        if (_sharedData.NextTrialTile == null)
            return null;

        if (_started && _sharedData.PlatformLeaning.Status == PlatformLeaning.StatusType.Done)
            return new Recording(_sharedData);

        return this;
    }

    public override void Exit()
    {
        _sharedData.StartButton.onClick.RemoveListener(OnStartClicked);
    }

    /// <summary>
    /// The first trial not done: in order, the first leaning's #1 to #5 then the other's; at random, a
    /// leaning drawn among those with trials left, then its lowest trial not done. Null when all are
    /// done.
    /// </summary>
    public static TrialTile PickNext(ADTStateSharedData sharedData)
    {
        List<TrialTile> first = Variables.BeginWithToesDown ? sharedData.TrialTilesToesDown : sharedData.TrialTilesToesUp;
        List<TrialTile> second = Variables.BeginWithToesDown ? sharedData.TrialTilesToesUp : sharedData.TrialTilesToesDown;

        List<List<TrialTile>> leanings = new[] { first, second }
            .Where(tiles => tiles.Any(tile => tile.Status != TrialTile.StatusType.Done))
            .ToList();
        if (leanings.Count == 0)
            return null;

        List<TrialTile> leaning = Variables.Random ? leanings[Random.Range(0, leanings.Count)] : leanings[0];
        return leaning.First(tile => tile.Status != TrialTile.StatusType.Done);
    }

    private void OnStartClicked()
    {
        _started = true;
        _sharedData.StartButton.interactable = false;
    }
}
