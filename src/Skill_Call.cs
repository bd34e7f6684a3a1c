/*
 * Summons the actor whose config Id is SkillValue1 at a random spot near the caster and keeps a
 * cap of SkillValue2 of that kind: when the cap is reached, the first one is destroyed before the
 * new one is made. AI casters wind up and summon through caster.executeAttack, while players
 * summon at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/*
* 召唤
*/
public class Skill_Call : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();
        List<Actor> sameList = caster.pets.Where(o => o.actorData.cfgVo.Id == (uint)skillVo.SkillValue1).ToList();
        if (sameList.Count >= (uint)skillVo.SkillValue2)
        {
            Destroy(sameList[0].gameObject);
        }
        if (caster.isAI)
        {
            caster.animationManager.Play(AnimationName.Skill_Attack1_Ready);
            Invoke("Attack", skillVo.ReadyTime);
        }
        else
        {
            ExecuteAttack();
        }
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
            caster.executeAttack = ExecuteAttack;
            // This object ends after Duration whether or not the caster fires executeAttack.
            Destroy(gameObject, skillVo.Duration);
        }
    }
    private void ExecuteAttack()
    {
        // The spot is searched within ShotRange*textSize of the caster, with textSize passed as
        // the third bound.
        Vector2 pos = MapManager.FindPosByRange((Vector2)caster.transform.position, skillVo.ShotRange * MapManager.textSize, MapManager.textSize, MathUtil.GetRand(MathRandomEnum.Magic));
        Singleton<MapManager>.Instance.CreateActor((uint)skillVo.SkillValue1, pos, caster.campType, caster.mapRoom.roomId, caster.ownerId, caster.uid, skillVo.Duration, true);
        if (magicRes.ContainsKey("MainEffect"))
        {
            Destroy(Instantiate(magicRes["MainEffect"], (Vector3)pos, Quaternion.identity), 1f);
        }
    }
}
