public class Define 
{
    /// <summary>
    /// This is a static field, not a const, so callers read it at run time.
    /// </summary>
    public static uint Version = 14;

    /// <summary>
    /// The game server and the version file. Settable, so the start and the tests point them at this machine.
    /// </summary>
    public static string ServerHost = "203.0.113.10";
    public static ushort ServerPort = 9000;
    public static string VersionUrl = "https://elemental.example/version.txt";
}
