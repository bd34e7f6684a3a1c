using System;
using System.Collections.Generic;

public static class Extension
{
    /// <summary>
    /// Calls action for each item in order. An empty source never calls it.
    /// </summary>
    public static void Foreach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var t in source)
        {
            action(t);
        }
    }
}
