using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh scene and clock; the game keeps static state.</summary>
public abstract class Frames : System.IDisposable
{
    protected Frames()
    {
        Host.Reset();
    }

    public virtual void Dispose()
    {
        Host.Reset();
    }
}
