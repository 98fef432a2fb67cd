using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Represents the GUI behaviour of the main menu.
/// </summary>
public class MenuGUIBehaviour : MonoBehaviour
{
    #region FIELDS


    [SerializeField]
    [Tooltip("The patient age text fields.\nInput is intended to be in years.")]
    private InputField _patientAge;

    [SerializeField]
    [Tooltip("The radio button for triggering the 'begin with toes down' mode")]
    private Toggle _beginWithToesDownToggle;
    [SerializeField]
    [Tooltip("The radio button for triggering the 'begin with toes up' mode")]
    private Toggle _beginWithToesUpToggle;

    [SerializeField]
    [Tooltip("The ghost dropdown to hold the value of the first leaning for the GP.")]
    private Dropdown _firstLeaningDropdown;

    [SerializeField]
    [Tooltip("The start button. Will be enabled/disabled according to the validity of the user input.")]
    private Button _startButton;

    private bool _patientAgeIsCorrect = false;

    public bool PatientAgeIsCorrect
    {
        get
        {
            return _patientAgeIsCorrect;
        } 
        private set
        {
            _patientAgeIsCorrect = value;
            UpdateStartInteractability();
        }
    }
    #endregion (FIELDS)
    #region METHODS


    /// <summary>
    /// Start is called on the frame when a script is enabled just before any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
        UpdateStartInteractability();
        // Syncs the toggles to the dropdown's saved value at startup, since the handler does not
        // run on its own for the initial value.
        OnFirstLeaningGhostDropdownValueChanged(_firstLeaningDropdown.value);
    }


    /// <summary>
    /// Called when the value of the patient age field has changed.
    /// </summary>
    public void OnPatientAgeChanged(string text)
    {
        // Any integer passes, including zero and negatives; no range check on age is made here.
        if(text.Length == 0 || !Int32.TryParse(text, out Int32 result))
        {
            _patientAge.GetComponent<Image>().color = UIConstants.InputFieldErroneousColor;
            // Goes through the property so the start button is refreshed as well.
            PatientAgeIsCorrect = false;
            return;
        }

        _patientAge.GetComponent<Image>().color = UIConstants.InputFieldNormalColor;
        PatientAgeIsCorrect = true;
        // Variables keeps the last valid age even after the field later turns invalid.
        Variables.PatientAge = result;
    }


    public void OnAutovalidationChanged(bool on)
    {
        Variables.Autovalidate = on;
    }


    public void OnRandomOrderChanged(bool on)
    {
        Variables.Random = on;
    }


    /// <summary>
    /// UpdateStartInteractability enables or disables the start button based on the conditions that need to be fulfilled for us to let the doctor start the session. 
    /// </summary>
    private void UpdateStartInteractability()
    {
        _startButton.interactable = PatientAgeIsCorrect;
    }

    public void OnBeginWithToesDownToggleChanged(bool value)
    {
        // Only reacts to the toggle turning on, so the partner toggle switching off in the group
        // triggers nothing.
        if (!value)
            return;
        // Dropdown index 0 means toes down and 1 toes up; this mapping must match the switch in
        // OnFirstLeaningGhostDropdownValueChanged.
        _firstLeaningDropdown.value = 0;
        Variables.BeginWithToesDown = true;
    }


    public void OnBeginWithToesUpToggleChanged(bool value)
    {
        if (!value)
            return;
        _firstLeaningDropdown.value = 1;
        Variables.BeginWithToesDown = false;
    }


    /// <summary>
    /// Setting isOn here fires the toggle handlers, which set the dropdown back to the same value.
    /// </summary>
    public void OnFirstLeaningGhostDropdownValueChanged(int value)
    {
        Debug.Log(string.Format("Dropdown value passed to {0}", value));
        switch (value)
        {
            case 0:
                _beginWithToesDownToggle.isOn = true;
                break;
            case 1:
                _beginWithToesUpToggle.isOn = true;
                break;
            default:
                // Only the two indices 0 and 1 are accepted; any other option added to the
                // dropdown throws.
                throw new KeyNotFoundException();
        }
    }


    #endregion (METHODS)
}
