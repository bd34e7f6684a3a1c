// Stand-in for the game's server (the real one is not rebuilt): the config tables it takes costs from.
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// The config tables' text sources, &lt;folder&gt;/&lt;Table&gt;.tsv: a header line of field names, then one
/// tab-separated row per line. Read by column name; a missing table has no rows.
/// </summary>
public class Tables
{
    private readonly string folder;
    private readonly Dictionary<string, List<Dictionary<string, string>>> loaded = new Dictionary<string, List<Dictionary<string, string>>>();

    public Tables(string folder)
    {
        this.folder = folder;
    }

    public List<Dictionary<string, string>> Rows(string table)
    {
        if (loaded.TryGetValue(table, out List<Dictionary<string, string>> rows)) return rows;
        rows = new List<Dictionary<string, string>>();
        string file = Path.Combine(folder ?? "", table + ".tsv");
        if (folder != null && File.Exists(file))
        {
            string[] lines = File.ReadAllLines(file).Where(line => line.Length > 0).ToArray();
            string[] names = lines[0].Split('\t');
            foreach (string line in lines.Skip(1))
            {
                string[] cells = line.Split('\t');
                rows.Add(names.Select((name, i) => (name, i)).ToDictionary(c => c.name, c => c.i < cells.Length ? cells[c.i] : ""));
            }
        }
        return loaded[table] = rows;
    }

    /// <summary>
    /// The first row whose columns hold the given values (column, value, column, value, ...), or null.
    /// </summary>
    public Dictionary<string, string> Find(string table, params object[] match)
    {
        return Rows(table).FirstOrDefault(row => Enumerable.Range(0, match.Length / 2).All(i => row.GetValueOrDefault((string)match[2 * i]) == match[2 * i + 1].ToString()));
    }

    /// <summary>
    /// A number cell, or the index-th part of a '|' list cell; 0 when missing or not a number.
    /// </summary>
    public static uint Num(Dictionary<string, string> row, string column, int index = -1)
    {
        string cell = row?.GetValueOrDefault(column) ?? "";
        if (index >= 0) cell = cell.Split('|').ElementAtOrDefault(index) ?? "";
        return uint.TryParse(cell, out uint value) ? value : 0;
    }
}
