using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the pieces a skill spawns (projectiles, slashes, shields, traps): a skill adds one to a
/// new object and hands it the cast's data through SetData.
/// </summary>
public class MagicEffectBase : MonoBehaviour
{
    public Actor caster;
    public SkillLevelVo skillVo;
    public Dictionary<string, GameObject> magicRes;
    public Vector2 direct;
    /// <summary>
    /// Charge of the cast, from 0 to 1.
    /// </summary>
    public float addPower;

    public virtual void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        caster = caster_;
        skillVo = skillVo_;
        direct = direct_;
        magicRes = magicRes_;
        addPower = addPower_;
    }
}
