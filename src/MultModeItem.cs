/*
 * One selectable room-mode button. Each item is bound to a single RoomMode and shows that mode's
 * description. A click is forwarded to MultRoomView.SelectRoom, which calls Select on the matching
 * item and Clear on every other one.
 */
using UnityEngine;
using UnityEngine.UI;


public class MultModeItem : MonoBehaviour
{
	public GameObject iconBg;
	public GameObject iconImage;
	public GameObject iconSelect;
	public Text modeDesc;

	public MultRoomView multRoomView;
	public RoomMode roomMode;

	void OnEnable()
	{
		// Any mode other than these three leaves the description text unchanged.
		if (roomMode == RoomMode.Story) {
			modeDesc.text = LanguageManager.GetText("210084");
		} else if (roomMode == RoomMode.Challenge) {
			modeDesc.text = LanguageManager.GetText("210085");
		} else if (roomMode == RoomMode.Arena) {			
			modeDesc.text = LanguageManager.GetText("210086");
		}
	}

	public void SelectItem()
	{
		multRoomView.SelectRoom (roomMode);
	}

	public void Clear()
	{
		iconBg.SetActive (true);
		iconImage.SetActive (false);
		iconSelect.SetActive (false);
		modeDesc.color = new Color (0.78f, 0.92f, 0.9f, 1);
	}

	public void Select()
	{
		iconBg.SetActive (false);
		iconImage.SetActive (true);
		iconSelect.SetActive (true);
		// Yellow highlight: full red, 224/255 green, no blue.
		modeDesc.color = new Color (1,224f/255f,0,1);
	}
}
