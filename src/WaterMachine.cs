/*
 * A trap that applies skillVo as a buff, with a null source, to any Actor entering its trigger. It
 * destroys itself and itemFX when an object on a layer LayerUtil.IsNotAvailable reports on comes
 * within 0.1 units of its centre.
 */
using UnityEngine;
using DG.Tweening;

public class WaterMachine : HuntingTrap
{
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if(LayerUtil.IsNotAvailable(collision.gameObject.layer) && Vector2.Distance(collision.transform.position, transform.position) < 0.1f)
        {
            Destroy(itemFX);
            Destroy(gameObject);
        }else
        {
            Actor actor = collision.GetComponent<Actor>();
            if(actor != null)
            {
                actor.AddBuff(null, skillVo);
            }
        }
    }
}
