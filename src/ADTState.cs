/// <summary>
/// A state of the Adaptation Test, sharing its data with the other states.
/// </summary>
public abstract class ADTState : State
{
    protected ADTStateSharedData _sharedData;

    protected ADTState(ADTStateSharedData sharedData)
    {
        _sharedData = sharedData;
    }
}
