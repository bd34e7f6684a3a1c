/*
 * A collectable star that lies on the arena once killed. On the host, each frame it looks for the
 * nearest living actor within 0.2 units. That actor gets the buff named by the config
 * ParameterValue, and the star is then destroyed on every client.
 */
using UnityEngine;

public class ArenaStar : Monster
{
    public GameObject lifeObj;
    public GameObject deathObj;
    protected override void Update()
    {
        base.Update();
        // Only the host resolves pickup, so one actor at most gets the buff. The check repeats
        // every frame until someone comes close.
        if (isDead && !ArenaStatus.isResult && NetProxy.isHosting)
        {
            Actor actor = null;
            var distance = float.MaxValue;
            foreach (var item in NetProxy.actorDatas)
            {
                if (item.Value.actor.isDead)
                    continue;

                var d = Vector2.Distance(currPos, item.Value.actor.currPos);
                if (d < 0.2f)
                {
                    if (actor == null || d < distance)
                    {
                        actor = item.Value.actor;
                        distance = d;
                    }
                }
            }

            if (actor != null)
            {
                NetSend.AddBuff(actor.uid, actorData.cfgVo.ParameterValue.ToString(), "0|0|0|0|0");
                NetSend.DestroyItem(uid);
                Destroy(gameObject);
            }
        }
    }

    public override void DamageDie()
    {
        base.DamageDie();

        lifeObj.SetActive(false);
        deathObj.SetActive(true);
    }
}
