/*
 * On death it drops one of each market item at its position and clears the black-market enrage
 * flag.
 */
using UnityEngine;

public class BlackMarketMan : Monster
{
    protected override void Die()
    {
        base.Die();

        var marketItems = GetComponent<BlackMarketManAI>().marketItems;
        for (int i = 0; i < marketItems.Count; i++)
            MapManager.Instance.CreateDropItem(marketItems[i].Id, 1, transform.position, true);

        NetProxy.shortInfo.IsEnrageBlack = false;
    }
}
