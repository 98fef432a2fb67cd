/*
 * Shared UI colours. Most are written as 0–255 channel values divided by 255.
 */
using UnityEngine;

public static class UIConstants
{
    public static Color InputFieldErroneousColor = new Color(1f, 0.8549f, 0.8549f, 1f);
    public static Color InputFieldNormalColor = new Color(1f, 1f, 1f, 1f);
    
    /// <summary>
    /// For example, the red channel here is 31 / 255 ≈ 0.122. Alpha also becomes 255 / 255 = 1.
    /// </summary>
    public static Color Blue = new Color(31f,   164f, 222f, 255f) / 255f;
    public static Color Orange = new Color(236f, 100f,  26f, 255f) / 255f;
    
    public static Color DarkGrey  = new Color(64f,  64f,  66f,  255f) / 255f;
    public static Color Grey      = new Color(185f, 185f, 185f, 255f) / 255f;
    public static Color LightGrey = new Color(223f, 225f, 226f, 255f) / 255f;
}
