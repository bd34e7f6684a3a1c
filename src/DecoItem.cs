/*
 * On Awake hides all of decoItems and shows one at random; an empty list throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class DecoItem : MonoBehaviour
{
	public List<GameObject> decoItems = new List<GameObject>();

	private void Awake()
	{
		for (int i = 0; i < decoItems.Count; i++)
		{
			decoItems[i].SetActive(false);
		}
		decoItems[Random.Range(0, decoItems.Count)].SetActive(true);
	}
}
