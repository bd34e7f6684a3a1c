/*
 * Drives the player's combo skills and spell casting. AddElement records input elements in
 * GameData.elements and sets the player's current skill once a combo's command is complete.
 * UseMagic loads a magic prefab asynchronously and wires caster, skill and position into its
 * MagicBase. TriggerSkill reaches UseMagic through the element level tables. LoadAllSkill preloads
 * the resources of every combo a career can form.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillManager
{
    public SkillManager() { }

    /// <summary>
    /// The element is appended before combos are checked, so the list already includes it. Only
    /// presence counts, not order: command "3,5" matches elements [5,3]. The first matching config
    /// item wins and later items are not examined.
    /// </summary>
    static public void AddElement(uint element)
    {
        GameData.elements.Add(element);
        //遍历连携技
        foreach (var item in SkillCFG.items)
        {
            //如果不是连携技 跳过
            if (item.Switch == 0 || item.ComboType == 0 || item.Career != GameData.myData.cfgId)
            {
                continue;
            }
            string[] arr = item.Command.Split(new char[] { ',' });
            //由于调用时机是放在操作之后,只有等于的时候才检查能否触发
            if (arr.Length == GameData.elements.Count)
            {
                bool hasmatch = true;
                for (int i = 0; i < arr.Length; i++)
                {
                    if (!HasElement(uint.Parse(arr[i])))
                    {
                        hasmatch = false;
                        break;
                    }
                }
                if (hasmatch)
                {
                    uint skillId = item.SkillId;
                    // The key joins skill id and level with an underscore, so skill 12 looks up
                    // "12_1", its first level.
                    GameData.myself.currSkillData = new SkillData(SkillLevelCFG.items[skillId + "_" + 1]);
                    break;
                }
            }
        }
    }
    
    static private bool HasElement(uint id)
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

    public static void UseMagic(Actor caster,SkillLevelVo skillVo,bool instant = false) 
    {
        UseMagic(caster,skillVo,caster.transform.position, instant);
    }

    /// <summary>
    /// A non-instant cast marks the caster at once. It stores the MagicBase only when the load
    /// callback runs, which may be later. Instant casts leave both caster fields untouched.
    /// </summary>
    public static void UseMagic(Actor caster, SkillLevelVo skillVo, Vector3 postion,bool instant = false) 
    {
        if (!instant)
        {
            caster.hasCreateMagic = true;
        }
        Singleton<ResourceManager>.Instance.LoadMagic(skillVo.ResName, (GameObject skill) => 
        {
            // The magic object stands at the cast position, where skills that search around
            // transform.position look.
            MagicBase mbase = GameObject.Instantiate(skill, postion, Quaternion.identity).GetComponent<MagicBase>();
            if (!instant)
            {
                caster.magicBase = mbase;
            }
            mbase.caster = caster;
            mbase.skillVo = skillVo;
            mbase.position = postion;
        });
    }

    /// <summary>
    /// Spawns the loaded effect at position and destroys it destoryTime seconds later, two by
    /// default.
    /// </summary>
    public static void ShowEffect(Vector3 position, string resName, float destoryTime = 2) 
    {
        Singleton<ResourceManager>.Instance.LoadEffect(resName, (GameObject effect) =>
        {
            GameObject obj = GameObject.Instantiate(effect,position,Quaternion.identity);

            GameObject.Destroy(obj, destoryTime);
        });
    }

    public static void TriggerSkill(Actor caster, uint element, TriggerSkillType type) 
    {
        // A level of 0 triggers nothing. Otherwise the element table key joins element, type and
        // level, so element 2, type 1, level 3 gives "2_1_3". That entry's Skill and Level then
        // pick the skill, which is cast instantly at the caster's position.
        uint level = DataManager.GetElementLevel(element, (uint)type);
        if (level > 0)
        {
            ElementLevelVo elevel = ElementLevelCFG.items[element + "_" + (uint)type + "_" + level];
            SkillLevelVo skillVo = SkillLevelCFG.items[elevel.Skill + "_" + elevel.Level];
            UseMagic(caster,skillVo,true);
        }
    }

    /// <summary>
    /// Unlike AddElement, a combo qualifies when every command entry is in elements, however many
    /// elements there are. Matched skills are taken at level 1.
    /// </summary>
    public static void LoadAllSkill(uint id, List<uint> elements)
    {
        List<uint> skillIds = new List<uint>();
        //遍历连携技 加载所有技能
        foreach (var item in SkillCFG.items)
        {
            //如果不是连携技 跳过
            if (item.Switch == 0 || item.ComboType == 0 || item.Career != id)
            {
                continue;
            }
            string[] arr = item.Command.Split(new char[] { ',' });
            bool hasmatch = true;
            for (int i = 0; i < arr.Length; i++)
            {
                if (!elements.Contains(uint.Parse(arr[i])))
                {
                    hasmatch = false;
                    break;
                }
            }
            if (hasmatch)
            {
                skillIds.Add(item.SkillId);
            }
        }
        //技能表
        List<SkillLevelVo> skillVos = new List<SkillLevelVo>();
        for (int i = 0; i < skillIds.Count; i++)
        {
            skillVos.Add(SkillLevelCFG.items[skillIds[i] + "_" + 1]);
        }
        for (int i = 0; i < skillVos.Count; i++)
        {
            Singleton<ResourceManager>.Instance.LoadMagic(skillVos[i].ResName, null);
            // The list alternates an effect label with that skill's resource name.
            Singleton<ResourceManager>.Instance.LoadEffect(null, null, new List<string>()
            {
                "AimEffect", skillVos[i].AimEffect,
                "PreEffect", skillVos[i].PreEffect,
                "CastEffect", skillVos[i].CastEffect,
                "HitEffect", skillVos[i].HitEffect,
                "MissEffect", skillVos[i].MissEffect,
                "MainEffect", skillVos[i].MainEffect,
                "SubEffect", skillVos[i].SubEffect
            });
        }
        // Also preloads the shared charge effects, once after all skills.
        Singleton<ResourceManager>.Instance.LoadEffect(null, null, new List<string>() { "Capacity", "HeroCharge", "CapacityFull","HeroFullCharge" });
    }

    /// <summary>
    /// Removes only the first occurrence of id; an absent id leaves the list unchanged.
    /// </summary>
    static private void DeleteElement(uint id) 
    {
        for (int i = 0; i < GameData.elements.Count; i++)
        {
            if (GameData.elements[i] == id)
            {
                GameData.elements.RemoveAt(i);
                break;
            }
        }
    }
}
