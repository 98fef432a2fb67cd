/*
 * Chooses readable axis tick steps for a range. GetSimpleStepInfo divides the range by the allowed
 * step count, finds the power of ten at or below that raw step, and snaps the step up to 1, 2, 5
 * or 10 times that power. GetSteps then lists tick values from min upward or from max downward.
 * The rounding helpers snap any value to a multiple of a given precision.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class StepUtilities
{
    public struct StepInfo
    {
        public float simpleStep;
        public float stepNumber;
        public float maxStep;
    }

    private static float GetPrecisionHigher(float number)
    {
        float prec = 1.0f;
        while (prec <= number)
        {
            prec *= 10f;
        }

        return prec / 10f;
    }

    private static float GetPrecisionLower(float number)
    {
        float prec = 1f;
        while (prec > number)
        {
            prec /= 10f;
        }

        return prec;
    }

    /// <summary>
    /// Returns the largest power of ten not above |number|: 37 gives 10, 0.04 gives 0.01, and zero
    /// gives 1.
    /// </summary>
    public static float GetPrecision(float number)
    {
        float numberAbs = Mathf.Abs(number);
        if (numberAbs == 0f)
        {
            return 1f;
        }

        if (numberAbs < 1f)
        {
            return GetPrecisionLower(numberAbs);
        }

        return GetPrecisionHigher(numberAbs);
    }

    public static float FloorToPrecision(float number, float precision)
    {
        return Mathf.Floor(number / precision) * precision;
    }

    public static float CeilToPrecision(float number, float precision)
    {
        return Mathf.Ceil(number / precision) * precision;
    }

    public static float RoundToPrecision(float number, float precision)
    {
        return Mathf.Round(number / precision) * precision;
    }

    public static StepInfo GetSimpleStepInfo(float min, float max, float maxStepNb)
    {
        if (maxStepNb <= 0f)
        {
            throw new ArgumentOutOfRangeException("StepUtilities::GetSimpleStepInfo::maxStepNb should be greater than 0.");
        }

        float unitaryLength = max - min;
        float realStep = unitaryLength / maxStepNb;
        float precision = GetPrecision(realStep);

        float simpleStep = CeilToPrecision(realStep, precision);

        // Trace: min 0, max 37, maxStepNb 5 gives a raw step of 7.4, precision 1 and a ceiled step
        // of 8. The first multiplier that fits is 10, so the step is 10, stepNumber is 4 and
        // maxStep is 40.
        float multiplier = new[] { 1f, 2f, 5f, 10f }.First(mult => simpleStep <= mult * precision);

        simpleStep = multiplier * precision;

        float stepNumber = Mathf.Ceil(unitaryLength / simpleStep);
        float maxStep = min + stepNumber * simpleStep;

        return new StepInfo
        {
            simpleStep = simpleStep,
            stepNumber = stepNumber,
            maxStep = maxStep
        };
    }

    public static List<float> GetSteps(float min, float max, float maxStepNb, bool startPointIsMax = false)
    {
        StepInfo stepInfo = GetSimpleStepInfo(min, max, maxStepNb);

        List<float> result = new List<float>();

        // Counting down starts at max itself, which need not be a multiple of the step.
        float value = startPointIsMax ? max : min;
        float simpleStep = startPointIsMax ? -stepInfo.simpleStep : stepInfo.simpleStep;

        // Emits stepNumber values, so the last tick is one step short of maxStep; the trace above
        // yields 0, 10, 20, 30.
        for (int i = 0; i < stepInfo.stepNumber; ++i)
        {
            result.Add(value);

            value += simpleStep;
        }

        return result;
    }
}
