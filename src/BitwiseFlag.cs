/// <summary>
/// Wraps an int and reads bit n through the indexer; for example FromInt(5)[2] is true.
/// </summary>
public class BitwiseFlag
{
    int value;

    public static BitwiseFlag FromInt(int number)
    {
        return new BitwiseFlag { value = number };
    }

    public bool this[int bit]
    {
        get { return (value & (1 << bit)) != 0; }
    }
}
