// Stand-in for the DigitalRuby.Tween library, not its code: float tweens run by the stand-in
// engine's frames, written from what this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.Tween
{
    public enum TweenStopBehavior
    {
        DoNotModify
    }

    public static class TweenScaleFunctions
    {
        public static readonly Func<float, float> CubicEaseOut = t => (t - 1f) * (t - 1f) * (t - 1f) + 1f;
    }

    public class FloatTween
    {
        private bool _stopped;

        public float CurrentValue { get; private set; }

        public void Stop(TweenStopBehavior stopBehavior) => _stopped = true;

        // From start to end over `duration` seconds of frames, eased, calling `progress` each frame.
        internal IEnumerator Run(GameObject owner, float start, float end, float duration, Func<float, float> scaleFunc, Action<FloatTween> progress)
        {
            CurrentValue = start;
            for (float elapsed = Time.deltaTime; ; elapsed += Time.deltaTime)
            {
                yield return null;
                if (_stopped || !owner)
                    yield break;
                float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
                CurrentValue = start + (end - start) * scaleFunc(t);
                progress?.Invoke(this);
                if (t >= 1f)
                    yield break;
            }
        }
    }

    public static class GameObjectTweenExtensions
    {
        private static readonly Dictionary<(GameObject, object), FloatTween> _running = new Dictionary<(GameObject, object), FloatTween>();

        // A new tween with the same key on the same object replaces the running one.
        public static FloatTween Tween(this GameObject obj, object key, float start, float end, float duration, Func<float, float> scaleFunc, Action<FloatTween> progress)
        {
            if (_running.TryGetValue((obj, key), out FloatTween previous))
                previous.Stop(TweenStopBehavior.DoNotModify);
            FloatTween tween = new FloatTween();
            _running[(obj, key)] = tween;
            // Stepped from this frame on, as by the library's own Update running after the scripts'.
            EngineLoop.StartRoutine(null, tween.Run(obj, start, end, duration, scaleFunc, progress)).frame--;
            return tween;
        }
    }
}
