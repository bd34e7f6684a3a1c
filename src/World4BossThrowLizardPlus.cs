/// <summary>
/// Boss skill that, once its capacity is full, throws a LizardCage every Interval for as long as
/// this object lives.
/// </summary>
public class World4BossThrowLizardPlus : Skill_Capacity
{
    protected override void UpdateMagic()
    {
        base.UpdateMagic();
        if (capacityFull && UnityEngine.Time.time > damageTime)
        {
            damageTime = UnityEngine.Time.time + skillVo.Interval;
            ExecuteAttack();
        }
    }

    protected override void ExecuteAttack()
    {
        // Throws are skipped entirely until all assets have loaded.
        if (isLoadAllAssets == false)
        {
            return;
        }
        // The cage spawns 0.04 units from the attack point along attackDirect.
        UnityEngine.Vector3 createpos = (UnityEngine.Vector2)caster.attackPos.position + attackDirect.normalized * 0.04f;
        if (magicRes.ContainsKey("CastEffect"))
        {
            UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(magicRes["CastEffect"], createpos, UnityEngine.Quaternion.identity), 2);
        }
        var lizard = new UnityEngine.GameObject();
        lizard.transform.position = createpos;
        lizard.AddComponent<LizardCage>().SetData(caster, skillVo, attackDirect, magicRes);
    }
}
