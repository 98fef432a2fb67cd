/*
 * Scales a UI element from zero to full size over three seconds with a steep S-curve, then pulses
 * it gently between 0.95 and 1.0.
 */
using System.Diagnostics;
using UnityEngine;

public class LogoIdleAnimation : MonoBehaviour
{
    Stopwatch _stopwatch;

    private RectTransform _rectTransform;

    private void Start()
    {
        _rectTransform = GetComponent<RectTransform>();
        _stopwatch = Stopwatch.StartNew();
        Animation();
    }

    private void Update()
    {
        Animation();
    }

    private void Animation()
    {
        if (_rectTransform)
            _rectTransform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, ScaleFromTime());
    }

    private float Ease(float x)
    {
        return 1 / (1 + Mathf.Exp((-x + 0.5f) * 15));
    }

    private float ScaleFromTime()
    {
        float time = (float)_stopwatch.Elapsed.TotalSeconds;

        // At three seconds the S-curve gives about 0.9994, and the cosine branch starts at exactly
        // 1.0, so the switch is almost seamless.
        if (time < 3f)
            return Ease(time / 3f);
        else
            return (Mathf.Cos(time - 3f) * 0.025f) + 0.975f;
    }
}
