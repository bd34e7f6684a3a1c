/*
 * A bubble projectile that first drifts to a random nearby offset over 0.3 to 0.5 seconds via
 * DOTween. After that it creeps each frame toward an enemy, searched for again once per second, or
 * along its initial offset when no live target exists. On touching a wall, or a live enemy other
 * than the caster, it deals damage (enemies only), spawns a hit effect removed after 2 seconds and
 * destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class WaterBubble : MagicEffectBase
{
    public GameObject effect;
    public GameObject hitEffect;

    private bool ready = false;
    private float findTime;
    private Actor target = null;

    private void Start()
    {
        GameObject.Instantiate(effect, transform);
    }

    private void Update()
    {
        if (!ready) return;

        if (Time.time > findTime)
        {
            // The search is throttled to once per second. It centres on the caster's position, not
            // the bubble's, within ShotRange scaled by MapManager.textSize.
            findTime = Time.time + 1f;
            target = CommonUtil.FindEnemy(caster, caster.transform.position, skillVo.ShotRange * MapManager.textSize, null);
        }
        if (target != null && !target.isDead)
        {
            // Moves a fixed 0.005 units per frame, so travel speed depends on frame rate.
            transform.position = transform.position + (target.currPos - transform.position).normalized * 0.005f;
        }
        else
        {
            transform.position = transform.position + ((Vector3)direct).normalized * 0.005f;
        }
    }

    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);

        //Init position
        float time = MathUtil.Range(0.3f, 0.5f, MathRandomEnum.Magic);
        float posx = MathUtil.Range(-0.2f, 0.2f, MathRandomEnum.Magic);
        float posy = MathUtil.Range(-0.2f, 0.2f, MathRandomEnum.Magic);
        Vector3 initPos = transform.position;
        // direct is overwritten with the random offset, so later straight drift follows this
        // offset rather than the direction passed in.
        this.direct = new Vector3(posx, posy);
        Vector3 pos = initPos + (Vector3)this.direct;

        DOTween.To(() => { return initPos; }, (p) => { transform.position = p; }, pos, time).onComplete = delegate ()
        {
            // Movement in Update starts only after the spawn tween finishes.
            ready = true;
        };
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A wall skips the damage step but still reaches the hit effect and destruction below.
        if (LayerUtil.IsWall(collision.gameObject.layer))
        {
        }
        else
        {
            Actor enemy = collision.GetComponent<Actor>();
            // A dead or immune actor, or the caster, is ignored, and the bubble survives.
            if (enemy == null || enemy.isDead || enemy.isImmune || enemy == caster)
            {
                return;
            }
            enemy.ReduceHp(caster, skillVo, Vector2.zero);
        }

        Object.Destroy(Object.Instantiate(hitEffect, transform.position, Quaternion.identity), 2f);
        Object.Destroy(gameObject);
    }
}
