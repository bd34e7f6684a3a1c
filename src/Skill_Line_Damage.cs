/*
 * Extends Skill_Capacity and plays the ready animation at start. When MagicDestory runs, it plays
 * the attack and spawns a rotated effect at the caster. It then turns this object into a small
 * kinematic trigger that moves toward a point ShotRange along attackDirect. Every actor other than
 * the caster that the trigger enters takes damage, and every SceneItem it enters breaks. The
 * object destroys itself on reaching the target point.
 */
using UnityEngine;

/// <summary>
/// 魔法 - 直线伤害
/// </summary>
public class Skill_Line_Damage : Skill_Capacity
{
    private CircleCollider2D collider2;
    private Vector3 targetPos;
    protected override void StartMagic()
    {
        base.StartMagic();
        caster.animationManager.Play(AnimationName.Skill_Attack1_Ready);
    }

    protected override void UpdateMagic()
    {
        base.UpdateMagic();

        if (isReady)
        {
            // Lerp covers 20% of the remaining distance each update, so the object slows near the
            // end. Starting 1 unit away, it comes within 0.01 after about 21 updates.
            if (Vector2.Distance(targetPos, transform.position) > 0.01f)
            {
                transform.position = Vector2.Lerp(transform.position, targetPos, 0.2f);
            }
            else
            {
                GameObject.Destroy(this.gameObject);
            }
        }
    }

    public override void MagicDestory()
    {
        base.MagicDestory();
        isReady = true;
        caster.animationManager.Play(AnimationName.Skill_Attack1);
        if (magicRes.ContainsKey("MainEffect"))
        {
            GameObject go = GameObject.Instantiate(magicRes["MainEffect"], caster.currPos, Quaternion.identity);
            ParticleSystem[] particles = go.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < particles.Length; i++)
            {
                ParticleSystem.MainModule main = particles[i].main;
                // Converts degrees to radians. The 0 to 180 angle from left becomes 180 to 360
                // when y is negative, so straight down gives 270 degrees.
                main.startRotation = 0.017453292f * ((attackDirect.y < 0) ? (360f - Vector2.Angle(attackDirect, Vector2.left)) : Vector2.Angle(attackDirect, Vector2.left));
            }
            // Facing right mirrors the effect 180 degrees around y, and z holds the angle from up.
            if (attackDirect.x > 0)
            {
                go.transform.eulerAngles = new Vector3(0, 180, Vector2.Angle(attackDirect.normalized, Vector2.up));
            }
            else
            {
                go.transform.eulerAngles = new Vector3(0, 0, Vector2.Angle(attackDirect.normalized, Vector2.up));
            }
        }
        transform.position = caster.currPos;
        targetPos = caster.transform.position + (Vector3)attackDirect * MapManager.textSize * skillVo.ShotRange;
        // The collider is added only when isDestory is false. Otherwise the object still moves to
        // targetPos but triggers nothing.
        if (!isDestory)
        {
            // A kinematic Rigidbody2D lets the trigger report contacts while it is moved by
            // setting its transform.
            gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            collider2 = gameObject.AddComponent<CircleCollider2D>();
            collider2.isTrigger = true;
            collider2.radius = 0.1f;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Actor actor = collision.GetComponent<Actor>();
        // The caster is skipped, and ReduceHp receives no direction here.
        if (actor != null && actor != caster)
        {
            actor.ReduceHp(caster, skillVo, Vector2.zero, 0);
        }
        SceneItem item = collision.GetComponent<SceneItem>();
        if (item != null)
        {
            // Checked separately from the actor, so a collider that has both an Actor and a
            // SceneItem is damaged and broken.
            item.Break();

        }
    }
}
