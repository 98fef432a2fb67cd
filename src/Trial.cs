/*
 * Holds one trial's result: Y centre-of-gravity points, a graph texture, sway energy and a fall
 * flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public struct Trial
{
    public List<Vector2> YCOGGraph;
    public Texture2D YGraphTexture;
    public float SwayEnergy;
    public bool Fall;

    /// <summary>
    /// Starts with an empty graph and the maximum sway energy, not zero.
    /// </summary>
    public static Trial Default()
    {
        return new Trial
        {
            YCOGGraph = new List<Vector2>(),
            YGraphTexture = null,
            SwayEnergy = Variables.MaxSwayEnergy,
            Fall = false
        };
    }
}
