/*
 * Draws a centre-of-gravity trace as a LineRenderer polyline and moves a marker to the newest
 * point. Each inserted sample is scaled from sensor-area coordinates into a square of side _size.
 * A sample is kept only if it lies at least 1% of _size from the last drawn point. Clear empties
 * the line but leaves the marker where it was.
 */
using System.Linq;
using UnityEngine;

public class StatokinesigramBehaviour : MonoBehaviour
{
    [SerializeField, Tooltip("The size of the drawing square.")]
    private float _size = 1024f;
    [SerializeField, Tooltip("The line renderer of the statokinesigram.")]
    private LineRenderer _lineRenderer;
    [SerializeField, Tooltip("The object to move when the COG move.")]
    private Transform _cog;

    private const float _minDist = 0.01f;

    public void Insert(RecordSample<Vector2> recordSample)
    {
        Vector3[] positions = new Vector3[_lineRenderer.positionCount];
        _lineRenderer.GetPositions(positions);

        Vector3 newPoint = TransformToLineRendererPoint(recordSample.Value);

        if (!DistanceIsEnoughToAdd(positions, newPoint))
        {
            return;
        }

        // The count is raised first so the line has room for the old points plus the appended one.
        _lineRenderer.positionCount += 1;
        _lineRenderer.SetPositions(positions.Append(newPoint).ToArray());

        // Move the COG
        _cog.localPosition = newPoint;
    }

    public void Clear()
    {
        _lineRenderer.positionCount = 0;
    }

    private bool DistanceIsEnoughToAdd(Vector3[] positions, Vector3 newPoint)
    {
        if (positions.Length == 0)
        {
            return true;
        }

        float distance = Vector3.Distance(positions.Last(), newPoint);
        // With _size 1024 a sample must be at least 10.24 units from the last point, so small
        // jitter is dropped and the marker does not move.
        return distance >= _minDist * _size;
    }

    private Vector3 TransformToLineRendererPoint(Vector2 src)
    {
        // Dividing by half the sensor extents maps the area edges to ±1, then multiplying by half
        // _size fills the square. For example, x at a quarter of the sensor width gives 0.5, then
        // 256 with _size 1024.
        Vector2 srcRemap = new Vector2(
            src.x / (PlatformDimensions.sensorArea.x / 2f),
            src.y / (PlatformDimensions.sensorArea.y / 2f)
        );

        return new Vector3(
            srcRemap.x * (_size / 2f),
            srcRemap.y * (_size / 2f),
            0f
        );
    }
}
