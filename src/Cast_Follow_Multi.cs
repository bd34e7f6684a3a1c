/// <summary>
/// Homing bullet that stops on its first actor hit. It then strikes that actor SkillValue2 times,
/// at least once, spaced by Interval, and heals the caster on each strike before disposing.
/// </summary>
public class Cast_Follow_Multi : Cast_Follow_Normal
{
    protected  bool isMultDamage;     //只结算一次 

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
        // SkillValue2 3 with Interval 0.5 gives strikes at 0, 0.5 and 1.0 s and disposal at 1.5 s;
        // a value of 0 or less still gives one strike.
        uint count = (uint)UnityEngine.Mathf.Max(1, skillVo.SkillValue2);
        while (count > 0)
        {
            if (magicRes.ContainsKey("HitEffect"))
            {
                UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(magicRes["HitEffect"], actorObject.transform.position, UnityEngine.Quaternion.identity), 2);
            }
            AddHp();
            actorObject.ReduceHp(caster, skillVo, (actorObject.currPos - transform.position).normalized, addPower);
            yield return new UnityEngine.WaitForSeconds(skillVo.Interval);
            count--;
        }
        Dispose(true);
    }

    protected override void Dispose(bool bol = false)
    {
        // Shoot's parameterless Dispose() is ignored so the bullet survives its hit; only
        // Dispose(true), from the coroutine or the flight timeout, destroys it.
        if (bol)
        {
            base.Dispose(bol);
        }
    }
}
