/// <summary>
/// Base state with no-op Enter and Exit; returning itself from Process keeps it current.
/// </summary>
public class State
{
    public virtual void Enter() { }
    public virtual State Process() { return this; }
    public virtual void Exit() { }
}
