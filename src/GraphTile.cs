using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a trial's graph texture in the results, with a mark when the trial was a fall.
/// </summary>
public class GraphTile : MonoBehaviour
{
    [SerializeField]
    [Tooltip("The image showing the trial's graph.")]
    private RawImage _graphRawImage;
    [SerializeField]
    [Tooltip("The object shown when the trial is a fall.")]
    private GameObject _fallMark;

    public void SetTexture(Texture2D texture)
    {
        _graphRawImage.texture = texture;
    }

    public void MarkFall(bool on)
    {
        _fallMark.SetActive(on);
    }
}
