using System;
using UnityEngine;

/// <summary>
/// Single boss lizard throw. After base StartMagic it moves the attack point, and once assets are
/// loaded ExecuteAttack spawns one LizardCage and destroys the skill object.
/// </summary>
public class World4_Boss_Cast_ThrowLizard_Magic : Skill_Capacity
{
    protected override void StartMagic()
    {
        base.StartMagic();
        caster.attackPos.localPosition = new Vector3(0.1f, 0.25f, 0f);
    }

    protected override void ExecuteAttack()
    {
        if (isLoadAllAssets == false)
        {
            return;
        }
        UnityEngine.Vector3 createpos = (UnityEngine.Vector2)caster.attackPos.position + attackDirect.normalized * 0.04f;
        if (magicRes.ContainsKey("CastEffect"))
        {
            UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(magicRes["CastEffect"], createpos, UnityEngine.Quaternion.identity), 2);
        }
        var lizard = new UnityEngine.GameObject();
        lizard.transform.position = createpos;
        lizard.AddComponent<LizardCage>().SetData(caster, skillVo, attackDirect, magicRes);
        // Destroying the object at once gives one cage per cast, since nothing here repeats the
        // throw.
        UnityEngine.Object.Destroy(gameObject);
    }
}
