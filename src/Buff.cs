using UnityEngine;

/// <summary>
/// One live buff on an actor (a BuffCFG row), kept in Actor.buffList under its id.
/// </summary>
public class Buff
{
    public BuffVo vo;
    public Actor caster;
    public float endTime;       // absolute; float.MaxValue when the row has no Duration
    public float tickTime;      // absolute time of the next Interval tick
    public GameObject effect;

    public Buff(BuffVo vo_, Actor caster_)
    {
        vo = vo_;
        caster = caster_;
        Refresh();
        tickTime = Time.time + vo.Interval;
    }

    public void Refresh()
    {
        endTime = vo.Duration > 0 ? Time.time + vo.Duration : float.MaxValue;
    }
}
