/// <summary>
/// Timed area blast: setup spawns the main effect for three seconds and schedules this object's
/// destruction after the skill's Duration. The damage itself runs from OnDestroy, so destroying the
/// object early also sets it off, followed by the optional sub effect.
/// </summary>
public class Bomb : MagicEffectBase
{
    public override void SetData(Actor caster_, SkillLevelVo skillVo_, UnityEngine.Vector2 direct_, System.Collections.Generic.Dictionary<string, UnityEngine.GameObject> magicRes_, float addPower_ = 0f)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);
        UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(magicRes["MainEffect"], transform.position, UnityEngine.Quaternion.identity), 3);
        UnityEngine.Object.Destroy(gameObject, skillVo_.Duration);
    }

    private void OnDestroy()
    {
        DamageTarget();
        if (magicRes.ContainsKey("SubEffect"))
        {
            UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(magicRes["SubEffect"], transform.position, UnityEngine.Quaternion.identity), 2);
        }
    }

    private void DamageTarget()
    {
        // Radius is DamageRange scaled by map text size, and each actor found gets knockback
        // pointing away from the blast centre.
        var list = CommonUtil.DamageList(caster, skillVo, transform.position, skillVo.DamageRange * MapManager.textSize);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].ReduceHp(caster, skillVo, (list[i].transform.position - transform.position).normalized);
        }
    }
}
