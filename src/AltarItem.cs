/*
 * One altar offer: SetData shows an element item with its slot-level pips and a randomised price
 * drawn as digit sprites. Every eighth frame Update competes for the shared SceneBase.actionItem
 * slot, taking it from the current holder when the player is nearer to this item's edge and
 * dispatching AltarEvent. CancelAction, also run on disable, releases the slot and dispatches
 * None.
 */
using System.Collections.Generic;
using UnityEngine;

public class AltarItem : SceneBase
{
	public SpriteRenderer icon;

	public SpriteRenderer money;

	public List<SpriteRenderer> costNum;

	public Grid costGrid;

	public GameObject addIcon;

	public List<GameObject> type1;

	public List<GameObject> type2;

	public List<GameObject> type3;

	public ItemVo itemVo;

	public uint costMoney;

	protected override void OnDisable()
	{
		CancelAction();
	}

	protected override void Update()
	{
		if (GameData.frameCount % 8 != 0 || GameData.myself == null)
		{
			return;
		}
		// Distance minus size measures from the item's edge; more than 0.1 beyond it releases the
		// slot if held.
		if (Vector2.Distance(base.transform.position, GameData.myself.currPos) - size > 0.1f)
		{
			if (SceneBase.actionItem == this)
			{
				CancelAction();
			}
		}
		else if (SceneBase.actionItem == null || Vector2.Distance(SceneBase.actionItem.transform.position, GameData.myself.currPos) - SceneBase.actionItem.size > Vector2.Distance(base.transform.position, GameData.myself.currPos) - size)
		{
			// The old holder is cancelled first so only one item holds the slot, and listeners get
			// None before AltarEvent.
			if (SceneBase.actionItem != null)
			{
				SceneBase.actionItem.CancelAction();
			}
			SceneBase.actionItem = this;
			EventSystem.DispatchEvent(EventType.ActionEvent, SceneEventType.AltarEvent, this);
		}
	}

	public void SetData(ItemVo itemVo_, uint costType_)
	{
		itemVo = itemVo_;
		addIcon.SetActive(costType_ == 1);
		// Cost type 1 adds the sum of all element levels times parameter "26" to the price, e.g.
		// price 100, levels 5, parameter 10 gives 150 and a roll from 135 to 165; the +1 is needed
		// because the int Random.Range excludes its maximum.
		if (costType_ == 1)
		{
			uint levelSum = 0u;
			for (int i = NetProxy.shortInfo.ElementLevels.Count - 1; i > -1; i--)
			{
				levelSum += NetProxy.shortInfo.ElementLevels[i].Level;
			}
			costMoney = (uint)Random.Range((int)((itemVo_.Price + levelSum * uint.Parse(ParameterCFG.items["26"].Value)) * 0.9f), (int)((itemVo_.Price + levelSum * uint.Parse(ParameterCFG.items["26"].Value)) * 1.1f) + 1);
		}
		else
		{
			costMoney = (uint)Random.Range((int)(itemVo_.Price * 0.9f), (int)(itemVo_.Price * 1.1f) + 1);
		}
		// Each slot's level sets how many of its pips show, e.g. level 2 turns on the first two
		// objects of that list.
		uint elementLevel = DataManager.GetElementLevel(itemVo.SubType, 1u);
		uint elementLevel2 = DataManager.GetElementLevel(itemVo.SubType, 2u);
		uint elementLevel3 = DataManager.GetElementLevel(itemVo.SubType, 3u);
		for (int i = 0; i < type1.Count; i++)
		{
			type1[i].SetActive(elementLevel > i);
		}
		for (int j = 0; j < type2.Count; j++)
		{
			type2[j].SetActive(elementLevel2 > j);
		}
		for (int k = 0; k < type3.Count; k++)
		{
			type3[k].SetActive(elementLevel3 > k);
		}
		Singleton<ResourceManager>.Instance.LoadItemIcon("Icon_Element_" + itemVo.SubType, delegate(Sprite s)
		{
			icon.sprite = s;
		});
		Singleton<ResourceManager>.Instance.LoadMainIcon("Icon_BlueSoul", delegate(Sprite s)
		{
			money.sprite = s;
		});
		string text = costMoney.ToString();
		// All digits are hidden first so a shorter price leaves none from the last one; costNum
		// must hold at least as many sprites as the price has digits.
		for (int l = 0; l < costNum.Count; l++)
		{
			costNum[l].gameObject.SetActive(false);
		}
		for (int m = 0; m < text.Length; m++)
		{
			// The copy gives each load callback its own digit index; the loop variable m is shared
			// by every closure made in the loop.
			int index = m;
			costNum[m].gameObject.SetActive(true);
			Singleton<ResourceManager>.Instance.LoadItemIcon("1xNumber_" + text[m], delegate(Sprite s)
			{
				costNum[index].sprite = s;
			});
		}
		// Re-lays the digits after their visibility changed.
		costGrid.ResetPosition();
	}

	public override void CancelAction()
	{
		if (SceneBase.actionItem == this)
		{
			SceneBase.actionItem = null;
			EventSystem.DispatchEvent(EventType.ActionEvent, SceneEventType.None);
		}
	}
}
