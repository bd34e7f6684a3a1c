/*
 * Fills one combination row by loading an icon for each of three elements and finding the skill
 * whose command lists all three.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

public class ElementTipItem : MonoBehaviour {
    public List<Image> elements;
    public Text skillName;

    public void SetData (uint element1, uint element2, uint element3) {
        // Each icon arrives through its own callback, so a sprite is set whenever its load
        // finishes, independent of the name lookup below.
        Singleton<ResourceManager>.Instance.LoadMainIcon("Icon_ElemThumb_" + element1, (icon) => {
            elements[0].sprite = icon;
        });
        Singleton<ResourceManager>.Instance.LoadMainIcon("Icon_ElemThumb_" + element2, (icon) => {
            elements[1].sprite = icon;
        });
        Singleton<ResourceManager>.Instance.LoadMainIcon("Icon_ElemThumb_" + element3, (icon) => {
            elements[2].sprite = icon;
        });
        foreach (SkillVo vo in SkillCFG.items) {
            // Only skills with a nonzero Switch, combo type 3 and the player's cfgId are
            // considered.
            if (vo.Switch == 0 || vo.ComboType != 3 || vo.Career != GameData.myData.cfgId) {
                continue;
            }
            string[] strs = vo.Command.Split(',');
            // Each element is tested on its own. A command "1,2,3" matches 3,1,2 in any order, and
            // also 1,1,2. With no match, skillName keeps its old text.
            if (strs.Contains(element1.ToString()) && strs.Contains(element2.ToString()) && strs.Contains(element3.ToString())) {
                skillName.text = LanguageManager.GetText(SkillLevelCFG.items[vo.SkillId + "_" + 1].Name);
                break;
            }
        }
    }
}
