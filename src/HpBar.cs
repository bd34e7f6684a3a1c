using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hp bar of a head bar (HeadBar.hpBar): its fill, and fhpBar over it, the bar shown for every unit but
/// the local player. Both follow the hp.
/// </summary>
public class HpBar : MonoBehaviour
{
    public Image hpBar;
    public Image fhpBar;

    public void SetValue(uint curr, uint max)
    {
        float fill = max == 0 ? 0f : (float)curr / max;
        hpBar.fillAmount = fill;
        fhpBar.fillAmount = fill;
    }
}
