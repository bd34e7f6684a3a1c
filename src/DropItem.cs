using UnityEngine;

/// <summary>
/// Something lying on the ground: a chest (dropVo) that opens when the hero reaches it, or an item
/// (itemVo, dropNum of it) that the hero picks up by walking onto it: one that comes to lie within the hero's reach
/// (dropped at its feet) waits until the hero has stepped off it and comes back.
/// </summary>
public class DropItem : SceneBase
{
    [HideInInspector]
    public DropVo dropVo;
    [HideInInspector]
    public ItemVo itemVo;
    [HideInInspector]
    public uint dropNum;

    // The element drop whose tip shows, one at a time.
    private static DropItem tipItem;

    private bool isOpen;
    // Where the hero stood at the last look.
    private Vector3? heroPos;

    protected override void Update()
    {
        if (GameData.frameCount % 8 != 0 || GameData.myself == null || GameData.myself.isDead || isOpen)
        {
            return;
        }
        if (itemVo != null && itemVo.Type == (uint)ItemType.Element)
        {
            ShowTip(!GameData.myData.elements.Contains(itemVo.SubType) && Vector2.Distance(transform.position, GameData.myself.currPos) < size + 0.5f);
        }
        bool cameNear = heroPos.HasValue && Vector2.Distance(transform.position, heroPos.Value) > size + 0.1f;
        heroPos = GameData.myself.currPos;
        if (Vector2.Distance(transform.position, GameData.myself.currPos) > size + 0.1f)
        {
            return;
        }
        if (dropVo != null)
        {
            // Single player opens it here; in a room every client opens it when the request comes back.
            if (NetProxy.isMultPlayer)
            {
                isOpen = true;
                NetSend.OpenDropBox(uid);
            }
            else
            {
                OpenBox();
            }
        }
        else if (itemVo != null && cameNear)
        {
            PickUp();
        }
    }

    /// <summary>
    /// Opens the chest: its effect plays, the drop is rolled (by the host in a room) and the chest goes.
    /// </summary>
    public void OpenBox()
    {
        isOpen = true;
        if (!string.IsNullOrEmpty(dropVo.BoxOpenEffect))
        {
            SkillManager.ShowEffect(transform.position, dropVo.BoxOpenEffect, 2);
        }
        if (!NetProxy.isMultPlayer || NetProxy.isHosting)
        {
            Singleton<MapManager>.Instance.RandomDrop(dropVo.Id, transform.position, true, true, true);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Money goes to the purse, an element to the hero's elements (the oldest of three makes room), a red bead
    /// (auto pick-up) heals by its ParamValue, a key goes through ItemUtil.GetKey, any other item through ItemUtil.GetItem.
    /// </summary>
    private void PickUp()
    {
        isOpen = true;
        if (itemVo.Type == (uint)ItemType.Money)
        {
            DataManager.AddGoldCoin(dropNum);
        }
        else if (itemVo.Type == (uint)ItemType.Element)
        {
            if (GameData.myData.elements.Contains(itemVo.SubType))
            {
                isOpen = false;
                return;
            }
            if (GameData.myData.elements.Count >= 3)
            {
                GameData.myData.elements.RemoveAt(0);
            }
            GameData.myData.elements.Add(itemVo.SubType);
            DataManager.SetElements(GameData.myData.elements);
            SkillManager.LoadAllSkill(GameData.myData.cfgId, GameData.myData.elements);
            EventSystem.DispatchEvent(EventType.UpdateElement);
        }
        else if (itemVo.Type == (uint)ItemType.AutoPickUp)
        {
            GameData.myself.AddHpByRedBead(uint.Parse(itemVo.ParamValue) * dropNum);
        }
        else if (itemVo.Type == (uint)ItemType.Key)
        {
            ItemUtil.GetKey(itemVo.Id);
        }
        else
        {
            ItemUtil.GetItem(itemVo, dropNum);
        }
        if (NetProxy.isMultPlayer)
        {
            NetSend.DestroyItem(uid);
        }
        Destroy(gameObject);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        ShowTip(false);
    }

    /// <summary>
    /// An element the hero lacks shows, while the hero is near, what taking it would make with the elements
    /// held now (ElementTip).
    /// </summary>
    private void ShowTip(bool near)
    {
        if (near && (tipItem == null || tipItem == this))
        {
            tipItem = this;
            Singleton<MainUI>.Instance.elementTip.ShowTip(transform, itemVo.SubType);
        }
        else if (!near && tipItem == this)
        {
            tipItem = null;
            Singleton<MainUI>.Instance.elementTip.HideTip();
        }
    }
}
