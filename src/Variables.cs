/*
 * Global static state for the adaptation test: session flags, the patient's age, five trial
 * records for each foot direction, and normative sway values per age band. GetNorm picks a norm by
 * PatientAge's band, direction and trial index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Variables {
    public const  float MaxSwayEnergy = 200f;
    
    public static bool Playing = true;
    public static bool Random  = false;
    public static EndResultsSetStates EndResultsSetState = EndResultsSetStates.NotStarted;

    public static int PatientAge;

    public static bool Autovalidate = false;
    public static bool BeginWithToesDown = false;

    /// <summary>
    /// Each array has five entries, indexed 0–4 by TrialTile.Index.
    /// </summary>
    public static Trial[] Trial_ToesDown = Enumerable.ToArray(Enumerable.Repeat(Trial.Default(), 5));
    public static Trial[] Trial_ToesUp   = Enumerable.ToArray(Enumerable.Repeat(Trial.Default(), 5));

    public const string CurrentExerciseName = "AdaptationTest";

    public enum AgeRange {
        From20To59,
        From60To69,
        From70To79,
    }

    /// <summary>
    /// Each row holds five norms, one per trial index 0–4.
    /// </summary>
    public static Dictionary<AgeRange, float[]> NormativeValue_ToesDown = new Dictionary<AgeRange, float[]>() {
        [AgeRange.From20To59] = new[] {76.138f, 45.455f, 39.697f, 37.000f, 35.848f},
        [AgeRange.From60To69] = new[] {74.788f, 58.556f, 52.370f, 49.444f, 49.130f},
        [AgeRange.From70To79] = new[] {71.720f, 66.250f, 61.179f, 59.679f, 59.929f},
    };

    public static Dictionary<AgeRange, float[]> NormativeValue_ToesUp = new Dictionary<AgeRange, float[]>() {
        [AgeRange.From20To59] = new[] {84.465f, 66.563f, 62.406f, 54.375f, 53.094f},
        [AgeRange.From60To69] = new[] {75.535f, 67.788f, 62.333f, 59.407f, 59.556f},
        [AgeRange.From70To79] = new[] {75.368f, 74.111f, 73.500f, 71.750f, 65.929f},
    };

    public enum EndResultsSetStates {
        NotStarted, Started, Ended,
    }

    /// <summary>
    /// There is no lower or upper bound. Any age up to 59, including 0, maps to From20To59, and
    /// anything over 69, even 90, maps to From70To79. For example, 65 gives From60To69.
    /// </summary>
    public static AgeRange AgeToAgeRange(int age) {
        if (age <= 59)
            return AgeRange.From20To59;
        if (age <= 69)
            return AgeRange.From60To69;
        return AgeRange.From70To79;
    }
    
    /// <summary>
    /// An index outside 0–4 throws. For example, age band From60To69, toes-down, index 1 returns
    /// 58.556.
    /// </summary>
    public static float GetNorm(AgeRange ageRange, bool toesUp, int idx) {
        return (toesUp ? NormativeValue_ToesUp : NormativeValue_ToesDown)[ageRange][idx];
    }
    
    public static float GetNorm(bool toesUp, int idx) {
        return GetNorm(AgeToAgeRange(PatientAge), toesUp, idx);
    }
}
