using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out one label for each readable step between Min and Max, each anchored at its value's
/// height.
/// </summary>
public class GraduationDispenser : MonoBehaviour
{
    [SerializeField]
    [Tooltip("The value at the bottom of the graduations.")]
    private float _min;
    [SerializeField]
    [Tooltip("The value at the top of the graduations.")]
    private float _max;
    [SerializeField]
    [Tooltip("The most steps the graduations may have.")]
    private float _maxStepNumber = 4f;
    [SerializeField]
    [Tooltip("Do the steps start at Max and go down?")]
    private bool _startAtMax;
    [SerializeField]
    [Tooltip("The prefab of a graduation label.")]
    private Text _labelPrefab;

    private List<Text> _labels = new List<Text>();

    public float Min
    {
        get { return _min; }
        set
        {
            _min = value;
            LayOut();
        }
    }

    public float Max
    {
        get { return _max; }
        set
        {
            _max = value;
            LayOut();
        }
    }

    private void LayOut()
    {
        foreach (Text label in _labels)
            Destroy(label.gameObject);
        _labels.Clear();

        foreach (float step in StepUtilities.GetSteps(_min, _max, _maxStepNumber, _startAtMax))
        {
            Text label = Instantiate(_labelPrefab, transform);
            label.text = $"{step}";

            float height = LOSUtilities.InverseLerpUnclamped(_min, _max, step);
            RectTransform labelTransform = label.GetComponent<RectTransform>();
            labelTransform.anchorMin = new Vector2(labelTransform.anchorMin.x, height);
            labelTransform.anchorMax = new Vector2(labelTransform.anchorMax.x, height);
            _labels.Add(label);
        }
    }
}
