using System;
using System.Collections;
using System.IO;
using System.Linq;

/// <summary>The sample tables in data/config, as the build writes them, read through the game's own readers.</summary>
public class TablesTests : Frames
{
    [Fact]
    public void EveryTableFileIsReadWholeByItsReader()
    {
        foreach (Type cfg in typeof(BaseCFG).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(BaseCFG))))
        {
            string table = cfg.Name.Substring(0, cfg.Name.Length - 3);
            if (Load(table)) Unload(table);
        }
    }

    [Fact]
    public void HeroRowsReadBackInFieldOrderWithTheirSkills()
    {
        bool actors = Load("Actor"), skills = Load("SkillLevel");
        try
        {
            foreach (uint id in new uint[] { 1, 2 })
            {
                ActorVo hero = ActorCFG.items[id + "_1"];
                Assert.Equal((id, 1u, 1u, "Hero_" + id), (hero.Id, hero.Level, hero.Type, hero.ResName));
                Assert.All(hero.Skills.Split(','), key => Assert.True(SkillLevelCFG.items.ContainsKey(key), key));
            }
        }
        finally
        {
            if (actors) Unload("Actor");
            if (skills) Unload("SkillLevel");
        }
    }

    /// <summary>
    /// Reads the table's file into its static items if they are empty (the statics are never cleared by the
    /// game, so another test may have filled them) and checks that the reader used up the whole file.
    /// </summary>
    private static bool Load(string table)
    {
        Type cfg = typeof(BaseCFG).Assembly.GetType(table + "CFG");
        if (((ICollection)cfg.GetField("items").GetValue(null)).Count > 0) return false;
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
        using FileStream stream = File.OpenRead(Path.Combine(dir, "data", "config", table + ".bytes"));
        ((BaseCFG)cfg.GetProperty("Instance").GetValue(null)).Read(new BinaryReader(stream));
        Assert.True(stream.Position == stream.Length, table + ".bytes has bytes its reader left");
        return true;
    }

    /// <summary>Empties the static items again, leaving them as the test found them.</summary>
    private static void Unload(string table)
    {
        object items = typeof(BaseCFG).Assembly.GetType(table + "CFG").GetField("items").GetValue(null);
        (items as IDictionary)?.Clear();
        (items as IList)?.Clear();
    }
}
