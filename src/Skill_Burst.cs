/*
 * Spawns SkillValue1 Burst objects at the caster's position, each given the skill data, a zero
 * direction and the loaded effects, then removes itself at once.
 */
using UnityEngine;

/*
* 爆发
*/
public class Skill_Burst : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();
        caster.animationManager.Play(AnimationName.Skill_Attack1);
        for (int i = 0; i < skillVo.SkillValue1; i++)
        {
            GameObject go = new GameObject();
            go.transform.position = caster.transform.position;
            go.AddComponent<Burst>().SetData(caster, skillVo, Vector2.zero, magicRes, 0f);
        }
        Destroy(gameObject);
    }
}
