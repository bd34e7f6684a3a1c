/*
 * Runs a timed bomb carried by a boss pet, which is the caster. On start it schedules its own
 * destruction and sets the countdown particle lifetime, both shortened by World3Boss.bombLevel.
 * UpdateMagic is left empty, so the base update never runs. On destroy, if the pet is still alive,
 * it spawns the explosion prefab for World3BossBomb.element, damages actors in range, hurts or
 * heals the master, and removes and destroys the pet.
 */
using UnityEngine;
using static SkillCFG;

public class World3_BossBombMagic : MagicBase
{
    public GameObject bombFire;
    public GameObject bombWater;
    public GameObject bombEarth;
    public GameObject bombLighting;
    public GameObject bombCold;
    public GameObject bombDark;
    protected override void StartMagic()
    {
        base.StartMagic();
        // For example, Duration = 5 with bombLevel = 2 gives 5 + 1 − 2 = 4 seconds.
        Destroy(gameObject, skillVo.Duration + 1 - World3Boss.bombLevel);
        // The main effect must contain the child path area/countDown with a ParticleSystem. The
        // main module is a handle, so setting a field writes straight to that particle system.
        ParticleSystem.MainModule countDown = Instantiate(magicRes["MainEffect"], caster.transform).transform.Find("area").Find("countDown").GetComponent<ParticleSystem>().main;
        // With bombLevel = 2, the countdown lifetime is 9 seconds.
        countDown.startLifetime = 11 - World3Boss.bombLevel;
    }

    protected override void UpdateMagic()
    {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (!caster.isDead)
        {
            // Element values without a branch here, such as 6, get no explosion prefab but still
            // deal damage.
            if (World3BossBomb.element == 1)
            {
                Destroy(Instantiate(bombFire, caster.transform.position, Quaternion.identity), 2f);
            }
            else if (World3BossBomb.element == 2)
            {
                Destroy(Instantiate(bombWater, caster.transform.position, Quaternion.identity), 2f);
            }
            else if (World3BossBomb.element == 3)
            {
                Destroy(Instantiate(bombEarth, caster.transform.position, Quaternion.identity), 2f);
            }
            else if (World3BossBomb.element == 4)
            {
                Destroy(Instantiate(bombLighting, caster.transform.position, Quaternion.identity), 2f);
            }
            else if (World3BossBomb.element == 5)
            {
                Destroy(Instantiate(bombCold, caster.transform.position, Quaternion.identity), 2f);
            }
            else if (World3BossBomb.element == 7)
            {
                Destroy(Instantiate(bombDark, caster.transform.position, Quaternion.identity), 2f);
            }
            DoDamage();
        }
    }

    private void DoDamage()
    {
        var list = CommonUtil.DamageList(caster, skillVo, caster.transform.position, skillVo.DamageRange * MapManager.textSize);
        for (int i = list.Count - 1; i > -1; i--)
        {
            // The last argument is an extra factor of 0.1 × (bombLevel − 1). Level 1 adds 0, and
            // level 3 adds 0.2.
            list[i].ReduceHp(caster, skillVo, (list[i].transform.position - caster.transform.position).normalized, 0.1f * (World3Boss.bombLevel - 1));
        }

        // The master is measured with the same DamageRange radius as the other actors.
        Vector2 dir = caster.master.transform.position - caster.transform.position;
        if (dir.magnitude < skillVo.DamageRange * MapManager.textSize)
        {
            // A master whose bossElementId is 0 takes damage. Any other master is healed by
            // GetDamage, using BaseDamage and the same level factor.
            if ((caster.master as World3Boss).bossElementId == 0)
            {
                caster.master.ReduceHp(caster, skillVo, dir.normalized, 0.1f * (World3Boss.bombLevel - 1));
            }
            else
            {
                caster.master.AddHp(CommonUtil.GetDamage(skillVo.BaseDamage, 0.1f * (World3Boss.bombLevel - 1)));
            }
        }

        // The pet is taken out of the master's pets list before its GameObject is destroyed.
        caster.master.pets.Remove(caster);
        Destroy(caster.gameObject);

    }
}
