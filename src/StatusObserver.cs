using System;

/// <summary>
/// Wraps an enum value. On assignment of a different value, it stores the new value, then calls
/// OnChanged with the old and new values if a callback is attached. Assigning an equal value does
/// nothing.
/// </summary>
public class StatusObserver<T> where T : Enum
{
    public delegate void OnChangedCallback(T oldStatus, T newStatus);
    public OnChangedCallback OnChanged;

    private T _status;

    public T Status
    {
        get => _status;
        set
        {
            if (_status.Equals(value))
            {
                return;
            }
            T oldStatus = _status;
            _status = value;

            if (OnChanged == null)
            {
                return;
            }

            OnChanged(oldStatus, _status);
        }
    }

    public StatusObserver(T defaultStatus)
    {
        _status = defaultStatus;
    }
}
