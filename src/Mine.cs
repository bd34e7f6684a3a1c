/// <summary>
/// The mine Skill_Place_Mine lays: a PondMine, which the first damageable actor to touch sets off into a patch of
/// the skill's terrain (SkillSubType: fire, water, mud or an element pond).
/// </summary>
public class Mine : PondMine
{
}
