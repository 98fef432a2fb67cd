/*
 * A UI tile for one toes-up or toes-down trial that shows its status, progress bar, sway energy
 * bar and graph snapshot, and writes fall flags and sway energy into the shared Variables trial
 * arrays. SwayEnergy and OnFallToggled tween the sway bar over half a second, and the fall toggle
 * also refreshes the gauge container and graph tile. The graph image stays transparent until
 * FreezeTexture or SetLiveTexture assigns a texture. ExecuteAlways also runs its callbacks in the
 * editor.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.Tween;

[ExecuteAlways]
public class TrialTile : MonoBehaviour {
    #region Public Enums
    /// <summary>
    /// The declaration order must match the object array in SetStatus, which activates the object
    /// whose position equals the enum's integer value.
    /// </summary>
    public enum StatusType
    {
        Waiting,
        InProgress,
        Done,
        Interrupted, // But not done
        Next,
    }
    #endregion

    #region Serialized Fields
    [Header("Data fields")]
    [SerializeField] [Tooltip("The trial index in the range [0, 4].")]
    private int _trialIndex;
    [SerializeField] [Tooltip("'true' if this is a \"toes-up\" trial, 'false' is this is a \"toes-down\" trial.")]
    private bool _toesUp;
    [SerializeField]
    private SwayGaugeContainer _swayGaugeContainer;
    [SerializeField]
    private GraphTile _graphTile;
    
    [Header("UI fields")]
    [SerializeField] [Tooltip("The trial number text => _trialIndex + 1")]
    private Text _trialNumberText;

    [Space]
    [SerializeField] [Tooltip("The gameobject to display when the trial is in \"Waiting\" status.")]
    private GameObject _statusWaiting;
    [SerializeField] [Tooltip("The gameobject to display when the trial is in \"InProgress\" status.")]
    private GameObject _statusInProgress;
    [SerializeField] [Tooltip("The gameobject to display when the trial is in \"Done\" status.")]
    private GameObject _statusDone;
    [SerializeField] [Tooltip("The gameobject to display when the trial is in \"Interrupted\" status.")]
    private GameObject _statusInterrupted;
    [SerializeField] [Tooltip("The gameobject to display when the trial is in \"Next\" status.")]
    private GameObject _statusNext;

    [Space]
    [SerializeField] [Tooltip("The fall button for setting the fall flag to 'true'.")]
    private Button _fallButton;
    [SerializeField] [Tooltip("The noFall button for setting the fall flag to 'false'.")]
    private Button _noFallButton;

    [Space]
    [SerializeField] [Tooltip("The image to display a simplified image of the YCOGGraph.")]
    private RawImage _simplifiedGraphRawImage;
    [SerializeField] [Tooltip("The renderTexture of the simplified graph")]
    private RenderTexture _simplifiedGraphTexture;
    [SerializeField] [Tooltip("The sway energy progress bar")]
    private ProgressBar _swayEnergyProgressBar;

    [Space]
    [SerializeField] [Tooltip("The trial progress bar")]
    private ProgressBar _trialProgressBar;
    #endregion

    #region Properties
    public StatusType Status {
        get => _status;
        set => SetStatus(value);
    }
    /// <summary>
    /// The setter stops any running smooth tween first, so the tween's per-frame callback cannot
    /// overwrite the value set here.
    /// </summary>
    public float Progress {
        get => _trialProgressBar.Progress;
        set {
            _progressTween?.Stop(TweenStopBehavior.DoNotModify);
            _trialProgressBar.Progress = value;
        }
    }
    /// <summary>
    /// The value is normalised against the maximum for the bar. For example, 100 tweens the bar to
    /// 100 / 200 = 0.5, while the raw value goes into the trial record.
    /// </summary>
    public float SwayEnergy {
        get => _swayEnergyCache;
        set {
            _swayEnergyCache = value;
            if (_toesUp)
                Variables.Trial_ToesUp[_trialIndex].SwayEnergy = _swayEnergyCache;
            else
                Variables.Trial_ToesDown[_trialIndex].SwayEnergy = _swayEnergyCache;

            TweenSwayEnergyTo(_swayEnergyCache / _maxSwayEnergy);
        }
    }
    public int Index { // In [0, 4]
        get => _trialIndex;
    }
    public bool ToesUp {
        get => _toesUp;
    }
    #endregion
    
    #region Private Fields
    /// <summary>
    /// Starts at the maximum, so clearing a fall before SwayEnergy is ever set tweens the bar back
    /// to 1.
    /// </summary>
    private float _swayEnergyCache = Variables.MaxSwayEnergy;

    private const float _maxSwayEnergy = Variables.MaxSwayEnergy;

    private StatusType _status;
    
    private FloatTween _swayEnergyTween;
    private FloatTween _progressTween;
    #endregion
    
    #region Unity Events
    /// <summary>
    /// Builds a gradient that turns from blue to orange just past the normalised norm. For example,
    /// toes-down trial 0 at age 59 or under gives 76.138 / 200 ≈ 0.381. PatientAge must already be
    /// set.
    /// </summary>
    private void Start() {
        float norm = Variables.GetNorm(_toesUp, _trialIndex);

        var gradient = new Gradient();
        gradient.colorKeys = new GradientColorKey[] {
            new GradientColorKey(UIConstants.Blue, norm / _maxSwayEnergy),
            new GradientColorKey(UIConstants.Orange, norm / _maxSwayEnergy + 0.001f),
            new GradientColorKey(UIConstants.Orange, 1f)
        };
        
        _swayEnergyProgressBar.Gradient = gradient;
    }
    private void Awake() {
        // Keeps the graph image invisible until a texture is assigned.
        _simplifiedGraphRawImage.color = new Color(0f, 0f, 0f, 0f);
    }
    private void OnValidate() {
        if (_trialNumberText != null)
            _trialNumberText.text = $"#{_trialIndex + 1}";
    }
    /// <summary>
    /// Stops both tweens without touching the bars, so their callbacks stop once the tile is gone.
    /// </summary>
    private void OnDestroy() {
        _swayEnergyTween?.Stop(TweenStopBehavior.DoNotModify);
        _progressTween?.Stop(TweenStopBehavior.DoNotModify);
    }
    #endregion
    
    #region Public Methods
    /// <summary>
    /// When a fall is marked, only the no-fall button shows and the sway bar fills to 1. When it is
    /// cleared, the bar returns to the cached energy. The flag is written before the gauge
    /// container refreshes.
    /// </summary>
    public void OnFallToggled(bool on) {
        _fallButton      .gameObject.SetActive(!on);
        _noFallButton    .gameObject.SetActive( on);

        if (_toesUp)
            Variables.Trial_ToesUp[_trialIndex].Fall = on;
        else
            Variables.Trial_ToesDown[_trialIndex].Fall = on;

        if (on)
            TweenSwayEnergyTo(1);
        else
            TweenSwayEnergyTo(_swayEnergyCache / _maxSwayEnergy);

        _swayGaugeContainer.UpdateWithVariables();
        
        _graphTile.MarkFall(on);
    }
    
    /// <summary>
    /// The value is clamped to [0, 1] and tweened from the currently shown value. The tween is kept
    /// so that the Progress setter and OnDestroy can stop it.
    /// </summary>
    public void SetProgressSmoothTo(float value) {
        _progressTween = gameObject.Tween("ProgressTween", Progress, Mathf.Clamp01(value), /* duration */ 0.5f,
            TweenScaleFunctions.CubicEaseOut, (tween) => {
                _trialProgressBar.Progress = tween.CurrentValue;
            });
    }
    
    /// <summary>
    /// Returns a texture only after FreezeTexture. While live, the image holds a RenderTexture, so
    /// this returns null.
    /// </summary>
    public Texture2D GetSimplifiedFrozenTexture() {
        if (_simplifiedGraphRawImage.texture == null || !(_simplifiedGraphRawImage.texture is Texture2D))
            return null;
        return (Texture2D) _simplifiedGraphRawImage.texture;
    }
    
    /// <summary>
    /// Copies the current render texture into a Texture2D, so the image keeps this frame, and makes
    /// it fully opaque.
    /// </summary>
    public void FreezeTexture() {
        _simplifiedGraphRawImage.texture = TextureUtilities.ExtractTexture2DFromRenderTexture(_simplifiedGraphTexture);
        _simplifiedGraphRawImage.color = new Color(1, 1, 1, 1);
    }
    
    public void SetLiveTexture() {
        _simplifiedGraphRawImage.texture = _simplifiedGraphTexture;
        _simplifiedGraphRawImage.color = new Color(1, 1, 1, 1);
    }
    
    public void MakeFallButtonClickable() {
        _fallButton.interactable = true;
    }
    
    public void LockNoFallButtons() {
        _noFallButton.interactable = false;
    }
    #endregion
    
    #region Private Methods
    /// <summary>
    /// Nothing happens for an unchanged value. Because the field starts as Waiting, a first
    /// assignment of Waiting leaves the status objects as placed in the scene.
    /// </summary>
    private void SetStatus(StatusType newValue) {
        if (_status == newValue)
            return;
        _status = newValue;

        var all = new[] { _statusWaiting, _statusInProgress, _statusDone, _statusInterrupted, _statusNext };
        for (int i = 0; i < all.Length; i++)
            all[i].SetActive((int) _status == i);
    }
    
    /// <summary>
    /// Starting from the bar's displayed value lets a new tween continue smoothly from one
    /// interrupted mid-way.
    /// </summary>
    private void TweenSwayEnergyTo(float target) {
        _swayEnergyTween = gameObject.Tween("SwayEnergyProgress", _swayEnergyProgressBar.Progress, target, /* duration */ 0.5f,
            TweenScaleFunctions.CubicEaseOut, (tween) => {
                _swayEnergyProgressBar.Progress = tween.CurrentValue;
            });
    }
    #endregion
}
