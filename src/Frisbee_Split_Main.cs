using UnityEngine;

/// <summary>
/// Thrown shield that splits on the first actor it cuts: SkillValue2 smaller shields fly on from
/// there, fanned Angle degrees apart. They skip the actors it has already hit and split no more.
/// </summary>
public class Frisbee_Split_Main : Frisbee_Line_Normal
{
    private bool isSplit;

    protected override void TargetDamage(Actor actorObject)
    {
        base.TargetDamage(actorObject);
        if (isSplit)
        {
            return;
        }
        isSplit = true;
        int count = (int)skillVo.SkillValue2;
        for (int i = 0; i < count; i++)
        {
            Vector2 dir = Quaternion.AngleAxis((i - (count - 1) / 2f) * skillVo.Angle, Vector3.forward) * direct.normalized;
            GameObject go = new GameObject();
            go.transform.position = actorObject.currPos;
            Frisbee_Split_Main sub = go.AddComponent<Frisbee_Split_Main>();
            sub.isSplit = true;
            sub.hitActors.AddRange(hitActors);
            sub.SetData(caster, skillVo, dir, magicRes, addPower);
        }
    }
}
