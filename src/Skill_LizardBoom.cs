/*
 * Spawns a LizardBoom object at the centre of the caster's grid cell, hands it the caster, skill
 * data and resources, and then removes this magic object at once.
 */
using UnityEngine;


public class Skill_LizardBoom : MagicBase
{
    
    protected override void StartMagic()
    {
        base.StartMagic();     

        GameObject lizardBoomObject = new GameObject();
        lizardBoomObject.transform.position = MapManager.GetPos(MapManager.GetGrid(caster.transform.position));
        var boom = lizardBoomObject.AddComponent<LizardBoom>();
        boom.SetData(caster, skillVo, Vector2.zero, magicRes);


        GameObject.Destroy(gameObject);
    }
}
