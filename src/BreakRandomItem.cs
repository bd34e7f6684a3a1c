/*
 * On Awake hides all of decoItems and shows one at random; an empty list throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class BreakRandomItem : BreakItem
{
	public List<GameObject> decoItems = new List<GameObject>();

	protected void Awake()
	{
		for (int i = 0; i < decoItems.Count; i++)
		{
			decoItems[i].SetActive(false);
		}
		decoItems[Random.Range(0, decoItems.Count)].SetActive(true);
	}
}
