/// <summary>
/// Holds one current state and advances it once per Process call. If the state returns null, it is
/// exited and the machine ends. If it returns itself, it stays without re-entering. Any other state
/// causes the old one to exit and the new one to enter.
/// </summary>
public class StateMachine
{
    private State _current;

    private State CurrentState => _current;
    private bool HasEnded => _current == null;

    public StateMachine(State initialState)
    {
        _current = initialState;
        // A null initial state leaves the machine ended from the start, so Process does nothing.
        if (_current == null)
        {
            return;
        }

        _current.Enter();
    }

    public void Process()
    {
        if (_current == null)
        {
            return;
        }

        SetNext(_current.Process());
    }

    private void SetNext(State next)
    {
        if (next == null)
        {
            _current.Exit();
            _current = null;
            return;
        }

        // If it's the same state.
        if (next == _current)
        {
            return;
        }

        _current.Exit();

        _current = next;
        _current.Enter();
    }

    public override string ToString()
    {
        return $"StateMachine (processing '{_current?.GetType().Name ?? "-"}')";
    }
}
