using UnityEngine;

/// <summary>
/// Straight projectile that splits on the first actor it hits: SkillValue2 shards fly on from
/// there, fanned Angle degrees apart around its course. Shards pass the split actor and do not
/// split again.
/// </summary>
public class Cast_Line_Split : Cast_Line_Normal
{
    private bool isSplit;
    private Actor splitActor;

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (splitActor != null && collision.GetComponent<Actor>() == splitActor)
        {
            return;
        }
        base.OnTriggerEnter2D(collision);
    }

    protected override void TargetDamage(Actor actorObject)
    {
        base.TargetDamage(actorObject);
        if (isSplit)
        {
            return;
        }
        int count = (int)skillVo.SkillValue2;
        for (int i = 0; i < count; i++)
        {
            GameObject go = new GameObject();
            go.transform.position = actorObject.currPos;
            Cast_Line_Split shard = go.AddComponent<Cast_Line_Split>();
            shard.isSplit = true;
            shard.splitActor = actorObject;
            shard.SetData(caster, skillVo, SplitDirect(i, count), magicRes, addPower);
        }
    }

    /// <summary>
    /// Course of shard i of count.
    /// </summary>
    protected virtual Vector2 SplitDirect(int i, int count)
    {
        return Quaternion.AngleAxis((i - (count - 1) / 2f) * skillVo.Angle, Vector3.forward) * direct.normalized;
    }
}
