/*
 * A state that shows the validation popup and waits for the user. Subscribing in Enter and
 * unsubscribing in Exit routes popup clicks here only while it is current. A fall click leads to
 * MarkingFall and a validate click to ChooseNext; until a click, Process returns itself so the
 * machine stays.
 */
using UnityEngine;

public class Validating : ADTState
{
    private bool _done;
    private bool _fall;

    public Validating(ADTStateSharedData sharedData) : base(sharedData) { }

    public override void Enter()
    {
        _sharedData.ValidationPopup.OnFallClicked += OnFallClicked;
        _sharedData.ValidationPopup.OnValidateClicked += OnValidateClicked;
        _sharedData.ValidationPopup.gameObject.SetActive(true);
        SetValidationPopupNextTrialIcons();
    }

    public override State Process()
    {
        // Click handlers only set flags; the transition happens on the next Process call, which
        // the runner makes once per frame.
        if (_done)
        {
            if (_fall)
            {
                return new MarkingFall(_sharedData);
            }

            return new ChooseNext(_sharedData, false, false);
        }

        return this;
    }

    public override void Exit()
    {
        _sharedData.ValidationPopup.OnFallClicked -= OnFallClicked;
        _sharedData.ValidationPopup.OnValidateClicked -= OnValidateClicked;
        _sharedData.ValidationPopup.gameObject.SetActive(false);
    }

    private void SetValidationPopupNextTrialIcons()
    {
        // Marks the upcoming tile as Next, if one is set, before both tile lists are passed to the
        // popup.
        if (_sharedData.NextTrialTile != null)
        {
            _sharedData.NextTrialTile.Status = TrialTile.StatusType.Next;
        }
        _sharedData.ValidationPopup.SetValidateTrialIcons(_sharedData.TrialTilesToesUp, _sharedData.TrialTilesToesDown);
    }

    private void OnFallClicked()
    {
        _fall = true;
        _done = true;
    }

    private void OnValidateClicked()
    {
        _fall = false;
        _done = true;
    }
}
