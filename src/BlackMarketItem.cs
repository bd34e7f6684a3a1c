/*
 * Acts as one purchasable stall slot: it shows the item icon and price digits, and competes with
 * other scene items to be the single active action target. Every eighth frame it checks the
 * player's distance. Within reach and closer than the current target, it takes over actionItem and
 * announces a buy action. When the player walks away or the slot is disabled, it releases the
 * target and announces no action.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlackMarketItem : SceneBase {
    public SpriteRenderer icon;
    public SpriteRenderer money;
    public List<SpriteRenderer> costNum;
    public Grid costGrid;

    public ItemVo itemVo;
    public uint itemNum;

    protected override void OnDisable() {
        CancelAction();
    }

    protected override void Update() {
        if(GameData.frameCount % 8 != 0 || GameData.myself == null) return;
        // Distance is measured to the slot's edge by subtracting size; more than 0.1 past that
        // edge counts as out of reach.
        if(Vector2.Distance(transform.position, GameData.myself.currPos) - size > 0.1f) {
            if(actionItem == this) {
                CancelAction();
            }
            return;
        }
        // Takes over when nothing is active or the current target's edge is farther away than this
        // one's; the old target is cancelled first so it sends its own clear event.
        if(actionItem == null || Vector2.Distance(actionItem.transform.position, GameData.myself.currPos) - actionItem.size > Vector2.Distance(transform.position, GameData.myself.currPos) - size) {
            if(actionItem != null) {
                actionItem.CancelAction();
            }
            actionItem = this;
            EventSystem.DispatchEvent(EventType.ActionEvent, new object[] { SceneEventType.BlackShopBuy, this });
        }
    }

    public void SetData(ItemVo itemVo_, uint itemNum_) {
        itemVo = itemVo_;
        itemNum = itemNum_;
        Singleton<ResourceManager>.Instance.LoadItemIcon(itemVo.ItemIcon, s => {
            icon.sprite = s;
        });
        string costText = itemVo.Price.ToString();
        for(int j = 0; j < costNum.Count; j++) {
            costNum[j].gameObject.SetActive(false);
        }
        // One sprite per price digit, e.g. price 250 enables three sprites showing 2, 5 and 0;
        // index is copied so each callback fills its own sprite.
        for(int j = 0; j < costText.Length; j++) {
            costNum[j].gameObject.SetActive(true);
            int index = j;
            Singleton<ResourceManager>.Instance.LoadItemIcon("1xNumber_" + costText[j], s => {
                costNum[index].sprite = s;
            });
        }
        costGrid.ResetPosition();
    }

    public override void CancelAction() {
        // Only the active target clears the shared slot, so cancelling an item that is not active
        // sends nothing.
        if(actionItem == this) {
            actionItem = null;
            EventSystem.DispatchEvent(EventType.ActionEvent, new object[] { SceneEventType.None });
        }
    }

    protected override void OnDestroy() {
        // Removes itself from the parent market's list so UpdateShop does not address a destroyed
        // slot.
        BlackMarket temp = GetComponentInParent<BlackMarket>();
        if(temp != null) {
            temp.blackMarketList.Remove(this);
        }
    }
}
