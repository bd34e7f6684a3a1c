/*
 * Shows one skill card in the pause screen. The name comes from the skill's level-1 entry, there
 * is one element icon per entry in Command, and the number of energy markers equals SpCost.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PauseSkill : MonoBehaviour
{
    public Text skillName;
    public List<Image> elements = new List<Image>();
    public List<GameObject> energys = new List<GameObject>();

    public void SetData(SkillVo skillVo)
    {
        // The key is SkillId plus "_1", so skill 105 gives "105_1".
        SkillLevelVo skillLevelVo = SkillLevelCFG.items[skillVo.SkillId + "_" + 1];
        skillName.text = LanguageManager.GetText(skillLevelVo.Name);
        string[] elementList = skillVo.Command.Split(',');
        for (int i = 0; i < elements.Count; i++)
        {
            if (i >= elementList.Length)
            {
                elements[i].gameObject.SetActive(false);
            }
            else
            {
                elements[i].gameObject.SetActive(true);
                // Copying to a local gives each load callback its own image, because the loop
                // variable i is shared across iterations.
                Image element = elements[i];
                Singleton<ResourceManager>.Instance.LoadItemIcon("Icon_Element_" + elementList[i], (icon) => {
                    element.sprite = icon;
                });
            }
        }

        for (int i = 0; i < energys.Count; i++)
        {
            // An SpCost of 2 lights the first two markers and hides the rest.
            if (i >= skillLevelVo.SpCost)
            {
                energys[i].gameObject.SetActive(false);
            }
            else
            {
                energys[i].gameObject.SetActive(true);
            }
        }
    }
}
