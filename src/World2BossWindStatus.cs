/// <summary>
/// Strength of the boss wind, weakest first; the bosses push the player harder at each level.
/// </summary>
public enum World2BossWindStatus
{
    Level1 = 0,
    Level2 = 1,
    Level3 = 2,
    Level4 = 3,
}
