/*
 * Turns the hunting trap into a cleansing point: any friendly actor touching it loses all its
 * buffs, and the trap is not used up by that. It removes itself and its effect object only when a
 * collider on an unavailable layer lies within 0.1 of its center.
 */
using UnityEngine;

public class PureMachine : HuntingTrap
{
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer.IsNotAvailable() && Vector2.Distance(collision.transform.position, transform.position) < 0.1f)
        {
            Destroy(itemFX);
            Destroy(gameObject);
        }
        else
        {
            Actor target = collision.GetComponent<Actor>();
            if (target != null)
            {
                if (CommonUtil.IsFriend(target, caster))
                {
                    target.RemoveAllBuff();
                }
            }
        }
    }
}
