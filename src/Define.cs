public class Define 
{
    /// <summary>
    /// This is a static field, not a const, so callers read it at run time.
    /// </summary>
    public static uint Version = 14;
}
