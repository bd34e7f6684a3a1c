/*
 * Makes the caster perform a chain of dashes. When MagicDestory runs, this object gets a kinematic
 * trigger collider and starts the first dash. Each dash picks a random damageable actor in range,
 * other than the one just hit, and tweens the caster toward it. A hit deals damage and starts the
 * next dash, while a wall contact destroys the object. The count field caps how many dashes run;
 * the caster is forbidden and its obstacle collider stays off until OnDestroy restores both.
 */
using DG.Tweening;
using UnityEngine;

public class Skill_Assault_Series_Capacity : Skill_Capacity
{
    private Vector2 direct;
    /// <summary>
    /// Actor hit most recently; it is removed from the candidate list so the next dash hops to a
    /// different actor.
    /// </summary>
    private Actor damageTarget;
    private ParticleSystem[] particles;
    /// <summary>
    /// Dashes still allowed, set from SkillValue1 truncated to int, e.g. 3.7 gives 3.
    /// </summary>
    private int count;
    protected override void StartMagic()
    {
        base.StartMagic();
        caster.animationManager.Play(AnimationName.Skill_Attack1_Ready);
    }
    protected override void UpdateMagic()
    {
        base.UpdateMagic();
        // Keeps the trigger collider on the moving caster so contacts are detected along the dash.
        transform.position = caster.transform.position;
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (LayerUtil.IsWall(collision.gameObject.layer))
        {
            Destroy(gameObject);
        }
        else
        {
            Actor temptActor = collision.gameObject.GetComponent<Actor>();
            if (CommonUtil.CanDamage(caster, temptActor, skillVo))
            {
                damageTarget = temptActor;
                Instantiate(magicRes["HitEffect"], temptActor.transform);
                temptActor.ReduceHp(caster, skillVo, (transform.position - temptActor.currPos).normalized);
                // Starting the next dash calls DOKill on the caster, so the running tween stops
                // before its onComplete can destroy this object.
                ExecuteAttack();
            }
        }
    }
    public override void MagicDestory()
    {
        base.MagicDestory();
        caster.isForbid = true;
        caster.obstacleCollider.enabled = false;
        // A Rigidbody2D is needed for trigger callbacks to fire; kinematic keeps physics from
        // pushing the object.
        gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        CircleCollider2D collider = gameObject.AddComponent<CircleCollider2D>();
        collider.isTrigger = true;
        collider.offset = new Vector2(0, 0.04f);
        collider.radius = 0.08f;
        // Seeds the dash direction so the first dash has one even when no actor is in range.
        direct = attackDirect;
        if (magicRes.ContainsKey("MainEffect"))
        {
            mainEffect = Instantiate(magicRes["MainEffect"], caster.transform);
            particles = mainEffect.GetComponentsInChildren<ParticleSystem>();
        }
        count = (int)(skillVo.SkillValue1);
        ExecuteAttack();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        Destroy(mainEffect);
        caster.isForbid = false;
        caster.obstacleCollider.enabled = true;
    }
    protected override void ExecuteAttack()
    {
        if (count > 0)
        {
            count--;
            float range = skillVo.ShotRange * MapManager.textSize;
            var actors = CommonUtil.DamageList(caster, skillVo, caster.transform.position, range);
            actors.Remove(damageTarget);
            // Dashes if another actor is available or nothing has been hit yet. Otherwise the
            // current tween keeps running and its completion destroys the object.
            if (actors.Count > 0 || damageTarget == null)
            {
                direct = actors.Count > 0 ? (Vector2)(actors[MathUtil.Range(0, actors.Count, MathRandomEnum.Magic)].transform.position - caster.transform.position) : direct;
                caster.animationManager.Play(AnimationName.Skill_Attack1);
                // Facing follows the sign of attackDirect.x; x equal to 0 leaves facing and
                // particles unchanged.
                if(attackDirect.x > 0)
                {
                    caster.transform.eulerAngles = new Vector3(0, 0, 0);
                    if (particles != null)
                    {
                        for (int i = 0; i < particles.Length; i++)
                        {
                            var temptMain = particles[i].main;
                            temptMain.startRotation3D = true;
                            temptMain.startRotationY = Mathf.PI;
                        }
                    }
                }
                else if(attackDirect.x < 0)
                {
                    caster.transform.eulerAngles = new Vector3(0, 180, 0);
                    if (particles != null)
                    {
                        for (int i = 0; i < particles.Length; i++)
                        {
                            var temptMain = particles[i].main;
                            temptMain.startRotation3D = true;
                            temptMain.startRotationY = 0;
                        }
                    }
                }
                RaycastHit2D hit = Physics2D.Raycast(caster.transform.position, direct, range, LayerUtil.WallMasks());
                // A hit.point of zero is taken as "no wall": the dash then runs the full range.
                // Otherwise it stops 0.1 short of the wall, e.g. a wall 2 units away gives a 1.9
                // unit dash.
                Vector2 endPos = hit.point == Vector2.zero ? (Vector2)caster.transform.position + direct.normalized * range : hit.point - direct.normalized * 0.1f;
                float length = (endPos - (Vector2)caster.transform.position).magnitude;
                // Duration is length over three times BulletSpeed, e.g. 1.5 / (3 * 2) = 0.25
                // seconds.
                destroyTime = length / (3 * skillVo.BulletSpeed);
                caster.transform.DOKill();
                caster.transform.DOMove(endPos, destroyTime).SetEase(Ease.InOutCubic).onComplete = () => { Destroy(gameObject); };
            }
        }
        else
        {
            Destroy(gameObject);
        }
        
    }
}
