/*
 * A burnable cactus that needs three burns to be destroyed: each burn ends after one second and
 * moves it from undamaged to little to full damage. Only a burn at full damage runs base BreakOver
 * and removes it. Explosions don't light it, it drops nothing, and its burning neither spreads nor
 * hurts units. Touching it hurts an actor by parameter "54", then no hit lands for parameter "55"
 * seconds.
 */
using UnityEngine;

public class CactiItem : BurnItem
{
	public GameObject unDamage;

	public GameObject littleDamage;

	public GameObject fullDamage;

	[HideInInspector]
	public bool canFire;

	private bool actorCanBeEffect;

	protected override void Awake()
	{
		damageValue = ParameterCFG.items["54"].Value;
		canFire = true;
		actorCanBeEffect = true;
	}

	protected override void PlayBurningAudio()
	{
	}

	protected override void Update()
	{
		// Clearing isFire and setting canFire lets the cactus be lit again for the next damage
		// stage.
		if (isFire && Time.time - fireTime > 1f)
		{
			if (fireEffect_ != null)
			{
				Object.Destroy(fireEffect_);
				fireEffect_ = null;
			}
			BreakOver();
			isFire = false;
			canFire = true;
		}
	}

	public override void BombFire()
	{
	}

	protected override void BreakOver()
	{
		if (unDamage.activeInHierarchy)
		{
			unDamage.SetActive(false);
			littleDamage.SetActive(true);
		}
		else if (littleDamage.activeInHierarchy)
		{
			littleDamage.SetActive(false);
			fullDamage.SetActive(true);
		}
		else if (fullDamage.activeInHierarchy)
		{
			if (breakEffect != null)
			{
				Object.Destroy(Object.Instantiate(breakEffect, base.transform.position, Quaternion.identity), 2f);
			}
			base.BreakOver();
		}
	}

	protected override void Drop()
	{
	}

	public override void Fire()
	{
		isFire = true;
		if (audioPlayer == null)
		{
			audioPlayer = Singleton<AudioManager>.Instance.GetAudioPlayer();
		}
		audioPlayer.Play(AudioCFG.items["2112"].Value, false);
		PlayBurningAudio();
		// canFire stops a second Fire during one burn from restarting the one-second timer, and
		// the fireEffect_ check stops a second flame effect.
		if (canFire)
		{
			fireTime = Time.time;
			canFire = false;
		}
		if (fireEffect != null && fireEffect_ == null)
		{
			fireEffect_ = Object.Instantiate(fireEffect, base.transform);
		}
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		Actor actor = collision.transform.GetComponent<Actor>();
		if (actor != null && actorCanBeEffect)
		{
			actor.ReduceHp(damageValue, 0u, 0f, string.Empty, string.Empty);
			actorCanBeEffect = false;
			// One flag serves all actors, so after any hit no actor is hurt until the delay ends.
			Invoke("ChangeToCannotEffect", float.Parse(ParameterCFG.items["55"].Value));
		}
	}

	private void ChangeToCannotEffect()
	{
		actorCanBeEffect = true;
	}
}
