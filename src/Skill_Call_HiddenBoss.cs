/*
 * After the wind-up, tops up the caster's pets toward SkillValue2 by adding at most SkillValue3
 * actors with config Id SkillValue1 at random spots within ShotRange. The object then removes
 * itself, whether or not any actor was made.
 */
using UnityEngine;

/*
* 召唤（隐藏Boss）
*/
public class Skill_Call_HiddenBoss : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();
        caster.animationManager.Play(AnimationName.Skill_Attack1_Ready);
        Invoke("Attack", skillVo.ReadyTime);
    }
    private void Attack()
    {
        if (caster.isDead)
        {
            Destroy(gameObject);
        }
        else
        {
            caster.animationManager.Play(AnimationName.Skill_Attack1);
            ExecuteAttack();
        }
    }
    private void ExecuteAttack()
    {
        // Counts every pet, not only those with the summoned Id.
        if (caster.pets.Count < skillVo.SkillValue2)
        {
            // count = min(SkillValue3, SkillValue2 - pets); with a cap of 5, 3 pets and
            // SkillValue3 of 4, two actors are summoned.
            int count = skillVo.SkillValue2 - caster.pets.Count >= skillVo.SkillValue3 ? (int)skillVo.SkillValue3 : (int)(skillVo.SkillValue2 - caster.pets.Count);
            for (int i = 0; i < count; i++)
            {
                Vector2 pos = MapManager.FindPosByRange((Vector2)caster.transform.position, skillVo.ShotRange * MapManager.textSize, 0f, MathUtil.GetRand(MathRandomEnum.Magic));
                Singleton<MapManager>.Instance.CreateActor((uint)skillVo.SkillValue1, pos, caster.campType, caster.mapRoom.roomId, caster.ownerId, caster.uid, skillVo.Duration, true);
                if (magicRes.ContainsKey("MainEffect"))
                {
                    Destroy(Instantiate(magicRes["MainEffect"], (Vector3)pos, Quaternion.identity), 0.5f);
                }
            }
        }
        Destroy(gameObject);
    }
}
