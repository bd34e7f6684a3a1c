/*
 * A burnable that never ignites, burns, plays audio or drops; only the base Start runs,
 * registering its grid cell.
 */
using UnityEngine;

public class BlockStoneItem : BurnItem
{
	protected override void Awake()
	{
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
	}

	public override void DeFire()
	{
	}

	public override void Fire()
	{
	}

	protected override void PlayBurningAudio()
	{
	}

	protected override void Drop()
	{
	}
}
