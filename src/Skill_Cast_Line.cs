/*
 * Charge skill that sends a fan of projectiles along attackDirect, fired on MagicDestory for a
 * player and from Attack for an AI. ExecuteAttack makes the cast effect and one projectile per fan
 * index. CastBall chooses the projectile component from SkillSubType and passes it the charge
 * fraction, and subclasses reuse CastBall with their own direction patterns.
 */
using UnityEngine;
using UnityEngine.UI;

/*
* 扇形技（目前为直线形式）
*/
public class Skill_Cast_Line : Skill_Capacity
{
    public override void MagicDestory()
    {
        base.MagicDestory();
        // Runs after base.MagicDestory, so the charge effect is already gone and capacityFull is
        // set; AI casters fire from Attack instead.
        if(!caster.isAI)
        ExecuteAttack();
    }
    /// <summary>
    /// Left empty so that calls through PlayAudio make no sound here; ExecuteAttack plays the sound
    /// through base.PlayAudio at the moment of firing.
    /// </summary>
    protected override void PlayAudio()
    {

    }
    /// <summary>
    /// 施放
    /// </summary>
    protected override void ExecuteAttack() {
        if(!isLoadAllAssets) return;
        Destroy(gameObject, 0.5f);
        base.PlayAudio();
        // castPos, 0.04 ahead of attackPos, only places the cast effect; the projectiles start 0.1
        // from attackPos along their own directions.
        Vector3 castPos=(Vector3)((Vector2)caster.attackPos.position+attackDirect.normalized*0.04f);
        if (magicRes.ContainsKey("CastEffect"))
        {
            Destroy(Instantiate(magicRes["CastEffect"], castPos, Quaternion.identity), 2);
        }
        // Index i turns the aim by i*Angle degrees around the z axis; SkillValue1 = 4 gives i =
        // -2, -1, 0 and 1, so projectiles at -2, -1, 0 and +1 times Angle.
        for (int i = Mathf.CeilToInt(-skillVo.SkillValue1 / 2); i < Mathf.CeilToInt(skillVo.SkillValue1 / 2); i++)
        {
            Vector2 dir = Quaternion.AngleAxis((float)(i * skillVo.Angle), Vector3.forward) * attackDirect.normalized;
            Vector2 posOffSet = dir.normalized * 0.1f;
            Vector3 pos = caster.attackPos.position + (Vector3)posOffSet;
     CastBall(pos, dir);
        }
    }
    protected void CastBall(Vector3 pos,Vector2 dir)
    {
        // A subtype that matches no branch leaves this new GameObject without any projectile
        // component.
        GameObject go = new GameObject();
        go.transform.position = pos;
        // Every branch gets the same arguments; the fraction (Time.time - pressTime)/ChargeTime is
        // capped at 1, e.g. 0.5 for a hold half as long as ChargeTime.
        CastType castType = (CastType)skillVo.SkillSubType;
        if (castType == CastType.LineBig)
        {
            go.AddComponent<Cast_Line_Big>().SetData(caster, skillVo, dir, magicRes, Mathf.Min(1, (Time.time - pressTime) / (float)skillVo.ChargeTime));
        }
        else if (castType == CastType.LineElectric)
        {
            go.AddComponent<Cast_Line_ElectricBall>().SetData(caster, skillVo, dir, magicRes, Mathf.Min(1, (Time.time - pressTime) / (float)skillVo.ChargeTime));
        }
        else if (castType == CastType.LineMulti)
        {
            go.AddComponent<Cast_Line_Multi>().SetData(caster, skillVo, dir, magicRes, Mathf.Min(1, (Time.time - pressTime) / (float)skillVo.ChargeTime));
        }
        else if (castType == CastType.LineNormal)
        {
            go.AddComponent<Cast_Line_Normal>().SetData(caster, skillVo, dir, magicRes, Mathf.Min(1, (Time.time - pressTime) / (float)skillVo.ChargeTime));
        }
        else if (castType == CastType.LineSplit)
        {
            go.AddComponent<Cast_Line_Split>().SetData(caster, skillVo, dir, magicRes, Mathf.Min(1, (Time.time - pressTime) / (float)skillVo.ChargeTime));
        }
        else if (castType == CastType.LineSprite)
        {
            go.AddComponent<Cast_Line_Sprite>().SetData(caster, skillVo, dir, magicRes, Mathf.Min(1, (Time.time - pressTime) / (float)skillVo.ChargeTime));
        }
        else if (castType == CastType.LinePhoenix)
        {
            go.AddComponent<Cast_Line_Phoenix>().SetData(caster, skillVo, dir, magicRes, Mathf.Min(1, (Time.time - pressTime) / (float)skillVo.ChargeTime));
        }
        else if (castType == CastType.LinedPondFire)
        {
            go.AddComponent<Cast_Line_PondFire>().SetData(caster, skillVo, dir, magicRes, Mathf.Min(1, (Time.time - pressTime) / (float)skillVo.ChargeTime));
        }
        else if (castType == CastType.LinedPondArea)
        {
            go.AddComponent<Cast_Line_PondArea>().SetData(caster, skillVo, dir, magicRes, Mathf.Min(1, (Time.time - pressTime) / (float)skillVo.ChargeTime));
        }
        else if (castType == CastType.LinedMultStar)
        {
            go.AddComponent<Cast_Lined_MultStar>().SetData(caster, skillVo, dir, magicRes, Mathf.Min(1, (Time.time - pressTime) / (float)skillVo.ChargeTime));
        }
        else if (castType == CastType.FollowBouncy)
        {
            Cast_Follow_Bouncy castFollow = go.AddComponent<Cast_Follow_Bouncy>();
            castFollow.SetData(caster, skillVo, dir, magicRes, Mathf.Min(1, (Time.time - pressTime) / (float)skillVo.ChargeTime));
            // The follow target is searched from this skill object's position, not the
            // projectile's.
            castFollow.followTarget = CommonUtil.FindEnemy(caster, transform.position, skillVo.ShotRange * MapManager.textSize);
        }
        else if (castType == CastType.FollowNormal)
        {
            go.AddComponent<Cast_Follow_Normal>().SetData(caster, skillVo, dir, magicRes, Mathf.Min(1, (Time.time - pressTime) / (float)skillVo.ChargeTime));
        }
        else if (castType == CastType.FollowMulti)
        {
            go.AddComponent<Cast_Follow_Multi>().SetData(caster, skillVo, dir, magicRes, Mathf.Min(1, (Time.time - pressTime) / (float)skillVo.ChargeTime));
        }
        else if (castType == CastType.LineFog)
        {
            go.AddComponent<Cast_Line_Fog>().SetData(caster, skillVo, dir, magicRes, Mathf.Min(1, (Time.time - pressTime) / (float)skillVo.ChargeTime));
        }
    }
}
