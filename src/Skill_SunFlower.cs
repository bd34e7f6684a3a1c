/*
 * The spell places itself at this.position and, every Interval, spawns SkillValue1 SunFlower
 * objects slightly above that point, each given the caster and skillVo. Copies cast by AI are
 * destroyed after Duration.
 */
using UnityEngine;

public class Skill_SunFlower : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();
        transform.position = this.position;
        if (caster.isAI) Destroy(gameObject, skillVo.Duration);
    }

    protected override void UpdateMagic()
    {
        base.UpdateMagic();
        // 发射向日葵
        if (Time.time > damageTime)
        {
            damageTime = Time.time + skillVo.Interval;
            // The int counter is compared with SkillValue1, so a value of 2.5 would spawn 3
            // objects (i = 0, 1, 2).
            for (int i = 0; i < skillVo.SkillValue1; i++)
            {
                GameObject sunFlower = GameObject.Instantiate(this.magicRes["MainEffect"], this.position + Vector3.up * 0.1f, Quaternion.identity);
                sunFlower.GetComponent<SunFlower>().SetData(caster, skillVo);
            }
        }
    }
}
