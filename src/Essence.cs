/*
 * A pickup for the level's diamond reward. Every eighth frame it hides when LevelRewardDiamond is
 * zero or less; otherwise it shows, and takes the shared actionItem slot for PickJingHua when the
 * player is within 0.45 units and nearer than the holder. GetDiamond plays a two-second gain
 * effect at the pickup.
 */
using UnityEngine;

public class Essence : SceneBase
{
	public GameObject jinghua;

	public GameObject gainEffect;

	protected override void OnDisable()
	{
		CancelAction();
	}

	protected override void Update()
	{
		if (GameData.frameCount % 8 != 0)
		{
			return;
		}
		if (NetProxy.gameInfo.LevelRewardDiamond <= 0)
		{
			jinghua.SetActive(false);
			return;
		}
		// Distance is centre to centre here, with no size taken off.
		if (Vector2.Distance(base.transform.position, GameData.myself.currPos) > 0.45f)
		{
			if (SceneBase.actionItem == this)
			{
				CancelAction();
			}
		}
		else if (SceneBase.actionItem != this)
		{
			// Taken only if no item holds the slot or the holder is farther from the player than
			// this one.
			if (SceneBase.actionItem == null || Vector2.Distance(SceneBase.actionItem.transform.position, GameData.myself.currPos) > Vector2.Distance(base.transform.position, GameData.myself.currPos))
			{
				if (SceneBase.actionItem != null)
				{
					SceneBase.actionItem.CancelAction();
				}
				SceneBase.actionItem = this;
				EventSystem.DispatchEvent(EventType.ActionEvent, SceneEventType.PickJingHua, this);
			}
		}
		jinghua.SetActive(true);
	}

	public override void CancelAction()
	{
		if (SceneBase.actionItem == this)
		{
			SceneBase.actionItem = null;
			EventSystem.DispatchEvent(EventType.ActionEvent, SceneEventType.None);
		}
	}

	public void GetDiamond()
	{
		Object.Destroy(Object.Instantiate(gainEffect, jinghua.transform.position, Quaternion.identity), 2f);
	}
}
