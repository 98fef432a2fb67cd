/*
 * A popup that passes validate and fall clicks to subscriber delegates and shows one status icon
 * per trial, with toes-down and toes-up icons in separate containers. Each SetValidateTrialIcons
 * call destroys the icons from the previous call and creates new ones from the tiles' current
 * statuses. The layout is rebuilt at once on Start and on every enable.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class ValidationPopup : MonoBehaviour
{
    public delegate void OnValidateClickedCallback();
    public delegate void OnFallCallback();

    /// <summary>
    /// These are assigned by other code. Clicks do nothing while a delegate is null.
    /// </summary>
    public OnValidateClickedCallback OnValidateClicked;
    public OnFallCallback            OnFallClicked;

    #region Serialized Fields
    [SerializeField] [Tooltip("The validate button that will validate the current trial and pass to the next")]
    private Button _validateButton;
    [SerializeField] [Tooltip("The fall button that will mark the current trial as fall and pass to the next one")]
    private Button _fallButton;
    [SerializeField] [Tooltip("The container where the status icons for the \"toes-down\" trial will be generated.")]
    private Transform _toesDownTrialsContainer;
    [SerializeField] [Tooltip("The container where the status icons for the \"toes-up\" trial will be generated.")]
    private Transform _toesUpTrialsContainer;
    [SerializeField] [Tooltip("The prefab for the waiting state icon.")]
    private GameObject _waitingIconPrefab;
    [SerializeField] [Tooltip("The prefab for the next state icon")]
    private GameObject _nextIconPrefab;
    [SerializeField] [Tooltip("The prefab for the done state icon")]
    private GameObject _doneIconPrefab;
    #endregion
    
    #region Private Fields
    private List<GameObject> _previouslyInstantiated = new List<GameObject>();
    #endregion
    
    #region Unity Events
    private void Awake() {
        // The lambdas read the delegate fields at click time, so handlers assigned after Awake
        // still run.
        _validateButton.onClick.AddListener(() => OnValidateClicked?.Invoke());
        _fallButton    .onClick.AddListener(() => OnFallClicked?.Invoke());
    }

    private void Start() {
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Callers pass toes-up tiles first, but GenerateIcons takes toes-down first, so the arguments
    /// are swapped here. The status queries are lazy and only run inside GenerateIcons.
    /// </summary>
    public void SetValidateTrialIcons(List<TrialTile> toesUpTrialTiles, List<TrialTile> toesDownTrialTiles) {
        GenerateIcons(
            toesDownTrialTiles.Select(trialTile => trialTile.Status),
                toesUpTrialTiles.Select(trialTile => trialTile.Status)
        );
    }
    #endregion
    
    #region Private Methods
    /// <summary>
    /// Destroy is deferred until the end of the frame, so old icons stay visible alongside the new
    /// ones until then. The list is cleared right away so it tracks only the new icons.
    /// </summary>
    private void GenerateIcons(IEnumerable<TrialTile.StatusType> toesDownTrialStatuses, IEnumerable<TrialTile.StatusType> toesUpTrialStatuses) {
        foreach (GameObject prefabInstance in _previouslyInstantiated)
            Destroy(prefabInstance);
        _previouslyInstantiated.Clear();
        
        foreach (var trialStatus in toesDownTrialStatuses)
            _previouslyInstantiated.Add(Instantiate(GetPrefabForStatus(trialStatus), _toesDownTrialsContainer));
        
        foreach (var trialStatus in toesUpTrialStatuses)
            _previouslyInstantiated.Add(Instantiate(GetPrefabForStatus(trialStatus), _toesUpTrialsContainer));
    }
    
    /// <summary>
    /// Only Waiting, Next and Done have icon prefabs. InProgress and Interrupted return null.
    /// </summary>
    private GameObject GetPrefabForStatus(TrialTile.StatusType status) {
        switch (status) {
            case TrialTile.StatusType.Waiting:
                return _waitingIconPrefab;
            case TrialTile.StatusType.Next:
                return _nextIconPrefab;
            case TrialTile.StatusType.Done:
                return _doneIconPrefab;
            default:
                return null;
        }
    }
    #endregion
    
    private void OnEnable()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }
}
