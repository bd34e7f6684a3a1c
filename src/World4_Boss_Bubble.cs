/*
 * A boss bubble that lives SkillValue3 seconds. Each frame it applies the skill's buff to every
 * actor in its damage list within 0.1 units of its centre.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class World4_Boss_Bubble : MagicEffectBase
{
    //Grid
    private MapRoom mapRoom;
    private Vector2 grid;
    private List<Actor> damageList;

    public GameObject Bubble;
    #region 初始化所有参数
    private void Start()
    {
        // The list is captured once at Start, so actors that appear later are never checked. It
        // uses caster and skillVo, so SetData must have run before Start.
        damageList = CommonUtil.DamageList(caster, skillVo);

        grid = MapManager.GetGrid(transform.position);
        if (mapRoom == null)
        {
            mapRoom = Singleton<MapManager>.Instance.currRoom;
        }
    }
    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0f)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);
        GameObject.Instantiate(magicRes["SubEffect"], transform);
        Destroy(gameObject, skillVo.SkillValue3);
    }
    #endregion
    private void Update()
    {
        for (int i = damageList.Count - 1; i > -1; i--)
        {
            if (Vector2.Distance(damageList[i].transform.position, transform.position) < 0.1f)
            {
                // The buff is applied again on every frame an actor stays in range; nothing limits
                // it to once.
                damageList[i].AddBuff(caster, skillVo);
            }
        }
    }
}
