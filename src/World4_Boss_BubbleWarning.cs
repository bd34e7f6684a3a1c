/*
 * The warning stage of the boss bubble. It spawns MainEffect and lives SkillValue3 seconds.
 * Starting 1.5 seconds after Start, it applies the skill's buff each frame to listed actors within
 * 1.2 × MapManager.textSize of its centre.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class World4_Boss_BubbleWarning : MagicEffectBase
{
    //Grid
    private MapRoom mapRoom;
    private Vector2 grid;

    public GameObject Bubble;
    private bool becomeBubble;
    private List<Actor> damageList;

    private void Start()
    {
        grid = MapManager.GetGrid(transform.position);
        if (mapRoom == null)
        {
            mapRoom = Singleton<MapManager>.Instance.currRoom;
        }
        // Uses caster and skillVo, so SetData must have run before Start. The list is fixed from
        // this point on.
        damageList = CommonUtil.DamageList(caster, skillVo);
        becomeBubble = false;
        // Invoke finds the method by its string name, so renaming ChangeBool silently stops the
        // timer.
        Invoke("ChangeBool", 1.5f);
    }
    void ChangeBool()
    {
        becomeBubble = true;
    }
    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0f)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);
        GameObject.Instantiate(magicRes["MainEffect"], transform);
        Destroy(gameObject, skillVo_.SkillValue3);
    }
    private void Update()
    {
        if (becomeBubble)
        {
            for (int i = damageList.Count - 1; i > -1; i--)
            {
                if (Vector2.Distance(damageList[i].transform.position, transform.position) < 1.2 * MapManager.textSize)
                {
                    // The buff is applied again on every frame an actor stays in range once the
                    // delay has passed.
                    damageList[i].AddBuff(caster, skillVo);
                }
            }
        }
    }
}
