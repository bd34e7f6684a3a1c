using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

// For every table class XxxCFG of the game: reads <tables>/Xxx.tsv (a header line of the row type's field
// names in declaration order, then one tab-separated row per line) and writes <config>/Xxx.bytes in the
// layout XxxCFG.Read reads: Int32 count, then per row each field as UInt32, Single or String.
string tables = args[0], config = args[1];
Directory.CreateDirectory(config);
foreach (Type cfg in typeof(BaseCFG).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(BaseCFG))))
{
    string table = cfg.Name.Substring(0, cfg.Name.Length - 3);
    Type vo = cfg.GetField("items").FieldType.GetGenericArguments().Last();
    FieldInfo[] fields = vo.GetFields().OrderBy(f => f.MetadataToken).ToArray();
    string[] lines = File.ReadAllLines(Path.Combine(tables, table + ".tsv")).Where(l => l.Length > 0).ToArray();
    string header = string.Join("\t", fields.Select(f => f.Name));
    if (lines[0] != header) throw new InvalidDataException(table + ".tsv: the first line must be " + header.Replace('\t', ' '));
    using BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(config, table + ".bytes")));
    writer.Write(lines.Length - 1);
    for (int n = 1; n < lines.Length; n++)
    {
        string[] cells = lines[n].Split('\t');
        if (cells.Length != fields.Length) throw new InvalidDataException($"{table}.tsv line {n + 1}: {cells.Length} cells, {fields.Length} fields");
        for (int i = 0; i < fields.Length; i++)
        {
            Type type = fields[i].FieldType;
            if (type == typeof(string)) writer.Write(cells[i]);
            else if (type == typeof(uint) && uint.TryParse(cells[i], NumberStyles.None, CultureInfo.InvariantCulture, out uint u)) writer.Write(u);
            else if (type == typeof(float) && float.TryParse(cells[i], NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) writer.Write(f);
            else throw new InvalidDataException($"{table}.tsv line {n + 1}: {fields[i].Name} '{cells[i]}' is not a {type.Name}");
        }
    }
}
