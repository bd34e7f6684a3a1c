/*
 * Lightning beam that can chain from target to target. For AI casters it waits ReadyTime after a
 * ready animation; for players it runs at once. Each frame, UpdateEffect prunes dead links and
 * lays out the pooled beam particles, either one beam to the first wall or one beam per hop along
 * findTargets. Every Interval, FindEnemy rebuilds the chain and DoDamage hits it. targetPos and
 * sceneItem are then passed to SceneManager.EnvirProcess.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Skill_Electric : MagicBase
{
	/// <summary>
	/// A separate timer so a shield in the beam's path is hit at most once per Interval.
	/// </summary>
	protected float shieldDamageTime;
	protected Vector3 targetPos;
	protected SceneItem sceneItem;
	/// <summary>
	/// The chain in order: the caster first, then each target hit in turn.
	/// </summary>
	protected List<Actor> findTargets = new List<Actor>();
	protected List<Vector2> linePosList = new List<Vector2>();
	/// <summary>
	/// Pooled beam particle systems, one for each hop; unused ones are deactivated and not
	/// destroyed.
	/// </summary>
	protected List<ParticleSystem> lightnings = new List<ParticleSystem>();
	/// <summary>
	/// The world length that a beam with scale 1 covers; beam widths are scaled relative to it.
	/// </summary>
	protected float effectLenght = 0.8f;

	protected override void StartMagic()
	{
		base.StartMagic();
		if (caster.isAI)
		{
			caster.animationManager.Play(AnimationName.Skill_Loop_Attack1_Ready);
			Invoke ("Attack", skillVo.ReadyTime);
		}
	}

	void Attack()
	{
		// If the caster died during the ready time, the skill ends without firing.
		if (caster.isDead)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		else
		{
			caster.animationManager.Play(AnimationName.Skill_Loop_Attack1);
			isReady = true;
		}
	}

	protected override void UpdateMagic()
	{
		// Player casters never set isReady, so the !caster.isAI check is what lets them run.
		if (!caster.isAI || isReady)
		{
			base.UpdateMagic();
			UpdateEffect();
			if (Time.time > damageTime)
			{
				damageTime = Time.time + skillVo.Interval;

				// The chain is rebuilt from the current aim every interval, not every frame.
				FindEnemy(attackDirect);
				DoDamage();

				SceneManager.EnvirProcess(targetPos, skillVo.Display, sceneItem);
			}
		}
	}

	// 敌人查询
	protected void FindEnemy(Vector2 direct)
	{
		// The first hop searches within ShotRange around attackDirect; later hops search within
		// SkillValue1, aimed along the previous hop. SkillSubType 0 stops after the first target.
		// The loop ends because GetTarget skips actors already in the chain.
		findTargets.Clear();
		Vector3 srcPos = caster.currPos;
		findTargets.Add(caster);
		bool isCaster = true;
		while (true)
		{
			Actor target =  GetTarget(srcPos, direct, isCaster);
			isCaster = false;

			if (target == null)
			{
				break;
			}

			findTargets.Add(target);
			if (findTargets.Count > 1 && skillVo.SkillSubType == 0)
			{
				break;
			}
			Vector3 tTargetPos = target.currPos;

			// The next hop is searched along the direction of the hop just made.
			direct = (tTargetPos - srcPos);
			srcPos = tTargetPos;
		}
	}

	// 播放效果
	protected virtual void UpdateEffect()
	{
		int index = 0;

		int count = findTargets.Count;
		int tIndex = count - 1;
		for (; tIndex > -1; tIndex --)
		{
			// Prunes dead links from the end so RemoveAt does not shift the indexes still to be
			// checked.
			if (findTargets[tIndex].isDead)
			{
				findTargets.RemoveAt(tIndex);
			}
		}
		// With no target in the chain, a single beam is drawn from the caster's attack point and
		// stops at the first wall or after effectLenght.
		if (findTargets.Count < 2)
		{
			
			if (index >= lightnings.Count)
			{
				lightnings.Add(Object.Instantiate(magicRes["MainEffect"]).GetComponentInChildren<ParticleSystem>());
			}
			Vector2 dir = caster.attackPos.position + (Vector3)attackDirect.normalized * 0.04f;
			RaycastHit2D hit = Physics2D.Raycast(dir, attackDirect, effectLenght, LayerUtil.WallMasks());
			if (hit.collider == null)
			{
				sceneItem = null;
				targetPos = dir + attackDirect.normalized * effectLenght;
			}
			else
			{
				sceneItem = hit.collider.GetComponent<SceneItem>();
				targetPos = hit.point;
			}
			// A raycast that hits nothing returns hit.point at zero, which gives the full length
			// 1. Otherwise the beam is shortened to the distance to the wall.
			float length = hit.point == Vector2.zero ? 1 : (hit.point - dir).magnitude / effectLenght;

			lightnings[index].gameObject.SetActive(true);
			lightnings[index].transform.position = dir;
			ParticleSystem.MainModule main = lightnings[index].main;
			main.startSizeX = new ParticleSystem.MinMaxCurve(length * 1.8f);
			// Rotation in radians measured from Vector2.left and spread over 0–360° by the sign of
			// y. Example: aim (0,-1) is 90° from left with y below zero, giving 270°, about 4.71
			// rad.
			main.startRotation = new ParticleSystem.MinMaxCurve(0.01745329254f * (attackDirect.y < 0 ? 360 - Vector2.Angle(attackDirect, Vector2.left) : Vector2.Angle(attackDirect, Vector2.left)));

			if (hit.collider != null)
			{
				ShieldBase shield = hit.collider.GetComponent<ShieldBase>();
				if (shield != null && Time.time > shieldDamageTime)
				{
					shieldDamageTime = Time.time + skillVo.Interval;
					shield.ReduceHp(CommonUtil.GetDamage(skillVo.BaseDamage));
				}
			}

			index ++;
		}
		else
		{
			sceneItem = null;
			// Environmental effects go to the last link in the chain.
			targetPos = findTargets [findTargets.Count - 1].transform.position;

			for (; index < findTargets.Count - 1; index++)
			{
				if (index >= lightnings.Count)
				{
					if (index == 0)
					{
						// The first hop uses MainEffect and later hops use SubEffect; a pooled
						// slot keeps whichever effect it was created with.
						lightnings.Add(Object.Instantiate(magicRes["MainEffect"]).GetComponentInChildren<ParticleSystem>());
					}
					else
					{
						lightnings.Add(Object.Instantiate(magicRes["SubEffect"]).GetComponentInChildren<ParticleSystem>());
					}
				}
				lightnings[index].gameObject.SetActive(true);
				float length = 1;

				if (index == 0)
				{
					// attackDirect is overwritten with each hop's vector, so after this loop it
					// holds the last hop's direction.
					attackDirect = findTargets [index + 1].currPos - findTargets [index].attackPos.position;
					lightnings[index].transform.position = findTargets [index].attackPos.position + (Vector3)attackDirect.normalized * 0.04f;
				}
				else
				{
					attackDirect = findTargets[index + 1].currPos - findTargets[index].currPos;
					lightnings[index].transform.position = findTargets [index].currPos;
				}

				if (magicRes.ContainsKey("HitEffect"))
				{
					// Spawned on the next target every frame while the chain holds, each copy
					// living 1.5 seconds.
					Destroy(Object.Instantiate(magicRes["HitEffect"],findTargets[index + 1].transform),1.5f);
				}
				length = attackDirect.magnitude / effectLenght;

				ParticleSystem.MainModule main = lightnings[index].main;
				main.startSizeX = new ParticleSystem.MinMaxCurve(length * 1.8f);
				main.startRotation = new ParticleSystem.MinMaxCurve(0.01745329254f * (attackDirect.y < 0 ? 360 - Vector2.Angle(attackDirect, Vector2.left) : Vector2.Angle(attackDirect, Vector2.left)));
			}
		}

		// Hides the pooled beams left over from a longer chain.
		for (; index < lightnings.Count; index++)
		{
			lightnings[index].gameObject.SetActive(false);
		}
	}

	// 伤害
	protected void DoDamage()
	{
		// Besides the chain itself, hits every actor listed in a chained actor's mapTerrainBuff,
		// without adding any actor twice. The caster, null entries and dead actors are skipped.
		List<Actor> list = new List<Actor>(findTargets);
		for (int index = 0; index < findTargets.Count; index ++)
		{
			if (findTargets [index].mapTerrainBuff != null)
			{
				List<Actor> tactorList = findTargets [index].mapTerrainBuff.actorList;
				for(int j = 0; j < tactorList.Count; j ++)
				{
					if (!list.Contains(tactorList[j]))
					{
						list.Add (tactorList[j]);
					}
				}
			}
		}
		for (int index = 0; index < list.Count; index ++)
		{
			if (list [index] == null || list [index].isDead || list[index] == caster)
			{
				continue;
			}
			// The hit direction runs from the caster to each target.
			list[index].ReduceHp(caster, skillVo, list[index].currPos - caster.currPos, 0);
		}
	}

	// 获取目标
	protected Actor GetTarget(Vector2 srcPos, Vector2 norVec, bool isCaster = false)
	{
		// Returns the nearest candidate that is not immune and not already chained, lies within
		// half of skillVo.Angle of norVec and has no wall between srcPos and it. Candidates always
		// come from around the caster's position, while distance is measured from srcPos. Example:
		// Angle 60 accepts anything within 30° of the aim.
		Actor target = null;

		float range = float.MaxValue;

		float findLength = (isCaster ? skillVo.ShotRange : skillVo.SkillValue1) * MapManager.textSize;

		List<Actor> list = CommonUtil.DamageList(caster, skillVo, caster.transform.position, findLength);
		for (int index = list.Count - 1; index > -1; index--)
		{
			if (list[index].isImmune || findTargets.Contains(list[index]))
			{
				continue;
			}

			Vector2 direct = (Vector2)list[index].currPos - srcPos;
			float distance = direct.magnitude;
			if (distance < range)
			{
				float angle = Mathf.Acos (Vector2.Dot (norVec.normalized, direct.normalized)) * Mathf.Rad2Deg;
				// The exact-direction test admits a candidate straight ahead even when Acos of a
				// rounded dot product above 1 gives NaN.
				if (angle < skillVo.Angle / 2 || norVec.normalized == direct.normalized)
				{
					RaycastHit2D hit = Physics2D.Raycast (srcPos, (Vector2)list [index].currPos - srcPos, distance, LayerUtil.WallMasks());

					if (hit.collider == null) {
						range = distance;
						target = list [index];
					}
				}
			}
		}
		return target;
	}

	// 对象销毁
	protected override void OnDestroy()
	{
		base.OnDestroy();
		for (int index = 0; index < lightnings.Count; index ++)
		{
			// The pooled beams are separate scene objects, so they are destroyed here with the
			// skill.
			UnityEngine.Object.Destroy(lightnings[index].gameObject);
		}
	}
}
