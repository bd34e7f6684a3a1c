/// <summary>
/// Holds a type id, count and weight; the constructor leaves rate at 0.
/// </summary>
public class RandomLevel
{
    public uint type;
    public int num;
    public int weight;
    public int rate;

    public RandomLevel(uint t, int n, int w)
    {
        type = t;
        num = n;
        weight = w;
    }
}
