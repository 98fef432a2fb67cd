using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the Adaptation Test's states share: the scene's systems, set by StateMachineRunner, and the
/// trials being run.
/// </summary>
public class ADTStateSharedData
{
    public COGRecorder COGRecorder;
    public YCOGGraphRenderer YCOGGraphRenderer;
    public RenderTexture GraphRenderTexture;
    public Button StartButton;
    public Button FallButton;
    public Button InterruptButton;
    public Button ResultButton;
    public PlatformLeaning PlatformLeaning;
    public InterruptionPopup InterruptionPopup;
    public ValidationPopup ValidationPopup;
    public List<TrialTile> TrialTilesToesDown;
    public List<TrialTile> TrialTilesToesUp;
    public List<GraphTile> GraphTilesToesDown;
    public List<GraphTile> GraphTilesToesUp;
    public List<SwayGaugeContainer> SwayGaugeContainerToesDown;
    public List<SwayGaugeContainer> SwayGaugeContainerToesUp;

    /// <summary>
    /// The trial to run next, or null when none is picked yet.
    /// </summary>
    public TrialTile NextTrialTile;
    /// <summary>
    /// The trial being run, or just run.
    /// </summary>
    public TrialTile CurrentTrialTile;
}
