/*
 * On Start, fits the Y graduations to the sensor height centred on zero: the top maximum becomes
 * half the height, and the bottom minimum becomes its negative.
 */
using UnityEngine;

public class StaticGraduationsAdapter : MonoBehaviour
{
    [SerializeField, Tooltip("The dispenser for the top part of the Y graduations.")]
    private GraduationDispenser _graduationYTop;
    [SerializeField, Tooltip("The dispenser for the bottom part of the Y graduations.")]
    private GraduationDispenser _graduationYBottom;

    private void Start()
    {
        _graduationYTop.Max = PlatformDimensions.sensorArea.y / 2f;
        _graduationYBottom.Min = -PlatformDimensions.sensorArea.y / 2f;
    }
}
