/*
 * A trap that stays idle until a damageable actor touches it. From then on it damages every actor
 * that CommonUtil.DamageList returns within DamageRange*textSize, once per Interval, until
 * Duration ends. Touching an unavailable layer removes it at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerRange : MagicEffectBase
{
    /// <summary>
    /// Time of the next pulse; it starts at 0, so the first pulse fires on the first frame after
    /// arming.
    /// </summary>
    private float damageTime;
    private bool isReady;

    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);

        var rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        rigidbody2D.bodyType = RigidbodyType2D.Kinematic;

        var collider2D = gameObject.AddComponent<CircleCollider2D>();
        collider2D.isTrigger = true;
        collider2D.radius = 0.05f;
        
        GameObject go = Instantiate(magicRes["MainEffect"], transform);

        Destroy(gameObject, skillVo.Duration);
    }

    private void Update()
    {
        if (isReady && Time.time > damageTime)
        {
            // The next pulse is counted from now: with Interval 1, arming at 3.2 gives pulses near
            // 3.2, 4.2 and 5.2.
            damageTime = Time.time + skillVo.Interval;

            DamageRange();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer.IsNotAvailable())
        {
            Destroy(gameObject);
        }
        else
        {
            Actor target = collision.GetComponent<Actor>();
            if (CommonUtil.CanDamage(caster, target, skillVo))
            {
                // Arming is one-way; later contacts do not restart the timer.
                isReady = true;
            }
        }
    }

    private void DamageRange()
    {
        List<Actor> damageList = CommonUtil.DamageList(caster, skillVo, transform.position, skillVo.DamageRange * MapManager.textSize);

        for (int i = damageList.Count - 1; i > -1; i--)
        {
            if (magicRes.ContainsKey("HitEffect"))
            {
                Destroy(Instantiate(magicRes["HitEffect"], damageList[i].currPos, Quaternion.identity), 2.0f);
            }

            damageList[i].ReduceHp(caster, skillVo, (damageList[i].transform.position - transform.position).normalized, 0);
        }
    }
}
