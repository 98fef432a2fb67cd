using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws points in its line renderer, mapped from the axis range onto the draw area.
/// </summary>
public class GraphRenderer : MonoBehaviour
{
    [SerializeField]
    [Tooltip("The line renderer that draws the graph.")]
    private LineRenderer _lineRenderer;

    protected Vector2 _axisMinima;
    protected Vector2 _axisMaxima;
    protected Vector2 _drawAreaDimensions;
    protected List<Vector2> _points = new List<Vector2>();

    public void Insert(Vector2 point)
    {
        _points.Add(point);

        // A point at the axis minima lands at the draw area's origin, one at the maxima at its far
        // corner.
        _lineRenderer.positionCount = _points.Count;
        _lineRenderer.SetPosition(_points.Count - 1, new Vector3(
            LOSUtilities.InverseLerpUnclamped(_axisMinima.x, _axisMaxima.x, point.x) * _drawAreaDimensions.x,
            LOSUtilities.InverseLerpUnclamped(_axisMinima.y, _axisMaxima.y, point.y) * _drawAreaDimensions.y,
            0f
        ));
    }

    public virtual void Clear()
    {
        _points.Clear();
        _lineRenderer.positionCount = 0;
    }
}
