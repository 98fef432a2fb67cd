using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class InterruptionPopup : MonoBehaviour
{
    public delegate void OnResumeClickedCallback();

    public OnResumeClickedCallback OnResumeClicked;

    [SerializeField]
    [Tooltip("The resume button that runs the interrupted trial again")]
    private Button _resumeButton;

    private void Awake()
    {
        // As in ValidationPopup, the delegate is read at click time and skipped when unassigned.
        _resumeButton.onClick.AddListener(() => OnResumeClicked?.Invoke());
    }
}
