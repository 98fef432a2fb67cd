/*
 * Shows one trial's sway energy as a rounded number and a gauge filled to its share of
 * Variables.MaxSwayEnergy. A marker and a two-colour gradient sit at the trial's norm, looked up
 * in Variables by toes-up flag and trial index. The norm is set on Start and again whenever
 * UpdateWithVariables pulls the stored trial result; a fallen trial shows the maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwayGaugeContainer : MonoBehaviour
{
    [Header("Data")]
    [SerializeField, Tooltip("The trial index, should be between 0 and 4.")]
    private int _trialIndex;
    [SerializeField, Tooltip("Is the trial a toes-up trial?")]
    private bool _toesUp;
    [Space]
    [Header("UI")]
    [SerializeField, Tooltip("The progress bar.")]
    private ProgressBar _progressGauge;
    [SerializeField, Tooltip("The text element displaying the value of the sway energy.")]
    private Text _swayEnergyValue;
    [SerializeField, Tooltip("The indicator for the norm of this trial.")]
    private RectTransform _norm;
    [SerializeField, Tooltip("The text holding the trial number.")]
    private Text _trialNumber;

    public float SwayEnergy
    {
        // Reads back the rounded display text, so it returns a whole number rather than the last
        // assigned float.
        get { return float.Parse(_swayEnergyValue.text); }
        set
        {
            _swayEnergyValue.text = $"{Mathf.RoundToInt(value)}";
            _progressGauge.Progress = value / Variables.MaxSwayEnergy;
        }
    }

    private void Start()
    {
        SetNorm();
    }

    private void SetNorm()
    {
        float norm = Variables.GetNorm(_toesUp, _trialIndex);
        float normProgress = norm / Variables.MaxSwayEnergy;

        // Only the vertical anchors change, placing the norm marker at that fraction of the
        // container height.
        _norm.anchorMin = new Vector2(_norm.anchorMin.x, normProgress);
        _norm.anchorMax = new Vector2(_norm.anchorMax.x, normProgress);

        Gradient gradient = new Gradient();
        // Blue up to the norm fraction, switching to orange within 0.001 past it and staying
        // orange to the top.
        gradient.colorKeys = new[] {
                new GradientColorKey(UIConstants.Blue, normProgress),
                new GradientColorKey(UIConstants.Orange, normProgress + 0.001f),
                new GradientColorKey(UIConstants.Orange, 1f)
            };
        _progressGauge.Gradient = gradient;
    }

    public void UpdateWithVariables()
    {
        SetNorm();

        Trial trial = _toesUp ? Variables.Trial_ToesUp[_trialIndex] : Variables.Trial_ToesDown[_trialIndex];
        SwayEnergy = trial.Fall ? Variables.MaxSwayEnergy : trial.SwayEnergy;
    }

    private void OnValidate()
    {
        if (_trialNumber != null)
        {
            // Unity calls this in the editor when Inspector values change; the label is one-based,
            // so index 0 shows #1.
            _trialNumber.text = $"#{_trialIndex + 1}";
        }
    }
}
