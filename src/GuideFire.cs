/*
 * Only an instance flagged isLight reacts to Fire, lighting through the base logic and then
 * dispatching the guide step event; its FireNearActor buffs every room unit near it, at most once
 * per intervalTime.
 */
using UnityEngine;

public class GuideFire : BurnItem
{
    public bool isLight;

    protected override void Awake()
    {
        base.Awake();

        isFire = !isLight;
    }

    public override void Fire()
    {
        if (isLight)
        {
            base.Fire();
            EventSystem.DispatchEvent(EventType.UpdateGuideStep, GuideStepEnum.OpenDoor);
        }
    }

    protected override void FireNearActor()
    {
        if (Time.time > damageTime)
        {
            damageTime = Time.time + intervalTime;
            for (int i = 0; i < mapRoom.allUnits.Count; i++)
            {
                Actor item = mapRoom.allUnits[i];
                // Distance is measured to the unit's collider edge: a unit 1.5 away with radius
                // 0.5 counts as 1.0 and is buffed only if textSize exceeds 1.0.
                if ((item.currPos - transform.position).magnitude - item.circleCollider2D.radius < MapManager.textSize * 1)
                {
                    item.AddBuff(null, "10103", "100000");
                }
            }
        }
    }

    public override void FireOver()
    {

    }
}
