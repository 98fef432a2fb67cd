using SolviraDevelopment.PlatformPackage.StaticVR;
using UnityEngine;

/// <summary>
/// Constants used for the single platform if the application is executed on the static VR.
/// </summary>
public static class PlatformDimensions
{
    public static Vector2 singleSensorsCenters
    {
        get
        {
            // StaticVR_ModelInfo.Size divided by 10; the sensor positions are used in centimetres.
            return StaticVR_ModelInfo.Size / 10;
        }
    }


    public static Vector2 sensorArea
    {
        get
        {
            // The width adds the gap between sensor centres; the height is left unchanged.
            return new Vector2(singleSensorsCenters.x + StaticVR_ModelInfo.GapBetweenCenters.x / 10, singleSensorsCenters.y);
        }
    }


    // Height of the platform's SENSORS in centimeters, at idle state
    public static float height = 3.2f;

    // The coordinates of the platform's sensors for the telemetric solver (relative to the size of the grid).
    public static Vector2 coord_frontLeft = new Vector2(0.0f, 1.0f);
    public static Vector2 coord_frontRight = new Vector2(1.0f, 1.0f);
    public static Vector2 coord_backLeft = new Vector2(0.0f, 0.0f);
    public static Vector2 coord_backRight = new Vector2(1.0f, 0.0f);
}
