/// <summary>
/// Kinds of SkillLevelVo.ComboType. 0 is a plain skill and SkillCFG's combo rows count their elements
/// (1 to 3); ComboOnlyPlayer marks a skill in an actor's list that only the player side casts, so the
/// AI never picks it.
/// </summary>
public enum ComboType
{
    ComboOnlyPlayer = 4,
}
