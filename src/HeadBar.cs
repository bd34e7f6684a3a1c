using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bar over a unit's head (prefabs "ActorHeadBar" and, with energy, "PlayerHeadBar"), kept on the
/// unit's "HeadPos" child; it goes when the unit goes.
/// </summary>
public class HeadBar : MonoBehaviour
{
    public HpBar hpBar;
    private Transform target;

    public void SetTarget(Actor actor)
    {
        target = actor.transform.Find("HeadPos");
        if (target == null)
        {
            target = actor.transform;
        }
    }

    void LateUpdate()
    {
        if (target != null)
        {
            transform.position = CommonUtil.WorldToScreenPoint(target.position);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public virtual void UpdateHp(uint curr, uint max)
    {
        hpBar.SetValue(curr, max);
    }

    public virtual void UpdateEnergy(uint curr, uint max, List<uint> steps)
    {
    }

    public virtual void ShowNoEnergy(uint count)
    {
    }
}
