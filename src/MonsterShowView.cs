/*
 * Shows the detail panel for one monster. SetParameters receives the id and UpdateData fills the
 * panel from the actor configuration. The panel shows a rank title, an idle avatar loaded
 * asynchronously, the kill count against the next rank's threshold, and up to weaknessList.Count
 * element icons read from a comma-separated attribute string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MonsterShowView : MonoBehaviour
{
	public Transform actorTrans;
	public Text actorName;
	public Text actorTile;
	public Text killNum;
	public Text killText;

	public Text weaknessTxt;
    public Text weaknessNoneTxt;
    public List<Image> weaknessList = new List<Image>();
	public Grid weakGrid;

	GameObject actorObj;
	uint actorId;

	void OnEnable()
	{
		killText.text = LanguageManager.GetText("210060");
		weaknessTxt.text = LanguageManager.GetText("210061");
		weaknessNoneTxt.text = LanguageManager.GetText ("210014");
	}

	void SetParameters(object[] args)
	{
		// Unboxing requires a boxed uint. A boxed int would throw InvalidCastException.
		actorId = (uint)args[0];
		UpdateData();
	}

	void UpdateData()
	{
		ActorVo actorVo = CommonUtil.GetActor(actorId);
		// The title key is offset by the level, so level 2 gives key "210073".
		actorTile.text = LanguageManager.GetText((210071 + actorVo.Level).ToString());
		// Removes the previous avatar before the new one is loaded and instantiated under
		// actorTrans.
		Destroy(actorObj);
        ResourceManager.Instance.LoadAvatarImage(actorVo.ResName + "_IdleSprite", (idle) =>
        {
            actorObj = Instantiate(idle, actorTrans);
        });

		ActorVo actorVo1 = null;
		// Looks for the next-rank entry, such as "7_3" for id 7 at level 2. At the top rank it
		// falls back to the current entry, so the threshold shown is the current one.
		if (ActorCFG.items.ContainsKey(actorVo.Id + "_" + (actorVo.Level + 1)))
		{
			actorVo1 = ActorCFG.items[actorVo.Id + "_" + (actorVo.Level + 1)];
		}
		else
		{
			actorVo1 = actorVo;
		}
		actorName.text = LanguageManager.GetText(actorVo.Name);
        killNum.text = DataManager.GetMonsterDieCount(actorId) + "/" + actorVo1.LevelUp;
        // The "none" label starts visible and is hidden as soon as any element slot is filled.
        weaknessNoneTxt.gameObject.SetActive(true);

        // Example: "1,0,3" with four slots shows slots 0 and 2. Slot 1 is hidden because it is
        // "0", and slot 3 is hidden because there is no entry for it.
        string[] strs = actorVo.WeaknessAttribute.Split(',');
        for (int i = 0; i < weaknessList.Count; i++)
        {
            if (i >= strs.Length)
            {
                weaknessList[i].gameObject.SetActive(false);
                continue;
            }
            if(string.IsNullOrEmpty(strs[i]) || strs[i] == "0")
            {
                weaknessList[i].gameObject.SetActive(false);
                continue;
            }
            weaknessList[i].gameObject.SetActive(true);
            // A per-iteration copy, because the callback runs later and the shared loop variable
            // would by then hold the final value.
            int index = i;
            ResourceManager.Instance.LoadItemIcon("Icon_Element_" + strs[i], (icon) =>
            {
                weaknessList[index].sprite = icon;
            });
            weaknessNoneTxt.gameObject.SetActive(false);
        }
		weakGrid.ResetPosition();
	}

	public void Close()
	{
		AudioManager.Instance.Play(AudioCFG.items["2002"].Value);
		WindowManager.Instance.CloseWindow("MonsterShowView");
	}
}
