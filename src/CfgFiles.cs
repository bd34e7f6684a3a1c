/*
 * Keeps one static table of config objects keyed by data-entry name, filled by Init with the
 * singleton Instance of each table class. Any caller that walks files or looks up a table by name
 * must wait until Init has run.
 */
using System.Collections.Generic;

/// <summary>
/// Every config table by the name of its data entry: the class name without "CFG" (StartUp reads key + ".bytes").
/// </summary>
public class CfgFiles
{
    /// <summary>
    /// Static and shared by the whole program. It stays empty until Init runs. Values are typed as
    /// BaseCFG, so every table can be handled alike through this one map.
    /// </summary>
    public static Dictionary<string, BaseCFG> files = new Dictionary<string, BaseCFG>();

    public static void Init()
    {
        // Clearing first lets Init run more than once. Dictionary.Add throws ArgumentException on
        // a key already present, so a second call without this line would fail at "Actor".
        files.Clear();
        // Each key must be unique. A repeated key makes Add throw, which stops Init part-way with
        // only the earlier tables registered.
        files.Add("Actor", ActorCFG.Instance);
        files.Add("Altar", AltarCFG.Instance);
        files.Add("ArenaTitle", ArenaTitleCFG.Instance);
        files.Add("AttributeConflict", AttributeConflictCFG.Instance);
        files.Add("Audio", AudioCFG.Instance);
        files.Add("BlackShop", BlackShopCFG.Instance);
        files.Add("BuffAttribute", BuffAttributeCFG.Instance);
        files.Add("Buff", BuffCFG.Instance);
        files.Add("BuffConflict", BuffConflictCFG.Instance);
        files.Add("ChallengeLevel", ChallengeLevelCFG.Instance);
        files.Add("Decoration", DecorationCFG.Instance);
        files.Add("DoorCondition", DoorConditionCFG.Instance);
        files.Add("Drop", DropCFG.Instance);
        files.Add("ElementLevel", ElementLevelCFG.Instance);
        files.Add("Environment", EnvironmentCFG.Instance);
        files.Add("EquipSlot", EquipSlotCFG.Instance);
        files.Add("GameTip", GameTipCFG.Instance);
        files.Add("HeroName", HeroNameCFG.Instance);
        files.Add("Item", ItemCFG.Instance);
        files.Add("Language", LanguageCFG.Instance);
        files.Add("Level", LevelCFG.Instance);
        files.Add("MonsterBook", MonsterBookCFG.Instance);
        files.Add("MonsterGroup", MonsterGroupCFG.Instance);
        files.Add("Newspaper", NewspaperCFG.Instance);
        files.Add("Npc", NpcCFG.Instance);
        files.Add("Parameter", ParameterCFG.Instance);
        files.Add("Player", PlayerCFG.Instance);
        files.Add("Scene", SceneCFG.Instance);
        files.Add("Shop", ShopCFG.Instance);
        files.Add("Skill", SkillCFG.Instance);
        files.Add("SkillLevel", SkillLevelCFG.Instance);
        files.Add("WorldBoss", WorldBossCFG.Instance);
        files.Add("World", WorldCFG.Instance);
        files.Add("WorldLevel", WorldLevelCFG.Instance);
        files.Add("WorldMapRes", WorldMapResCFG.Instance);
    }
}
