/*
 * As soon as it starts, it casts the skill at index 2 of its list.
 */
using UnityEngine;

public class ColdEle : Monster
{
    protected override void Start()
    {
        base.Start();
        SkillManager.UseMagic(this, actorData.skills[2].skillVo, true);
    }
}
