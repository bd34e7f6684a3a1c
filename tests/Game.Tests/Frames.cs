using System.Collections;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh scene and clock, with empty config tables and a blank run; the game keeps static state.</summary>
public abstract class Frames : System.IDisposable
{
    protected Frames()
    {
        Host.Reset();
        NetProxy.shortInfo = new ShortInfo();
        foreach (System.Type table in typeof(BaseCFG).Assembly.GetTypes())
        {
            if (!table.IsSubclassOf(typeof(BaseCFG))) continue;
            object items = table.GetField("items").GetValue(null);
            (items as IDictionary)?.Clear();
            (items as IList)?.Clear();
        }
    }

    public virtual void Dispose()
    {
        Host.Reset();
    }
}
