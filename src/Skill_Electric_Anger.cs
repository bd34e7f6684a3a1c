/*
 * A spinning variant of the lightning beam. Once ready, it turns endDirect by 10° each frame
 * before running the base update. It turns off target auto-locking and clears caster.isAnger when
 * it ends.
 */
using UnityEngine;

public class Skill_Electric_Anger : Skill_Electric
{
	protected override void UpdateMagic()
	{
		if (isReady)
		{
			endDirect = Quaternion.AngleAxis(10, Vector3.forward) * endDirect;
			base.UpdateMagic();
		}
	}

	protected override void AutoLockTarget()
	{
		
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		caster.isAnger = false;
	}
}
