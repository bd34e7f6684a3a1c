/*
 * A burnable bomb: three seconds after Fire, or at once on Break, it spawns its break effect,
 * removes itself through base BreakOver, sets its eight neighbours alight and damages every unit
 * in range. While lit it neither spreads a countdown nor hurts units each frame, and lighting
 * plays the Burn animation instead of audio.
 */
using UnityEngine;

public class BombItem : BurnItem
{
	private Animator animator;

	protected override void Awake()
	{
		animator = GetComponentInChildren<Animator>();
	}

	protected override void Update()
	{
		if (isFire && Time.time - fireTime > 3f)
		{
			FireOver();
		}
	}

	protected override void FireNearBurn()
	{
		// The eight cells around the bomb, own cell skipped; unlit burnables there ignite at once
		// through BombFire, with no countdown, so bombs chain.
		for (int i = -1; i < 2; i++)
		{
			for (int j = -1; j < 2; j++)
			{
				if (i != 0 || j != 0)
				{
					Vector2 key = new Vector2(i + gridPos.x, j + gridPos.y);
					if (burnItemPos.ContainsKey(key) && !burningPos.ContainsKey(key))
					{
						burnItemPos[key].BombFire();
					}
				}
			}
		}
	}

	public override void Fire()
	{
		isFire = true;
		fireTime = Time.time;
		// Add throws if this cell is already listed as burning.
		burningPos.Add(gridPos, this);
		animator.Play("Burn");
	}

	public override void DeFire()
	{
		burns.Clear();
		actorList.Clear();
		if (isFire)
		{
			animator.Play("Idle");
			Object.Destroy(Object.Instantiate(deFireEffect, base.transform), 0.5f);
		}
		isFire = false;
		burningPos.Remove(gridPos);
	}

	public override void FireOver()
	{
		Object.Destroy(Object.Instantiate(breakEffect, base.transform.position, Quaternion.identity), 2f);
		BreakOver();
	}

	public override void Break()
	{
		Object.Destroy(Object.Instantiate(breakEffect, base.transform.position, Quaternion.identity), 2f);
		BreakOver();
	}

	protected override void BreakOver()
	{
		base.BreakOver();
		FireNearBurn();
		// The blast radius is parameter "4" in map text-size units; every unit whose position is
		// within it takes parameter "3" damage.
		float num = float.Parse(ParameterCFG.items["4"].Value) * MapManager.textSize;
		for (int i = 0; i < mapRoom.allUnits.Count; i++)
		{
			if (Vector2.Distance(base.transform.position, mapRoom.allUnits[i].currPos) < num)
			{
				mapRoom.allUnits[i].ReduceHp(ParameterCFG.items["3"].Value, 0u, 0f, string.Empty, string.Empty);
			}
		}
	}
}
