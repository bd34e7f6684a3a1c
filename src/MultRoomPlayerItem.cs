/*
 * One player slot in the waiting room. Its label is fixed by its index, SetData shows the
 * occupant's head icon, and Clear hides the slot's contents.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultRoomPlayerItem : MonoBehaviour 
{
    public Image headIcon;
    public Text playerName;
    public int index;

    void OnEnable()
    {
        // The label is the localized text followed by the index, so index 2 appends "2". SetData
        // does not replace it with the user's name.
        playerName.text = LanguageManager.GetText("210095") + index;
    }

    public void SetData(UserInfo user)
    {
        // The icon becomes visible only once the sprite has loaded.
        ResourceManager.Instance.LoadMainIcon2("Icon_MPHead_" + user.RoleId, (sprite) =>
        {
            headIcon.gameObject.SetActive(true);
            headIcon.sprite = sprite;
        });
        playerName.gameObject.SetActive(true);
        // The local player's slot is marked in red.
        playerName.color = user.UserId == NetProxy.userId ? Color.red : Color.white;
    }

    public void Clear()
    {
        headIcon.gameObject.SetActive(false);
        playerName.gameObject.SetActive(false);
    }
}
