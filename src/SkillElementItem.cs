/*
 * Shows one element icon, loaded asynchronously by id. Status 1 draws it opaque, 0 and 2 draw it
 * half-transparent, and only status 0 shows the wrong marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillElementItem : MonoBehaviour
{
    public Image elementIcon;
    public GameObject wrongObj;

    public void SetData(uint element, int status)
    {
        Singleton<ResourceManager>.Instance.LoadItemIcon("Icon_Element_" + element, (icon) => { elementIcon.sprite = icon; });
        if (status == 1)
        {
            elementIcon.color = new Color(1, 1, 1, 1);
        }
        else
        {
            elementIcon.color = new Color(1, 1, 1, 0.5f);
        }
        wrongObj.SetActive(status == 0);
    }
}
