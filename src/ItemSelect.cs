using UnityEngine;

/// <summary>
/// The selection marker that PauseItem moves under the slot picked last.
/// </summary>
public class ItemSelect : MonoBehaviour
{
}
