/*
 * Fires one projectile at a time along a random heading within a cone around attackDirect, every
 * skillVo.Interval seconds once the skill is ready. AI casters play a ready animation, point
 * caster.executeAttack at ExecuteAttack and become ready after ReadyTime. From then on, each
 * interval only plays the attack animation and leaves the shot to caster.executeAttack. Player
 * casters are ready at once and call ExecuteAttack directly. CastBall turns the skill's
 * SkillSubType into a CastType and attaches the matching projectile component to a new GameObject.
 */
using UnityEngine;

public class Skill_Cast_Series : MagicBase
{

	protected override void StartMagic()
	{
		base.StartMagic();
		if (caster.isAI)
		{
            caster.animationManager.Play(AnimationName.Skill_Attack1_Ready);

            // Hands ExecuteAttack to the caster so that code outside this class can fire the shot
            // when the attack animation calls for it.
            caster.executeAttack = new Actor.ExecuteAttack(ExecuteAttack);
			Invoke("Attack", skillVo.ReadyTime);
		}
		else
		{
			isReady = true;
		}
	}
	protected void Attack()
	{
		isReady = true;
	}
	/// <summary>
	/// Left empty so no sound plays at start; ExecuteAttack calls base.PlayAudio once per shot
	/// instead.
	/// </summary>
	protected override void PlayAudio()
	{

	}
	protected override void UpdateMagic()
	{
		base.UpdateMagic();
		// damageTime comes from MagicBase; pushing it forward by Interval limits firing to one
		// shot per interval.
		if (isReady && Time.time > damageTime)
		{
			damageTime = Time.time + skillVo.Interval;

			if (caster.isAI)
			{
				caster.animationManager.Play(AnimationName.Skill_Attack1);
			}
			else
			{
				ExecuteAttack();
			}
		}
	}


	protected virtual void ExecuteAttack()
	{
		if (!isLoadAllAssets)
		{
			return;
		}
		base.PlayAudio();

		// A random offset in whole degrees, from 0 up to half the skill's cone angle.
		int angle = MathUtil.Range(0, (int)(skillVo.Angle / 2), MathRandomEnum.Magic);

		float shotAngle = Mathf.Cos((3.1415926536f * angle) / 180.0f);

		float  dirX = attackDirect.normalized.x;
		float  dirY = attackDirect.normalized.y;
		float  resultY = 0;
		// Solves for a unit vector (x, y) whose dot product with the normalized attack direction
		// equals cos(angle). Because the direction is normalized, dirX²+dirY² is 1, so the factor
		// outside the division does not change the result. Example: direction (0,1) and angle 60
		// give cos 0.5 and square 0, so resultY = 0.5.
		float  square = 4 * dirY * dirY * shotAngle * shotAngle - 4 * (dirX * dirX + dirY * dirY) * (shotAngle * shotAngle - dirX * dirX);
		// Clamps a slightly negative discriminant from float rounding to zero, so Sqrt does not
		// return NaN.
		square = square < 0 ? 0 : square;

		// A random draw chooses between the two roots, which puts the shot on one side of the aim
		// line or the other.
		if (MathUtil.Range(0, 10000, MathRandomEnum.Magic) > 5000)
		{
			resultY = (2 * dirY * shotAngle + Mathf.Sqrt(square)) / 2 * (dirX * dirX + dirY * dirY);
		}
		else
		{
			resultY = (2 * dirY * shotAngle - Mathf.Sqrt(square)) / 2 * (dirX * dirX + dirY * dirY);
		}
		resultY = float.IsNaN(resultY) ? 1 : resultY;
		// x takes the sign of attackDirect.x. Example: direction (1,0) with angle 0 gives resultY
		// 0 and x 1, a shot straight along the aim.
		float x = attackDirect.x > 0 ? Mathf.Sqrt(1 - resultY * resultY) : -Mathf.Sqrt(1 - resultY * resultY);

		Vector2   realAngle = new Vector2(x, resultY);
		// The shot starts 0.04 units in front of the caster's attack point.
		Vector3 pos = (Vector2)caster.attackPos.position + attackDirect.normalized * 0.04f;
		

		if (magicRes.ContainsKey("CastEffect"))
		{
			Object.Destroy(Object.Instantiate(magicRes["CastEffect"], pos, Quaternion.identity), 2);
		}

		CastBall(pos, realAngle);
	}

	protected void CastBall(Vector3 pos, Vector2 dir)
	{
		GameObject obj = new GameObject();
		obj.transform.position = pos;

		// SkillSubType is cast to int and then to CastType, so the configured number must match
		// the enum value.
		CastType type = (CastType)(int) skillVo.SkillSubType;

		if (type == CastType.LineBig)
		{
			obj.AddComponent<Cast_Line_Big>().SetData(caster, skillVo, dir, magicRes, 0);
		}
		else if (type == CastType.LineElectric)
		{
			obj.AddComponent<Cast_Line_ElectricBall>().SetData(caster, skillVo, dir, magicRes, 0);
		}
		else if (type == CastType.LineMulti)
		{
			obj.AddComponent<Cast_Line_Multi>().SetData(caster, skillVo, dir, magicRes, 0);
		}
		else if (type == CastType.LineNormal)
		{
			obj.AddComponent<Cast_Line_Normal>().SetData(caster, skillVo, dir, magicRes, 0);
		}
		else if (type == CastType.LineSplit)
		{
			obj.AddComponent<Cast_Line_Split>().SetData(caster, skillVo, dir, magicRes, 0);
		}
		else if (type == CastType.LineSprite)
		{
			obj.AddComponent<Cast_Line_Sprite>().SetData(caster, skillVo, dir, magicRes, 0);
		}
		else if (type == CastType.LinePhoenix)
		{
			obj.AddComponent<Cast_Line_Phoenix>().SetData(caster, skillVo, dir, magicRes, 0);
		}
		else if (type == CastType.LinedPondFire)
		{
			obj.AddComponent<Cast_Line_PondFire>().SetData(caster, skillVo, dir, magicRes, 0);
		}
		else if (type == CastType.LinedPondArea)
		{
			obj.AddComponent<Cast_Line_PondArea>().SetData(caster, skillVo, dir, magicRes, 0);
		}
		else if (type == CastType.LinedMultStar)
		{
			obj.AddComponent<Cast_Lined_MultStar>().SetData(caster, skillVo, dir, magicRes, 0);
		}
		else if (type == CastType.FollowBouncy)
		{
			Cast_Follow_Bouncy script =  obj.AddComponent<Cast_Follow_Bouncy>();
			script.SetData(caster, skillVo, dir, magicRes, 0);
			// Only the bouncing type gets an initial target: the nearest enemy within ShotRange
			// tiles, searched from this magic object's position and not from the new projectile's
			// position.
			script.followTarget = CommonUtil.FindEnemy(caster, transform.position, skillVo.ShotRange * MapManager.textSize);
		}
		else if (type == CastType.FollowNormal)
		{
			obj.AddComponent<Cast_Follow_Normal>().SetData(caster, skillVo, dir, magicRes, 0);
		}
		else if (type == CastType.FollowMulti)
		{
			obj.AddComponent<Cast_Follow_Multi>().SetData(caster, skillVo, dir, magicRes, 0);
		}
		else if (type == CastType.LineFog)
		{
			// A subtype with no branch here leaves the new GameObject with no projectile
			// component.
			obj.AddComponent<Cast_Line_Fog>().SetData(caster, skillVo, dir, magicRes, 0);
		}
	}
}
