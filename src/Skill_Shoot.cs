/*
 * A burst-fire shot: StartMagic makes the caster visible and vulnerable, reads the shot count from
 * SkillValue1, hooks ExecuteAttack into caster.executeAttack, and sets isReady after ReadyTime.
 * While shots remain, UpdateMagic plays the attack animation once per Interval. Each time the
 * caster invokes ExecuteAttack, it spawns a Cast_Line_Normal projectile at caster.attackPos.
 */
using UnityEngine;

public class Skill_Shoot : MagicBase
{
    private int num;

    protected override void StartMagic()
    {
        base.StartMagic();
        // 设置角色的状态
        caster.isImmune = false;
        caster.SetVisible(true);
        num = (int)skillVo.SkillValue1;
        caster.executeAttack = ExecuteAttack;
        caster.animationManager.Play(AnimationName.Skill_Attack1_Ready);
        if (this.magicRes.ContainsKey("PreEffect"))
        {
            Destroy(GameObject.Instantiate(this.magicRes["PreEffect"], caster.currPos, Quaternion.identity), 2.0f);
        }
        Invoke("Attack", skillVo.ReadyTime);
    }

    private void Attack()
    {
        isReady = true;
    }

    protected override void UpdateMagic()
    {
        base.UpdateMagic();
        // 发射子弹
        if (isReady == true && num > 0 && Time.time > damageTime)
        {
            damageTime = Time.time + skillVo.Interval;
            caster.animationManager.Play(AnimationName.Skill_Attack1);
            // num drops when the animation starts. With SkillValue1 = 3, the third play leaves num
            // at 0, so the next ExecuteAttack schedules destruction.
            num--;
        }
    }

    private void ExecuteAttack()
    {
        // Projectiles receive magicRes, so none are spawned until all assets have loaded.
        if (false == isLoadAllAssets)
        {
            return;
        }
        if (num == 0)
        {
            GameObject.Destroy(this.gameObject, 0.5f);
        }
        GameObject effectCast = new GameObject();
        effectCast.transform.position = caster.attackPos.position;
        effectCast.AddComponent<Cast_Line_Normal>().SetData(caster, skillVo, attackDirect, this.magicRes);
    }
}
