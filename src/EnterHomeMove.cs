/*
 * Plays the player's entry into the home scene. MoveAndShow places the player at a fixed start,
 * locks input, walks them to a fixed end and shows an opening shadow and a tip with a random hero
 * name. Update waits for arrival or ten seconds, then MoveComplete unlocks input, unless game flag
 * 1 is not set. Then GuideAccessory pans the camera to the shop NPC, shows a dialogue and waits
 * for it to close. It then brings the camera back, unlocks input and sends the GuideAccessory
 * flag.
 */
using System.Collections;
using UnityEngine;

public class EnterHomeMove : Singleton<EnterHomeMove>
{
	private Vector3 bornPos;

	private Vector3 endPos;

	private int nameIndex;

	private bool moveComplete;

	private float moveTime;

	private void Awake()
	{
		bornPos = new Vector3(9.5f, 9.2f, 0f);
		endPos = new Vector3(12.1f, 9.2f, 0f);
		moveComplete = true;
	}

	public void MoveAndShow()
	{
		moveTime = Time.time;
		Singleton<ResourceManager>.Instance.LoadMapItem("OpenShadow", delegate(GameObject shadow)
		{
			Object.Instantiate(shadow).GetComponent<OpenShadow>().Open(GameData.myself.transform);
		});
		// Clearing moveComplete after moveTime is set is what starts Update polling.
		moveComplete = false;
		GameData.myself.movement.Stop();
		GameData.myself.UpdateSpeed();
		GameData.myself.MoveState(false);
		GameData.myself.isForbidOprate = true;
		GameData.myself.transform.position = bornPos;
		GameData.myself.movement.MoveTo(endPos);
		EventSystem.DispatchEvent(EventType.GetItemTip, CreateName(), "f4eedb", 3f);
	}

	/// <summary>
	/// cfgId 1 or 3 draws names with Gender 2 and cfgId 2 draws Gender 1; other ids return an empty
	/// string. The config must hold a name of that gender or the loop never ends.
	/// </summary>
	private string CreateName()
	{
		nameIndex = Random.Range(0, HeroNameCFG.items.Count);
		if (GameData.myself.actorData.cfgId == 1 || GameData.myself.actorData.cfgId == 3)
		{
			while (HeroNameCFG.items[nameIndex].Gender != 2)
			{
				nameIndex = Random.Range(0, HeroNameCFG.items.Count);
			}
			return StringUtil.replace(LanguageManager.GetText("210217"), LanguageManager.GetText(HeroNameCFG.items[nameIndex].Name.ToString()));
		}
		if (GameData.myself.actorData.cfgId == 2)
		{
			while (HeroNameCFG.items[nameIndex].Gender != 1)
			{
				nameIndex = Random.Range(0, HeroNameCFG.items.Count);
			}
			return StringUtil.replace(LanguageManager.GetText("210217"), LanguageManager.GetText(HeroNameCFG.items[nameIndex].Name.ToString()));
		}
		return string.Empty;
	}

	private void Update()
	{
		if (GameData.myself != null && !moveComplete)
		{
			// Arrival counts only while input is still locked.
			if (GameData.myself.movement.arrive && GameData.myself.isForbidOprate)
			{
				moveComplete = true;
				MoveComplete();
			}
			// Ten seconds after MoveAndShow the entry ends even if the player hasn't arrived.
			if (Time.time - moveTime > 10f)
			{
				moveComplete = true;
				MoveComplete();
			}
		}
	}

	private void MoveComplete()
	{
		if (!NetProxy.gameInfo.Flags.Contains(1u))
		{
			StartCoroutine(GuideAccessory());
		}
		else
		{
			GameData.myself.isForbidOprate = false;
		}
	}

	private IEnumerator GuideAccessory()
	{
		EventSystem.DispatchEvent(EventType.HideUI, true);
		Singleton<CameraManager>.Instance.SetTarget(GameObject.Find("Npc_Businessman").transform);
		yield return new WaitForSeconds(1f);
		EventSystem.DispatchEvent(EventType.ShowDialogue, false, LanguageManager.GetText("210252"), "a1cdd2", "Icon_QT_HeadShop", "UI_ShopQT", 2f);
		yield return new WaitForSeconds(0.5f);
		// Checks once a frame until the dialogue closes.
		while (Dialogue.isShowing)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		Singleton<CameraManager>.Instance.SetTarget(GameData.myself.transform);
		GameData.myself.isForbidOprate = false;
		EventSystem.DispatchEvent(EventType.HideUI, false);
		NetSend.AddFlag(Flag.GuideAccessory);
	}
}
