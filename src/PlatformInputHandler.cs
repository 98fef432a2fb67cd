using SolviraDevelopment.PlatformPackage.StaticVR;
using UnityEngine;

/// <summary>
/// Retrieves the input values the Static VR can currently fetch.
/// Converts them into centimeters if they didn't use the standard unit for the purpose of this project. 
/// </summary>
public static class PlatformInputHandler
{
    public static Vector2 GetCOF(bool smooth)
    {
        // Shifts the unit-range centre of pressure so the platform middle is zero, then scales by
        // the sensor area, giving about -half to +half the area in centimetres.
        Vector2 unitCOF = StaticVR_Manager.Input.GetGlobalCenterOfPressure(smooth) - new Vector2(0.5f, 0.5f); 
        return new Vector2(unitCOF.x * PlatformDimensions.sensorArea.x, unitCOF.y * PlatformDimensions.sensorArea.y);
    }
}
