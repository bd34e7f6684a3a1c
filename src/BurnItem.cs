/*
 * A map object that catches fire, burns for three seconds and is then removed. Two static maps
 * shared by all instances link the fires: burnItemPos holds each burnable by grid cell from Start,
 * and burningPos holds those alight from Fire until DeFire, BreakOver or OnDestroy. While lit,
 * Update counts down on each unlit neighbour to set it alight and hurts nearby units at a fixed
 * interval; after three seconds FireOver plays an effect and BreakOver frees the cell. Break plays
 * its effect, removes the object and rolls a drop.
 */
using System.Collections.Generic;
using UnityEngine;

public class BurnItem : SceneItem
{
	public GameObject fireEffect;

	public GameObject breakEffect;

	public GameObject deFireEffect;

	public GameObject fireOverEffect;

	[HideInInspector]
	public bool isFire;

	public float fireTime;

	protected Vector2 gridPos;

	protected GameObject fireEffect_;

	protected AudioPlayer audioPlayer;

	protected float damageTime;

	protected float intervalTime;

	protected string damageValue;

	protected Dictionary<uint, int> actorList = new Dictionary<uint, int>();

	/// <summary>
	/// Countdown per neighbouring cell, started at 100 and lowered by one each frame this item
	/// burns.
	/// </summary>
	protected Dictionary<Vector2, int> burns = new Dictionary<Vector2, int>();

	public static Dictionary<Vector2, BurnItem> burningPos = new Dictionary<Vector2, BurnItem>();

	public static Dictionary<Vector2, BurnItem> burnItemPos = new Dictionary<Vector2, BurnItem>();

	protected virtual void Awake()
	{
		damageValue = ParameterCFG.items["19"].Value;
		intervalTime = float.Parse(ParameterCFG.items["20"].Value);
	}

	protected override void Start()
	{
		base.Start();
		gridPos = MapManager.GetGrid(base.transform.position);
		// The first item on a cell keeps it; later ones on the same cell are not registered.
		if (!burnItemPos.ContainsKey(gridPos))
		{
			burnItemPos.Add(gridPos, this);
		}
	}

	protected virtual void Update()
	{
		if (isFire)
		{
			FireNearBurn();
			FireNearActor();
			if (Time.time - fireTime > 3f)
			{
				FireOver();
			}
		}
	}

	protected virtual void FireNearBurn()
	{
		for (int i = -1; i < 2; i++)
		{
			for (int j = -1; j < 2; j++)
			{
				// Includes the own cell, which is skipped because it is in burningPos. A
				// neighbour's count reads 100 minus the frames counted, so it goes below zero and
				// ignites on the 101st frame.
				Vector2 key = new Vector2(i + gridPos.x, j + gridPos.y);
				if (burnItemPos.ContainsKey(key) && !burningPos.ContainsKey(key))
				{
					if (!burns.ContainsKey(key))
					{
						burns.Add(key, 100);
					}
					burns[key]--;
					if (burns[key] < 0)
					{
						burns.Remove(key);
						burnItemPos[key].Fire();
					}
				}
			}
		}
	}

	protected virtual void FireNearActor()
	{
		// damageTime starts at 0, so units are hurt on the first lit frame and then every
		// parameter "20" seconds.
		if (!(Time.time > damageTime))
		{
			return;
		}
		damageTime = Time.time + intervalTime;
		for (int i = 0; i < mapRoom.allUnits.Count; i++)
		{
			Actor actor = mapRoom.allUnits[i];
			// Distance is measured to the edge of the unit's circle collider, within one textSize.
			if ((actor.currPos - base.transform.position).magnitude - actor.circleCollider2D.radius < MapManager.textSize * 1f)
			{
				actor.ReduceHp(damageValue, 1u, 0f, ParameterCFG.items["23"].Value, "20");
			}
		}
	}

	public virtual void BombFire()
	{
		Fire();
	}

	public virtual void Fire()
	{
		isFire = true;
		if (audioPlayer == null)
		{
			audioPlayer = Singleton<AudioManager>.Instance.GetAudioPlayer();
		}
		audioPlayer.Play(AudioCFG.items["2112"].Value, false);
		PlayBurningAudio();
		fireTime = Time.time;
		// Add throws if the cell is already burning; FireNearBurn only lights cells not in
		// burningPos.
		burningPos.Add(gridPos, this);
		if (fireEffect != null)
		{
			fireEffect_ = Object.Instantiate(fireEffect, base.transform);
		}
	}

	protected virtual void PlayBurningAudio()
	{
		audioPlayer.Play2(AudioCFG.items["2113"].Value, true);
	}

	public virtual void DeFire()
	{
		if (audioPlayer != null)
		{
			audioPlayer.Play(AudioCFG.items["2115"].Value, false);
		}
		burns.Clear();
		actorList.Clear();
		// Effects are touched only if lit; the douse effect is parented to this object and removed
		// after 0.5 s.
		if (isFire)
		{
			Object.Destroy(fireEffect_);
			if (deFireEffect != null)
			{
				Object.Destroy(Object.Instantiate(deFireEffect, base.transform), 0.5f);
			}
		}
		isFire = false;
		burningPos.Remove(gridPos);
	}

	public virtual void FireOver()
	{
		if (fireOverEffect != null)
		{
			Object.Destroy(Object.Instantiate(fireOverEffect, base.transform.position, Quaternion.identity), 2f);
		}
		else
		{
			Singleton<ResourceManager>.Instance.LoadEffect("Camp_fireOut", delegate(GameObject effect)
			{
				Object.Destroy(Object.Instantiate(effect, base.transform.position, Quaternion.identity), 2f);
			});
		}
		// Ends through BreakOver with no drop, unlike Break.
		BreakOver();
	}

	public override void Break()
	{
		if (breakEffect != null)
		{
			Object.Destroy(Object.Instantiate(breakEffect, base.transform.position, Quaternion.identity), 2f);
		}
		BreakOver();
		Drop();
	}

	protected virtual void BreakOver()
	{
		if (burningPos.ContainsKey(gridPos))
		{
			burningPos.Remove(gridPos);
		}
		if (burnItemPos.ContainsKey(gridPos))
		{
			burnItemPos.Remove(gridPos);
		}
		if (fireEffect_ != null)
		{
			Object.Destroy(fireEffect_);
		}
		// Destroy takes effect at the end of the frame, so the path and hole data after it are
		// still set back to open.
		Object.Destroy(base.gameObject);
		MapManager.SetPathData(gridPos, true);
		MapManager.SetPathHoleData(gridPos, true);
	}

	protected virtual void Drop()
	{
		if (Singleton<MapManager>.Instance.currWorldLevelVo != null)
		{
			Singleton<MapManager>.Instance.RandomDrop(Singleton<MapManager>.Instance.currWorldLevelVo.CrateDrop, base.transform.position, false, false, false);
		}
	}

	private void OnDestroy()
	{
		if (audioPlayer != null)
		{
			audioPlayer.Stop();
			audioPlayer = null;
		}
		burns.Clear();
		actorList.Clear();
		burningPos.Remove(gridPos);
		// Removes the entry only if it is this item, so another item registered on the cell keeps
		// it.
		if (burnItemPos.ContainsKey(gridPos) && burnItemPos[gridPos] == this)
		{
			burnItemPos.Remove(gridPos);
		}
	}
}
