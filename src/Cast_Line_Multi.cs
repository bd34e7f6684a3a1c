/// <summary>
/// Straight bullet that freezes on its first actor hit. It then strikes that actor SkillValue2
/// times, at least once, every Interval before disposing, and unlike the follow variant it never
/// heals the caster.
/// </summary>
public class Cast_Line_Multi : Cast_Line_Normal
{
    protected bool isMultDamage;     //只结算一次 

    protected override void Update()
    {
        if (isMultDamage)
        {
            return;
        }
        base.Update();
    }

    protected override void TargetDamage(Actor actorObject)
    {
        if (isMultDamage)
        {
            return;
        }
       
        isMultDamage = true;
        StartCoroutine(DoDamage_(actorObject));
    }
    private System.Collections.IEnumerator DoDamage_(Actor actorObject)
    {
        // SkillValue2 2 with Interval 1 gives strikes at 0 and 1 s and destruction at 2 s.
        uint count = (uint)UnityEngine.Mathf.Max(1, skillVo.SkillValue2);
        while (count > 0)
        {
            if (magicRes.ContainsKey("HitEffect"))
            {
                UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(magicRes["HitEffect"], actorObject.transform.position, UnityEngine.Quaternion.identity), 2);
            }
            actorObject.ReduceHp(caster, skillVo, (actorObject.currPos - transform.position).normalized, addPower);
            yield return new UnityEngine.WaitForSeconds(skillVo.Interval);
            count--;
        }
        Dispose(true);
    }

    protected override void Dispose(bool bol = false)
    {
        // The parameterless Dispose from Shoot is ignored so the bullet stays until the coroutine
        // or timeout passes true.
        if (bol)
        {
            base.Dispose(bol);
        }
    }
}
