/// <summary>
/// The two phases of the World3 boss; the stages start at 0 like World2BossStatus, so a new boss is in
/// Stage1.
/// </summary>
public enum World3BossStatus
{
    Stage1 = 0,
    Stage2 = 1,
}
