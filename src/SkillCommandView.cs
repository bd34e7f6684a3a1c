/*
 * Lists the hero's skill combos that contain every element selected so far and updates the list
 * whenever the selection changes. When a skill is used, the view plays the result on the chosen
 * row and rebuilds 0.3 seconds later. With an empty selection, every row is hidden and the
 * background collapses to zero size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillCommandView : MonoBehaviour
{
    public RectTransform bgRect;
    public Grid skillCommandGrid;
    public List<SkillCommandItem> skillCommandItems = new List<SkillCommandItem>();

    private int selectIndex;
    private void OnEnable()
    {
        OnSelectElement();
        // Refreshes before subscribing so the list is correct at once; OnDisable removes the same
        // two handlers.
        EventSystem.AddEvent(EventType.UseSkill, OnUseSkillResult);
        EventSystem.AddEvent(EventType.SelectElement, OnSelectElement);
    }
    private void OnDisable()
    {
        EventSystem.RemoveEvent(EventType.UseSkill, OnUseSkillResult);
        EventSystem.RemoveEvent(EventType.SelectElement, OnSelectElement);
    }

    public void OnSelectElement(EventData data = null)
    {
        List<List<uint>> elementsList = new List<List<uint>>();
        if (GameData.elements.Count > 0)
        {
            int maxMatchCount = 0;
            foreach (SkillVo item in SkillCFG.items)
            {
                // Only the hero's career: the table lists each combo once per career.
                if (item.Switch == 0 || item.Career != GameData.myData.cfgId)
                {
                    continue;
                }

                List<uint> ids = new List<uint>();
                // Command is a comma-separated list of element ids.
                item.Command.Split(',').Foreach(s => { ids.Add(uint.Parse(s)); });

                bool match = true;
                // First filter: every element of the combo must be among the hero's own elements.
                for (int i = 0; i < ids.Count; i++)
                {
                    if (!GameData.myself.actorData.elements.Contains(ids[i]))
                    {
                        match = false;
                        break;
                    }
                }

                if (!match)
                {
                    continue;
                }

                match = true;
                int matchCount = 0;
                // Second filter: every selected element must be in the combo. matchCount counts
                // the hits before the first miss, so with selection [A,B], combo [A,C] scores 1
                // and is dropped, but it can still raise maxMatchCount.
                for (int i = 0; i < GameData.elements.Count; i++)
                {
                    if (!ids.Contains(GameData.elements[i]))
                    {
                        match = false;
                        break;
                    }
                    matchCount++;
                }

                if (matchCount > maxMatchCount)
                {
                    maxMatchCount = matchCount;
                }

                if (match)
                {
                    elementsList.Add(ids);
                }
            }

            selectIndex = 0;
            bool selectMatch = true;
            // If no combo contains the selection, the raw selection is shown as a single row with
            // selectMatch false, so its extra slots are marked wrong.
            if (elementsList.Count == 0)
            {
                selectMatch = false;
                elementsList.Add(GameData.elements);
            }

            // Sorts shorter combos first.
            elementsList.Sort(new System.Comparison<List<uint>>(Sort));
            for (int i = 0; i < skillCommandItems.Count; i++)
            {
                if (i >= elementsList.Count)
                {
                    skillCommandItems[i].gameObject.SetActive(false);
                    continue;
                }

                skillCommandItems[i].gameObject.SetActive(true);
                skillCommandItems[i].SetData(elementsList[i], selectMatch, maxMatchCount);
                // selectIndex ends on the last row whose length equals maxMatchCount, the combo
                // the selection completes; otherwise it stays 0.
                if (selectMatch && elementsList[i].Count == maxMatchCount)
                {
                    selectIndex = i;
                }
            }
            skillCommandGrid.ResetPosition();
            // Background height is one grid cell per row plus 20; for example, 3 rows with a cell
            // of 40 give 140.
            bgRect.sizeDelta = new Vector2(156, elementsList.Count * skillCommandGrid.width + 20);
        }
        else
        {
            for (int i = 0; i < skillCommandItems.Count; i++)
            {
                skillCommandItems[i].gameObject.SetActive(false);
            }
            bgRect.sizeDelta = Vector2.zero;
        }
    }

    public void OnUseSkillResult(EventData data)
    {
        bool success = (bool)data.data;
        skillCommandItems[selectIndex].ShowResult(success);
        // The delay lets the result effect show before the rows are rebuilt; the string must match
        // the method name UpdateElement.
        Invoke("UpdateElement", 0.3f);
    }

    private void UpdateElement()
    {
        OnSelectElement();
    }

    private bool HasElement(uint id)
    {
        for (int i = 0; i < GameData.elements.Count; i++)
        {
            if (GameData.elements[i] == id)
            {
                return true;
            }
        }
        return false;
    }

    private int Sort(List<uint> a, List<uint> b)
    {
        return a.Count > b.Count ? 1 : -1;
    }
}
