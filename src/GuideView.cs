using UnityEngine;

/// <summary>
/// The tutorial's hints (window "GuideView"): each call shows its hint in place of the one before.
/// </summary>
public class GuideView : Singleton<GuideView>
{
    public GameObject title;
    public GameObject selectFire;
    public GameObject drag;
    public GameObject holdWater;

    void OnEnable()
    {
        Show(null);
    }

    private void Show(GameObject hint)
    {
        title.SetActive(hint == title);
        selectFire.SetActive(hint == selectFire);
        drag.SetActive(hint == drag);
        holdWater.SetActive(hint == holdWater);
    }

    public void ShowTitle()
    {
        Show(title);
    }

    public void ShowSelectFire()
    {
        Show(selectFire);
    }

    public void ShowDrag(bool show)
    {
        Show(show ? drag : null);
    }

    public void ShowHoldWater()
    {
        Show(holdWater);
    }
}
