/*
 * Keeps the caster casting at targets for Duration. Each update looks for an enemy within
 * ShotRange, turns the caster toward it and, once per Interval, plays an up or down cast animation
 * with a matching attackPos. The caster's executeAttack hook, set to ExecuteAttack, spawns a
 * Cast_Line_Normal from attackPos.
 */
using UnityEngine;
public class Skill_Battery_Cast : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();
        // Delays the first cast by one second after the skill starts.
        damageTime = Time.time + 1f;
        caster.executeAttack = ExecuteAttack;
        Destroy(gameObject, skillVo.Duration);
    }
    protected override void UpdateMagic()
    {
        if (caster == null)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            target = CommonUtil.FindEnemy(caster, caster.transform.position, skillVo.ShotRange * MapManager.textSize);
        }
        if (target == null)
        {
            return;
        }
        else
        {
            attackDirect = (Vector2)(target.currPos - caster.transform.position);
            if (attackDirect.x > 0)
            {
                caster.transform.eulerAngles = new Vector3(0, 0, 0);
                
            }
            else if (attackDirect.x < 0)
            {
                caster.transform.eulerAngles = new Vector3(0, 180, 0);
            }
        }
        
        if (target != null && Time.time > damageTime)
        {
            damageTime = Time.time + skillVo.Interval;
            // Upward aim uses CastUp and a higher muzzle offset; zero or downward aim uses
            // CastDown.
            if (attackDirect.y > 0)
            {
                caster.animationManager.Play(AnimationName.CastUp);
                caster.attackPos.localPosition = new Vector3(0.126f, 0.233f, 0);
            }
            else
            {
                caster.animationManager.Play(AnimationName.CastDown);
                caster.attackPos.localPosition = new Vector3(0.161f, 0.1f, 0);
            }
        }
        // Re-aims from attackPos after it may have moved, so spawned lines start at the muzzle;
        // target is non-null here because null returned earlier.
        attackDirect = (Vector2)(target.currPos - caster.attackPos.position);
    }
    void ExecuteAttack()
    {
        // A separate GameObject carries each line, so it is not parented to this skill object.
        GameObject temptGo = new GameObject();
        temptGo.transform.position = caster.attackPos.position;
        temptGo.AddComponent<Cast_Line_Normal>().SetData(caster, skillVo, attackDirect, magicRes);
    }
    public override void MagicDestory()
    {
        base.MagicDestory();
        Destroy(gameObject);
    }
}
