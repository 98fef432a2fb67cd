/*
 * Scores postural sway from a series of (time, position) points. It differentiates the series
 * twice by central differences, takes the root mean square of the speed and of the acceleration,
 * and returns a weighted sum of the two.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SwayEnergyComputer
{
    public static List<Vector2> DeriveOnce(IEnumerable<Vector2> timeToPositions)
    {
        List<Vector2> localDerivation = new List<Vector2>();

        // Uses a central difference over neighbours i−1 and i+1 and keeps point i's time as x. The
        // first and last points get no value, so each pass drops two points, and fewer than three
        // inputs yield an empty list.
        for (int i = 1; i < timeToPositions.Count() - 1; i++)
        {
            Vector2 previous = timeToPositions.ElementAt(i - 1);
            Vector2 next = timeToPositions.ElementAt(i + 1);

            localDerivation.Add(new Vector2(
                timeToPositions.ElementAt(i).x,
                (next.y - previous.y) / (next.x - previous.x)
            ));
        }

        return localDerivation;
    }

    public static float RootMeanSquare(IEnumerable<float> values)
    {
        return values.Aggregate(
            0f,
            (sum, value) => sum + (value * value),
            sum => Mathf.Sqrt(1f / values.Count() * sum)
        );
    }

    public static float GetRange(IEnumerable<float> values)
    {
        return values.Max() - values.Min();
    }

    public static float Compute(IEnumerable<Vector2> timeToPositions)
    {
        // Vitesse.
        List<Vector2> speed = DeriveOnce(timeToPositions);
        // Accélération.
        List<Vector2> accel = DeriveOnce(speed);

        float speedRms = RootMeanSquare(
            speed.Select(timeSpeed => timeSpeed.y)
        );
        float accelRms = RootMeanSquare(
            accel.Select(timeAccel => timeAccel.y)
        );

        return 2.54f * speedRms + 0.0635f * accelRms;
    }
}
