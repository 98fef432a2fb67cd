/// <summary>
/// One recorded sample: the time it was taken at, in seconds, and its value.
/// </summary>
public class RecordSample<T>
{
    public float Time { get; }
    public T Value { get; }

    public RecordSample(float time, T value)
    {
        Time = time;
        Value = value;
    }
}
