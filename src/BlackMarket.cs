/*
 * Stocks a black-market stall with up to three items for the current world. A roll from 0 to 9999
 * is checked against the world's rate thresholds to choose a drop table. Entries the player may
 * not receive are removed from that table. Weighted rolls then pick distinct items until three are
 * chosen or none remain. The picks are sorted by price and bound with their counts to the stall
 * slots, and leftover slots are hidden.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BlackMarket : SceneItem {
    public List<BlackMarketItem> blackMarketList = new List<BlackMarketItem>();
    // Use this for initialization
    void OnEnable() {
        UpdateShop();
    }

    public void UpdateShop() {
        Debug.Log("currWorld " + Singleton<MapManager>.Instance.currWorld);
        BlackShopVo vo = BlackShopCFG.items[Singleton<MapManager>.Instance.currWorld.ToString()];
        string[] rates = vo.Rate.Split(',');
        string[] dropIds = vo.GoodsDrop.Split(',');
        string dropId = string.Empty;
        // Rates act as ascending cumulative thresholds: with "3000,10000", a roll of 4500 picks
        // the second drop id.
        int rate = MathUtil.Range(0, 10000, MathRandomEnum.BlackMarket);
        for(int i = 0; i < rates.Length; i++) {
            if(rate < int.Parse(rates[i])) {
                dropId = dropIds[i];
                break;
            }
        }
        //得到出售信息
        DropVo dropVo = DropCFG.items[dropId];
        List<string> itemNums = dropVo.Num.Split(',').ToList();
        List<string> items = dropVo.Reward.Split(',').ToList();
        List<string> weights = dropVo.Weights.Split(',').ToList();
        
        // Walks backwards so RemoveAt keeps earlier indices valid, and removes from all three
        // lists together so they stay aligned.
        for(int i = items.Count - 1; i > -1; i--) {
            ItemVo itemVo;
            if(ItemCFG.items.TryGetValue(items[i], out itemVo)) {
                //不需要出道具的地方处理
                if(NetProxy.isMultPlayer) {
                    // In multiplayer, treasure items stay only if the session has unlocked them;
                    // otherwise DataManager.CanDrop decides.
                    if(itemVo.IsTreasure == 1 && !NetProxy.unlockItems.Contains(itemVo.Id)) {
                        items.RemoveAt(i);
                        itemNums.RemoveAt(i);
                        weights.RemoveAt(i);
                    }
                }
                else {
                    if(!DataManager.CanDrop(itemVo)) {
                        items.RemoveAt(i);
                        itemNums.RemoveAt(i);
                        weights.RemoveAt(i);
                    }
                }
            }
        }

        List<string> itemIds = new List<string>();
        List<uint> num = new List<uint>();
        // Loops until three distinct items are picked, or no unpicked non-empty entry is left.
        while(itemIds.Count < 3 && items.Exists(id => id != "0" && !itemIds.Contains(id))) {
            int choice = -1;
            int currHash = MathUtil.Range(0, 10000, MathRandomEnum.BlackMarket);
            int totalHash = 0;
            // Weights are summed along the way: with 2000 and 3000, a roll of 4000 passes the
            // first and lands on the second (4000 < 5000); a roll past the total leaves choice at
            // -1 and the loop rolls again.
            for(int i = 0; i < weights.Count; i++) {//贵重道具
                if(currHash < int.Parse(weights[i]) + totalHash) {//随机一定的概率决定给予的道具
                    choice = i;
                    break;
                }
                totalHash += int.Parse(weights[i]);
            }
            // Id "0" and repeats are skipped; a chosen entry leaves all three lists, so later
            // rolls use the reduced weights.
            if(choice != -1 && items[choice] != "0" && !itemIds.Contains(items[choice])) {
                itemIds.Add(items[choice]);
                items.RemoveAt(choice);
                num.Add(uint.Parse(itemNums[choice]));
                itemNums.RemoveAt(choice);
                weights.RemoveAt(choice);
            }
        }
        List<ItemVo> itemLists = new List<ItemVo>();
        itemIds.ForEach(id => {
            itemLists.Add(ItemCFG.items[id]);
        });
        itemLists.Sort(Sort);
        // Reorders the counts to follow the sorted items by looking up each id's position in the
        // pick order.
        num = itemLists.ConvertAll(vo => num[itemIds.IndexOf(vo.Id.ToString())]);

        for(int i = 0; i < blackMarketList.Count; i++) {
            if(i >= itemLists.Count) {
                blackMarketList[i].gameObject.SetActive(false);
            }
            else { 
                blackMarketList[i].gameObject.SetActive(true);
                blackMarketList[i].SetData(itemLists[i], num[i]);
            }
        }
    }

    int Sort(ItemVo a, ItemVo b) {
        // Orders by ascending price.
        return a.Price > b.Price ? 1 : -1;
    }
}
