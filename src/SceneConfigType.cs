/// <summary>
/// Const uint codes telling challenge scenes from arena scenes.
/// </summary>
public class SceneConfigType 
{
    public const uint Challenge = 1;
    public const uint Arena = 2;

}
