/*
 * Holds a graph tile and a texture from the Inspector; Start does nothing.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    [SerializeField] private GraphTile _graphTile;
    [SerializeField] private Texture2D _testTexture2D;

    private void Start()
    {
    }
}
