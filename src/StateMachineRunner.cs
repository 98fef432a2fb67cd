/*
 * Unity component that copies its Inspector references into one shared data object on Awake. On
 * Start it builds a state machine whose first state is ChooseNext over that data, and it advances
 * the machine once per frame while Variables.Playing is true. Until Start runs, the machine holds
 * no state, so Update's Process calls do nothing. StateMachineDebug exposes the machine's text
 * summary of its current state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StateMachineRunner : MonoBehaviour
{
    [Header("Systems and essential datas")]
    [SerializeField] private COGRecorder _cogRecorder;
    [SerializeField] private YCOGGraphRenderer _yCOGGraphRenderer;
    [SerializeField] private RenderTexture _graphRenderTexture;
    [SerializeField] private Button _startButton;
    [SerializeField] private Button _fallButton;
    [SerializeField] private Button _interruptButton;
    [SerializeField] private Button _resultsButton;
    [SerializeField] private PlatformLeaning _platformLeaning;
    [SerializeField] private InterruptionPopup _interruptionPopup;
    [SerializeField] private ValidationPopup _validationPopup;

    [Header("UI")]
    [SerializeField, Tooltip("Order must be from 1st to 5th trial tile")]
    private List<TrialTile> _trialTilesToesDown = new List<TrialTile>();
    [SerializeField, Tooltip("Order must be from 1st to 5th trial tile")]
    private List<TrialTile> _trialTilesToesUp = new List<TrialTile>();
    [SerializeField, Tooltip("Order must be from 1st to 5th trial tile")]
    private List<GraphTile> _graphTilesToesDown = new List<GraphTile>();
    [SerializeField, Tooltip("Order must be from 1st to 5th trial tile")]
    private List<GraphTile> _graphTilesToesUp = new List<GraphTile>();
    [SerializeField, Tooltip("Order must be from 1st to 5th trial tile")]
    private List<SwayGaugeContainer> _swayGaugeContainerToesDown = new List<SwayGaugeContainer>();
    [SerializeField, Tooltip("Order must be from 1st to 5th trial tile")]
    private List<SwayGaugeContainer> _swayGaugeContainerToesUp = new List<SwayGaugeContainer>();

    /// <summary>
    /// Starts as an ended machine so Update is harmless in any frame before Start replaces it.
    /// </summary>
    private StateMachine _stateMachine = new StateMachine(null);

    // Values to be passed down between states.
    public readonly ADTStateSharedData adtSharedData = new ADTStateSharedData();

    /// <summary>
    /// Awake runs before Start, so the first state, created in Start, already sees every filled
    /// field. The tile and gauge lists are assigned by reference, so states share these same list
    /// objects.
    /// </summary>
    private void Awake()
    {
        adtSharedData.COGRecorder = _cogRecorder;
        adtSharedData.YCOGGraphRenderer = _yCOGGraphRenderer;
        adtSharedData.StartButton = _startButton;
        adtSharedData.FallButton = _fallButton;
        adtSharedData.InterruptButton = _interruptButton;
        adtSharedData.ResultButton = _resultsButton;
        adtSharedData.PlatformLeaning = _platformLeaning;
        adtSharedData.InterruptionPopup = _interruptionPopup;
        adtSharedData.ValidationPopup = _validationPopup;
        adtSharedData.TrialTilesToesDown = _trialTilesToesDown;
        adtSharedData.TrialTilesToesUp = _trialTilesToesUp;
        adtSharedData.GraphTilesToesDown = _graphTilesToesDown;
        adtSharedData.GraphTilesToesUp = _graphTilesToesUp;
        adtSharedData.SwayGaugeContainerToesDown = _swayGaugeContainerToesDown;
        adtSharedData.SwayGaugeContainerToesUp = _swayGaugeContainerToesUp;
        adtSharedData.GraphRenderTexture = _graphRenderTexture;

        // Turns on per-frame processing; Update checks this flag every frame.
        Variables.Playing = true;
    }

    private void Start()
    {
        StartStateMachine();
    }

    /// <summary>
    /// Returns text naming the current state's type, or "-" once the machine has ended.
    /// </summary>
    public string StateMachineDebug()
    {
        return _stateMachine.ToString();
    }

    private void StartStateMachine()
    {
        // Constructing the machine calls the first state's Enter immediately, inside Start.
        _stateMachine = new StateMachine(new ChooseNext(adtSharedData, false, true));
    }

    private void Update()
    {
        // While Playing is false the current state is frozen: no Process calls, so no transitions
        // and no Exit.
        if (Variables.Playing)
        {
            _stateMachine.Process();
        }
    }

}
