using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An item's name and description shown at a position (ItemView, PauseView).
/// </summary>
public class ItemTip : MonoBehaviour
{
    public Text itemName;
    public Text itemDesc;

    public void Show(ItemVo vo, Vector3 position)
    {
        itemName.text = LanguageManager.GetText(ItemUtil.ItemName(vo));
        itemDesc.text = LanguageManager.GetText(vo.Description.ToString());
        transform.position = position;
        gameObject.SetActive(true);
    }
}
