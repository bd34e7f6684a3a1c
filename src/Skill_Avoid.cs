/*
 * Dodge move that makes the caster immune and slides it a fixed step each update in a direction
 * built from the attacker's position. A trigger matching the caster's own trigger collider ends
 * the dodge on wall contact, and OnDestroy clears immunity and returns to Idle.
 */
using UnityEngine;

public class Skill_Avoid : MagicBase
{
    Vector2 direct;
    protected override void StartMagic()
    {
        base.StartMagic();
        transform.position = caster.transform.position;
        caster.animationManager.Play(AnimationName.Avoid);
        gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        CircleCollider2D collider = gameObject.AddComponent<CircleCollider2D>();
        collider.isTrigger = true;
        collider.radius = (caster.triggerCollider as CircleCollider2D).radius;
        collider.offset = (caster.triggerCollider as CircleCollider2D).offset;
        if (magicRes.ContainsKey("MainEffect"))
        {
            Instantiate(magicRes["MainEffect"]);
        }
        ExecuteAttack();
    }
    protected override void UpdateMagic()
    {
        base.UpdateMagic();
        // Step is 0.01 units per update regardless of frame time; only the direction's angle
        // matters after normalizing.
        caster.transform.position += ((Vector3)direct.normalized) * 0.01f;
        transform.position = caster.transform.position;
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (LayerUtil.IsWall(collision.gameObject.layer))
        {
            Destroy(gameObject);
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        caster.isImmune = false;
        caster.animationManager.Play(AnimationName.Idle);
    }
    protected void ExecuteAttack()
    {
        caster.isImmune = true;
        Vector2 dicrect = caster.transform.position - caster.beHitObject.transform.position;
        // Picks the side at random, 1 or -1, each about half the time.
        int rand = MathUtil.Range(0, 10000, MathRandomEnum.Magic) > 5000 ? 1 : -1;
        direct = new Vector2(-1 * rand * dicrect.y, rand * dicrect.x);
        // Example: caster at (1,0), attacker at origin, rand 1: dicrect (1,0), perpendicular
        // (0,1), result (-1,1), a diagonal combining sideways and toward-attacker components.
        direct = direct - dicrect;
    }
}
