/*
 * An entrance to a map. Every eighth frame, while the player has no magicBase, it takes the shared
 * actionItem slot for EnterMap, passing its position, when the player is within 0.02 units of its
 * edge and nearer than the holder. It also shows the home or scene effect while the player is
 * within 1.5 units.
 */
using UnityEngine;

public class HoleIn : SceneBase
{
	public GameObject homeEffect;

	public GameObject sceneEffect;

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
		if (GameData.myself == null)
		{
			return;
		}
		// While the player has a magicBase the slot is neither taken nor released here.
		if (GameData.myself.magicBase == null)
		{
			if (Vector2.Distance(base.transform.position, GameData.myself.currPos) - size > 0.02f)
			{
				if (SceneBase.actionItem == this)
				{
					CancelAction();
				}
			}
			else if (SceneBase.actionItem == null || Vector2.Distance(SceneBase.actionItem.transform.position, GameData.myself.currPos) - SceneBase.actionItem.size > Vector2.Distance(base.transform.position, GameData.myself.currPos) - size)
			{
				if (SceneBase.actionItem != null)
				{
					SceneBase.actionItem.CancelAction();
				}
				SceneBase.actionItem = this;
				EventSystem.DispatchEvent(EventType.ActionEvent, SceneEventType.EnterMap, base.transform.position);
			}
		}
		// Only the effect for the current scene type is toggled; the other is left as it is.
		if (Singleton<MapManager>.Instance.sceneType == SceneType.Home)
		{
			if (homeEffect != null)
			{
				homeEffect.SetActive(Vector2.Distance(base.transform.position, GameData.myself.currPos) < 1.5f);
			}
		}
		else if (sceneEffect != null)
		{
			sceneEffect.SetActive(Vector2.Distance(base.transform.position, GameData.myself.currPos) < 1.5f);
		}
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
