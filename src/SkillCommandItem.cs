/*
 * Draws one candidate skill combo as a row of element icons, with the player's current selection
 * first, and can play a one-second success or failure effect on itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillCommandItem : MonoBehaviour
{
    public GameObject failEffect;
    public GameObject successEffect;
    public GameObject elementEffect;
    public GameObject skillOk;
    public Grid skillElementGrid;
    public List<SkillElementItem> skillElementItems = new List<SkillElementItem>();

    private List<uint> skillElements = new List<uint>();

    public void SetData(List<uint> elements, bool match, int maxMatchCount)
    {
        // Starts from a copy of the current selection so selected elements come first in selection
        // order, then appends the combo's other elements without duplicates.
        skillElements = new List<uint>(GameData.elements);
        for (int i = 0; i < elements.Count; i++)
        {
            if (!skillElements.Contains(elements[i]))
            {
                skillElements.Add(elements[i]);
            }
        }

        // The ready marker shows only for a matching combo whose length equals maxMatchCount, i.e.
        // one the selection fully spells out.
        skillOk.SetActive(match && elements.Count == maxMatchCount);
        for (int i = 0; i < skillElementItems.Count; i++)
        {
            if (i >= skillElements.Count)
            {
                skillElementItems[i].gameObject.SetActive(false);
                continue;
            }

            skillElementItems[i].gameObject.SetActive(true);
            // With maxMatchCount 2 and match true, slots 0 and 1 get status 1 and slot 2 gets
            // status 2; with match false, slot 2 gets 0.
            skillElementItems[i].SetData(skillElements[i], i < maxMatchCount ? 1 : match ? 2 : 0);
        }
        skillElementGrid.ResetPosition();

        if (match)
        {
            // Index elements.Count - 1 is the last selected element's slot, since the row begins
            // with the selection.
            Destroy(Instantiate(elementEffect, skillElementItems[GameData.elements.Count -1].transform), 1);
        }
    }

    public void ShowResult(bool success)
    {
        Destroy(Instantiate(success ? successEffect : failEffect, transform.position, Quaternion.identity), 1);
    }
}
