/*
 * Tilts a platform target about its x axis to a fixed angle, or back to level, by running one
 * real-time rotation coroutine at a time. LeanForward, LeanBackward and Flatten stop any motion
 * still running when the status is not Done. Each then starts a new motion from the current
 * rotation and records it in a StatusObserver whose change callback is exposed. The coroutine sets
 * Done when the motion ends.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class PlatformLeaning : MonoBehaviour
{
    #region FIELDS


    [SerializeField]
    [Tooltip("The object used to manipulate the MotionVR.")]
    private Transform _platformTarget;


    /// <summary>
    /// Handle to the running motion, kept so it can be stopped; reset to null when the motion
    /// finishes.
    /// </summary>
    private Coroutine _leaningCoroutine = null;


    private StatusObserver<StatusType> _status = new StatusObserver<StatusType>(StatusType.Done);

    public StatusObserver<StatusType>.OnChangedCallback OnStatusChanged
    {
        get
        {
            return _status.OnChanged;
        }
        set
        {
            _status.OnChanged = value;
        }
    }

    public float Current
    {
        get
        {
            // Folds the Euler x angle into a tilt magnitude, so 352 becomes 8 and forward and
            // backward tilts read the same.
            float result = _platformTarget.localRotation.eulerAngles.x;
            return result < 180.0f ? result : 360.0f - result;
        }
    }

    public StatusType Status
    {
        get
        {
            return _status.Status;
        }
    }

    #endregion (FIELDS)


    #region METHODS


    public enum StatusType
    {
        LeaningForward,
        LeaningBackward,
        Flattening,
        Done
    }


    public void LeanForward(float leanTransitionDuration = 0.4f)
    {
        Lean(8.0f, leanTransitionDuration);
        _status.Status = StatusType.LeaningForward;
    }


    public void LeanBackward(float leanTransitionDuration = 0.4f)
    {
        Lean(-8.0f, leanTransitionDuration);
        _status.Status = StatusType.LeaningBackward;
    }


    private void Lean(float degrees, float leanTransitionDuration)
    {
        if (_status.Status != StatusType.Done)
            StopCoroutine(_leaningCoroutine);

        // The curve maps real time from now to now plus the duration onto progress 0 to 1, and the
        // target is a world rotation of the given degrees about x.
        _leaningCoroutine = StartCoroutine(LeanCoroutine(
            AnimationCurve.Linear(Time.realtimeSinceStartup, 0.0f, Time.realtimeSinceStartup + leanTransitionDuration, 1.0f), 
            _platformTarget.rotation, 
            Quaternion.Euler(degrees, 0.0f, 0.0f)
        ));
        
    }


    public void Flatten()
    {
        if (_status.Status != StatusType.Done)
            StopCoroutine(_leaningCoroutine);

        // The more tilted is the bed, the more it takes time for the bed to go back. We want it to rotate at a constant relative speed relatively to its tilt.
        float currentX = _platformTarget.rotation.eulerAngles.x;
        float currentXNormalized = currentX <= 180.0f ? currentX : 360.0f - currentX;
        // A tilt of 8 degrees gives 2 seconds, which is 4 degrees per second.
        float transitionDuration = currentXNormalized / 4.0f;

        // Set before the motion starts, since a level platform ends it, and sets Done, at once.
        _status.Status = StatusType.Flattening;

        _leaningCoroutine = StartCoroutine(LeanCoroutine(
            AnimationCurve.Linear(Time.realtimeSinceStartup, 0.0f, Time.realtimeSinceStartup + transitionDuration, 1.0f), 
            _platformTarget.rotation, 
            Quaternion.identity
        ));
    }

    
    private IEnumerator LeanCoroutine(AnimationCurve progressCurve, Quaternion start, Quaternion end)
    {
        float endTime = progressCurve.keys.Last().time;

        float time;
        // Progress is read from the real-time clock on each pass, so Time.timeScale does not
        // change the speed of the motion.
        for (time = Time.realtimeSinceStartup; time < endTime; time = Time.realtimeSinceStartup)
        {
            _platformTarget.rotation = Quaternion.Lerp(start, end, progressCurve.Evaluate(time));
            yield return new WaitForSecondsRealtime(0.011111111f);
        }

        // Snaps to the curve's final value so the motion ends exactly on the end rotation.
        _platformTarget.rotation = Quaternion.Lerp(start, end, progressCurve.Evaluate(endTime));

        _leaningCoroutine = null;
        _status.Status = StatusType.Done;
    }


    void OnDestroy()
    {
        // Stops a motion still running when the component is destroyed.
        if (_status.Status != StatusType.Done)
            StopCoroutine(_leaningCoroutine);
    }


    #endregion (METHODS)
}
