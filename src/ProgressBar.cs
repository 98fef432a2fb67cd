using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Represents a progress bar, that can be set progressed in a custom direction.
/// </summary>
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
public class ProgressBar : MonoBehaviour
{
    #region FIELDS


    public enum Direction
    {
        LeftToRight,
        RightToLeft,
        UpToDown,
        DownToUp
    }


    [SerializeField]
    [RangeAttribute(0.0f, 1.0f)]
    [Tooltip("The progress the progress bar should initialize with.")]
    private float _baseProgress;


    [SerializeField] 
    [Tooltip("The color of the progress bar depending on the progress of it.")]
    private Gradient _gradientOnProgress;
    public Gradient Gradient
    {
        get
        {
            return _gradientOnProgress;
        }
        set
        {
            _gradientOnProgress = value;
        }
    }


    [SerializeField]
    [Tooltip("The progress bar direction, where does it start and where does it end when progressing?")]
    private Direction _direction;


    private float _progress;
    public float Progress
    {
        get
        {
            return _progress;
        }
        set
        {
            // Values are kept within 0 to 1 before being drawn.
            _progress = Mathf.Clamp01(value);
            ApplyProgress();
        }
    }
    protected RectTransform _rectTransform;

    protected Image _image;

    protected bool _awaken = false;


    #endregion (FIELDS)


    #region METHODS


    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    private void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();
        _image = GetComponent<Image>();
        _awaken = true;

        // Applies the inspector value once the components are cached.
        Progress = _baseProgress;
    }


    /// <summary>
    /// ApplyProgress visually sets the progress bar to the value that is indicated by 'Progress'.
    /// </summary>
    protected virtual bool ApplyProgress()
    {
        // Before Awake, the value is stored as the base progress so Awake applies it later.
        if (!_awaken)
        {
            _baseProgress = _progress;
            return false;
        }

        _image.color = _gradientOnProgress.Evaluate(_progress);

        switch (_direction)
        {
            case Direction.LeftToRight:
                // Moves only the anchor at the growing end; the opposite anchor stays where it was
                // set in the layout.
                _rectTransform.anchorMax = new Vector2(_progress, _rectTransform.anchorMax.y);
                break;
            case Direction.RightToLeft:
                // For right-to-left the left anchor moves to 1 minus progress, so the filled width
                // is the progress.
                _rectTransform.anchorMin = new Vector2(1f - _progress, _rectTransform.anchorMin.y);
                break;
            case Direction.UpToDown:
                _rectTransform.anchorMin = new Vector2(_rectTransform.anchorMin.x, 1f - _progress);
                break;
            case Direction.DownToUp:
                _rectTransform.anchorMax = new Vector2(_rectTransform.anchorMax.x, _progress);
                break;

        }

        return true;
    }


    /// <summary>
    /// OnValidate is called ONLY in the editor, when the script is loaded or a value is changed in the Inspector.
    /// </summary>
    void OnValidate()
    {
        // Clamps values typed into the inspector.
        _baseProgress = Mathf.Clamp01(_baseProgress);
    }


    #endregion (METHODS)
}
