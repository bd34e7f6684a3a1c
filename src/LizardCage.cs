using UnityEngine;

/// <summary>
/// A thrown cage with a lizard in it. It flies like a projectile; where it ends, on a hit or at the
/// end of its flight, it breaks and lets out a lizard (actor SkillValue1) on the caster's side for
/// Duration.
/// </summary>
public class LizardCage : Cast_Base
{
    protected override void Dispose(bool bol = false)
    {
        base.Dispose(bol);
        Vector2 pos = MapManager.GetPos(MapManager.GetGrid(transform.position));
        Singleton<MapManager>.Instance.CreateActor((uint)skillVo.SkillValue1, pos, caster.campType, caster.mapRoom.roomId, caster.ownerId, caster.uid, skillVo.Duration, true);
    }
}
