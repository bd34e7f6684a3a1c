/*
 * Labels a door with text picked by its level type and keeps the label on screen above the door,
 * destroying the label once the door is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoorTip : MonoBehaviour {
    public Text doorName;
    private Transform target;

    private void Update () {
        if (target != null) {
            // The 0.1 right and 0.5 up world offset is applied before the screen conversion, so
            // the label sits just above the target.
            transform.position = CommonUtil.WorldToScreenPoint(target.position + new Vector3(0.1f, 0.5f));
        } else {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Only Battle, Elite, Puzzle and Bonus assign text; any other level type keeps whatever text
    /// the label already had.
    /// </summary>
    public void SetTarget (Transform target_, LevelType levelType) {
        target = target_;
        if (levelType == LevelType.Battle) {
            doorName.text = LanguageManager.GetText("210226");
        } else if (levelType == LevelType.Elite) {
            doorName.text = LanguageManager.GetText("210227");
        } else if (levelType == LevelType.Puzzle) {
            doorName.text = LanguageManager.GetText("210228");
        } else if (levelType == LevelType.Bonus) {
            doorName.text = LanguageManager.GetText("210229");
        }
    }
}
