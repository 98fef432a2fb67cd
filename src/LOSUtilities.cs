using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public static class LOSUtilities
{
    // Returns the solutions of the equation ax^2+bx+c=0
    public static float[] SolveEquation(float a, float b, float c)
    {
        // A zero a divides by zero below and yields infinities or NaN rather than a linear
        // solution.
        float delta = b * b - 4 * a * c;
        if (delta < 0)
            return new float[0];
        if (delta == 0)
            return new float[] { -b / (2 * a) };
        // The smaller root comes first only when a is positive.
        return new float[] { (-b - Mathf.Sqrt(delta)) / (2 * a),  (-b + Mathf.Sqrt(delta)) / (2 * a) };
    }


    // Returns the absolute value of `angle` °, between 0 and 360.
    public static float AbsoluteAngleDeg(float angle)
    {
        // The loop brings negatives up to zero or above, then % keeps the result below 360, so -30
        // gives 330 and 725 gives 5.
        while (angle < 0)
            angle += 360f;
        return angle % 360f;
    }


    // Returns the absolute value of `angle` °, between 0 and 360.
    public static int AbsoluteAngleDeg(int angle)
    {
        while (angle < 0)
            angle += 360;
        return angle % 360;
    }


    // Returns the absolute angle in °, between 0 and 360°, of the given vector onto the x;z plane.
    public static float AbsoluteAngleXZ(this Vector3 vector)
    {
        Vector3 normX = new Vector3(1.0f, 0.0f, 0.0f);
        Vector3 normY = new Vector3(0.0f, 1.0f, 0.0f);
        float angle = Vector3.SignedAngle(normX, vector, normY);
        // A result of exactly 0 maps to 360, so the range is (0, 360] rather than [0, 360).
        return angle > 0.0f ? angle : 360.0f + angle;
    }


    // Returns the absolute angle in °, between 0 and 360°, of the given vector onto the x;y plane.
    public static float AbsoluteAngleXY(this Vector3 vector)
    {
        Vector3 normX = new Vector3(1.0f, 0.0f, 0.0f);
        Vector3 normZ = new Vector3(0.0f, 0.0f, 1.0f);
        float angle = Vector3.SignedAngle(normX, vector, normZ);
        // Same mapping as AbsoluteAngleXZ, measured around the z axis.
        return angle > 0.0f ? angle : 360.0f + angle;
    }    


    // Returns all the `GameObject`s that fulfill the `filter` `Predicate` on their `Collider`s and that were hit by a spherecast going from `start` to `destination` using the given `radius`.
    public static List<GameObject> SphereRaycastFromTo(Vector3 start, Vector3 destination, float radius, Predicate<Collider> filter)
    {
        Vector3 trajectory = destination - start;
        // SphereCastAll does not report colliders already overlapping the sphere at start.
        RaycastHit[] potentialHits = Physics.SphereCastAll(start, radius, trajectory.normalized, trajectory.magnitude);
        List<GameObject> result = new List<GameObject>();
        foreach (RaycastHit hit in potentialHits)
        {
            if (filter(hit.collider))
                result.Add(hit.collider.gameObject);
        }
        return result;
    }


    // Returns the unclamped interpolation parameter of `r` between `a` and `b`, or 0 when `a` equals `b`.
    public static float InverseLerpUnclamped(float a, float b, float r)
    {
        // Guards the division by zero when both bounds are equal.
        if (b == a)
            return 0;
        return (r - a) / (b - a); 
    }
}
