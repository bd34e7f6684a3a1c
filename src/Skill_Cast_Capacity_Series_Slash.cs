using UnityEngine;
using UnityEngine.UI;

/*
* 蓄力剑气连击
*/
public class Skill_Cast_Capacity_Series_Slash : Skill_Capacity
{
    protected override void UpdateMagic()
    {
        base.UpdateMagic();
        // Once charged, fires every Interval seconds, with damageTime holding the next allowed
        // time.
        if (capacityFull)
        {
            if (Time.time > damageTime)
            {
                damageTime = Time.time + skillVo.Interval;
                ExecuteAttack();
            }
        }
    }
    /// <summary>
    /// 高速施放
    /// </summary>
    protected override void ExecuteAttack() {
        // Does nothing until the effect assets finish loading.
        if(!isLoadAllAssets) return;
        // Spawns slightly ahead of the attack point along the aim.
        Vector3 castPos=(Vector3)((Vector2)caster.attackPos.position+attackDirect.normalized*0.04f);
        if (magicRes.ContainsKey("CastEffect"))
        {
            Destroy(Instantiate(magicRes["CastEffect"], castPos, Quaternion.identity), 2);
        }
        GameObject go=new GameObject();
        go.transform.position = castPos;
        go.AddComponent<Cast_Line_Normal>().SetData(caster, skillVo, attackDirect, magicRes);
        // An AI caster fires once, from Attack, and the skill ends there; a player's keeps firing
        // each Interval until the release's Duration runs out.
        if (caster.isAI)
        {
            Destroy(gameObject);
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();

    }
}
