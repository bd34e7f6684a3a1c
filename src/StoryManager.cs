/// <summary>
/// 剧情管理器
/// </summary>
public class StoryManager : Singleton<StoryManager>
{
    public StoryManager()
    {

    }
}
