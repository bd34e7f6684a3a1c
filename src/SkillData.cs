/// <summary>
/// Pairs a skill level config row with a float cooldown field.
/// </summary>
public class SkillData
{
    public float cdTime;
    public SkillLevelVo skillVo;

    public SkillData(SkillLevelVo vo)
    {
        skillVo = vo;
    }
}
