/*
 * Points an arrow toward a target that has left the screen. Once the target's screen position is
 * more than 30 pixels past any edge, the guide is placed on a border inset 50 pixels from the
 * edges, along the line from the player toward the target. The arrow is then rotated to face along
 * that line.
 */
using UnityEngine;

public class HeadGuide : MonoBehaviour {
    public GameObject arrow;
    public Transform target;
    public GameObject guide;
    private Transform trans;

    void Start () {
        trans = transform;
        guide.SetActive(false);
    }

    void LateUpdate () {
        if (target != null && GameData.myself != null) {
            // Subtracting half the screen size moves the origin to the screen centre, so the
            // screen spans plus or minus width/2 and height/2. Integer division rounds odd sizes
            // down.
            Vector3 screenPos = Singleton<CameraManager>.Instance.mainCamera.WorldToScreenPoint(target.position + Vector3.left * 0.01f) + new Vector3(-Screen.width / 2, -Screen.height / 2);
            Vector3 painPos = Singleton<CameraManager>.Instance.mainCamera.WorldToScreenPoint(GameData.myself.transform.position) + new Vector3(-Screen.width / 2, -Screen.height / 2);
            if (screenPos.x > Screen.width / 2 + 30 || screenPos.x < - 30 - Screen.width / 2 || screenPos.y < - 30 - Screen.height / 2 || screenPos.y > Screen.height / 2 + 30) {
                Vector3 dir = screenPos - painPos;
                // A purely vertical direction returns early, leaving the guide exactly as it was
                // last frame.
                if (dir.x == 0) {
                    return;
                } else if (dir.y > 0) {
                    // Intersects the player-to-target line with the top inset y = height/2 - 50.
                    // Example: player at the centre, dir (100, 200), height 1080 gives xv = 490 *
                    // 0.5 = 245. If xv passes the left or right inset, the point moves to that
                    // side's inset using the slope instead.
                    float xv = (Screen.height / 2 - 50 - painPos.y) * (dir.x / dir.y) + painPos.x;
                    if (xv < 50 - Screen.width / 2) {
                        screenPos = new Vector3(50 - Screen.width / 2, dir.y / dir.x * (50 - Screen.width / 2 - painPos.x) + painPos.y);
                    } else if (xv > Screen.width / 2 - 50) {
                        screenPos = new Vector3(Screen.width / 2 - 50, dir.y / dir.x * (Screen.width / 2 - 50 - painPos.x) + painPos.y);
                    } else {
                        screenPos = new Vector3(xv, Screen.height / 2 - 50);
                    }
                } else {
                    // Same intersection against the bottom inset y = 50 - height/2, used when the
                    // target is below the player or level with them.
                    float xv = (50 - Screen.height / 2 - painPos.y) * (dir.x / dir.y) + painPos.x;
                    if (xv < 50 - Screen.width / 2) {
                        screenPos = new Vector3(50 - Screen.width / 2, dir.y / dir.x * (50 - Screen.width / 2 - painPos.x) + painPos.y);
                    } else if (xv > Screen.width / 2 - 50) {
                        screenPos = new Vector3(Screen.width / 2 - 50, dir.y / dir.x * (Screen.width / 2 - 50 - painPos.x) + painPos.y);
                    } else {
                        screenPos = new Vector3(xv, 50 - Screen.height / 2);
                    }
                }
                guide.SetActive(true);
                trans.localPosition = screenPos;
                // Gives the angle between screen-up and dir in degrees, negated for rightward
                // targets, so the z rotation turns the arrow toward the target.
                arrow.transform.eulerAngles = new Vector3(0, 0, (dir.x < 0 ? 1 : -1) * Mathf.Acos(Vector2.Dot(dir.normalized, Vector2.up)) * Mathf.Rad2Deg);
            } else {
                guide.SetActive(false);
            }
        }
    }
}
