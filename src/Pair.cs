/// <summary>
/// Two values kept together; serialized as the JSON body of the sign-in request.
/// </summary>
public sealed class Pair<TFirst, TSecond>
{
    private TFirst _first;
    private TSecond _second;

    public Pair(TFirst first, TSecond second)
    {
        _first = first;
        _second = second;
    }

    public TFirst First
    {
        get => _first;
        set => _first = value;
    }

    public TSecond Second
    {
        get => _second;
        set => _second = value;
    }
}
