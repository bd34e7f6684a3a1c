using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// A player's head bar that draws HP step dividers, a segmented energy bar and a brief flash for
/// insufficient energy. UpdateEnergy stores the maximum and the step sizes. ShowNoEnergy reads them
/// back, so it needs a prior UpdateEnergy to size its overlay.
/// </summary>
public class PlayerHeadBar : HeadBar
{
	public float width;
	public Image energyBar1;
	public Image energyBar2;
	public Image energyBar3;
	private uint maxSpValue = 0;

	public List<GameObject> hpSteps = new List<GameObject>();
	public List<GameObject> spSteps = new List<GameObject>();
	private List<uint> spStepValues = new List<uint>();

	void Start()
	{		
		energyBar3.gameObject.SetActive (false);
	}

    /// <summary>
    /// 更新血条
    /// </summary>
	public override void UpdateHp(uint curr, uint max)
	{
        base.UpdateHp(curr, max);

        float stepValue = float.Parse(ParameterCFG.items["31"].Value);
		// Dividers between HP steps. For max 2500 and step 1000, ceil(2.5) − 1 = 2 dividers at 40%
		// and 80% of the width, each shifted by 44.
		int num = Mathf.CeilToInt((float)max / stepValue) - 1;
		float radio = stepValue / max;
		for (int i = 0; i < hpSteps.Count; ++i) 
		{
			if (i >= num) {
				hpSteps [i].SetActive (false);
				continue;
			}
			hpSteps [i].SetActive (true);
			hpSteps [i].transform.localPosition = new Vector3 (width * radio * (i + 1) - 44, 0, 0);
		}
	}

	public override void UpdateEnergy (uint currValue, uint maxValue_, List<uint> stepValues_)
	{
		maxSpValue = maxValue_;
		spStepValues = stepValues_;

		uint totalValue = 0;
		for (int i = 0; i < spSteps.Count; ++i) 
		{
			// A list of n steps needs n − 1 dividers, because the last step ends at the bar's
			// edge.
			if (i >= spStepValues.Count - 1) {
				spSteps [i].SetActive (false);
				continue;
			}
			spSteps [i].SetActive (true);
			totalValue += spStepValues [i];
			// Dividers go at cumulative sums. For steps [30,30,40] with max 100, they sit at 30%
			// and 60% of the width.
			spSteps[i].transform.localPosition = new Vector3(width * totalValue / maxSpValue - 44, 0, 0);
		}		

		// Continuous fill: the current value over the maximum.
		energyBar1.fillAmount = float.Parse(currValue.ToString()) / float.Parse(maxSpValue.ToString());
		totalValue = 0;
		// Counts only fully charged steps. With current 70 and steps [30,30,40], two steps are
		// consumed (60) and the remaining 10 < 40 stops the loop.
		for (int i = 0; i < spStepValues.Count; ++i) 
		{
			if (currValue >= spStepValues [i]) {
				totalValue += spStepValues [i];
				currValue -= spStepValues[i];
			} else {
				break;
			}
		}
		if (totalValue > 0) {
			// Adds 4 units of width to the filled steps, capped at the full width. A zero total
			// hides the bar instead.
			energyBar2.rectTransform.sizeDelta = new Vector2 (Mathf.Min (4 + width * totalValue / maxSpValue, width), 12);
		} else 
		{
			energyBar2.rectTransform.sizeDelta = Vector2.zero;
		}
	}

	public override void ShowNoEnergy(uint count)
	{
		uint value = 0;
		for (uint i = 0; i < count; i++) 
		{
			// Requests beyond the known step count add nothing.
			if (i >= spStepValues.Count) {
				continue;
			}
			value += spStepValues [(int)i];
		}
		energyBar3.rectTransform.sizeDelta = new Vector2(Mathf.Min(4 + width * value / maxSpValue, width), 12);
		energyBar3.gameObject.SetActive (true);
		// The alpha fades 1→0 over 0.2 s and, with Yoyo over two loops, returns to 1 before the
		// overlay is hidden.
		DOTween.To(()=>1f, x=> energyBar3.color = new Color(1,1,1,x),0f,0.2f).SetLoops(2, LoopType.Yoyo).onComplete = delegate()
			{
				energyBar3.gameObject.SetActive(false);
			};
	}
}
