/*
 * On Break spawns a one-second effect and destroys the object, using the breakEffect prefab if
 * set, otherwise loading breakEffectRes by name; with neither, the object stays.
 */
using UnityEngine;

public class BreakItem : SceneItem
{
	public GameObject breakEffect;

	public string breakEffectRes = string.Empty;

	public override void Break()
	{
		if (breakEffect != null)
		{
			Object.Destroy(Object.Instantiate(breakEffect, base.transform.position, Quaternion.identity), 1f);
			Object.Destroy(base.gameObject);
		}
		else if (!string.IsNullOrEmpty(breakEffectRes))
		{
			// The object is destroyed only once the effect has loaded, inside the callback.
			Singleton<ResourceManager>.Instance.LoadEffect(breakEffectRes, delegate(GameObject go)
			{
				Object.Destroy(Object.Instantiate(go, base.transform.position, Quaternion.identity), 1f);
				Object.Destroy(base.gameObject);
			});
		}
	}
}
