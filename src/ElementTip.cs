/*
 * Shows rows of element combinations next to a target. ShowTip stores the target and fills the
 * rows from the player's held elements plus one new element. Update then keeps the tip beside the
 * target each frame, and HideTip deactivates the whole tip.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ElementTip : MonoBehaviour {

    private Transform target;
    public List<ElementTipItem> elementTipItems = new List<ElementTipItem>();

    private void Update () {
        if (target != null) {
            // The tip goes on the side of the target away from the player: a target right of the
            // player gets +0.4 x, otherwise -0.4.
            if (target.position.x > GameData.myself.transform.position.x) {
                transform.position = CommonUtil.WorldToScreenPoint(target.position + new Vector3(0.4f, 0.2f));
            } else {
                transform.position = CommonUtil.WorldToScreenPoint(target.position + new Vector3(-0.4f, 0.2f));
            }
        }
    }

    /// <summary>
    /// With two held elements only row 0 shows, as (e0, e1, new). With three, each row swaps one
    /// held slot for the new element: (e0, e1, new), (e0, new, e2) and (new, e1, e2). Any other
    /// count leaves the tip and its rows as they were. Both cases index three rows, so
    /// elementTipItems needs at least three entries.
    /// </summary>
    public void ShowTip (Transform target_, uint element) {
        target = target_;
        if (GameData.myData.elements.Count == 2) {
            gameObject.SetActive(true);
            elementTipItems[0].gameObject.SetActive(true);
            elementTipItems[0].SetData(GameData.myData.elements[0], GameData.myData.elements[1], element);
            elementTipItems[1].gameObject.SetActive(false);
            elementTipItems[2].gameObject.SetActive(false);
        } else if (GameData.myData.elements.Count == 3) {
            gameObject.SetActive(true);
            elementTipItems[0].gameObject.SetActive(true);
            elementTipItems[0].SetData(GameData.myData.elements[0], GameData.myData.elements[1], element);
            elementTipItems[1].gameObject.SetActive(true);
            elementTipItems[1].SetData(GameData.myData.elements[0], element, GameData.myData.elements[2]);
            elementTipItems[2].gameObject.SetActive(true);
            elementTipItems[2].SetData(element, GameData.myData.elements[1], GameData.myData.elements[2]);
        }
    }

    public void HideTip () {
        gameObject.SetActive(false);
    }
}
