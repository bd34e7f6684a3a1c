/*
 * While in an arena scene, shows one ArenaItem per networked actor and refreshes the list whenever
 * Net_PlayerLeave is delivered; in any other scene it hides every item and shows the money object.
 */
using System.Collections.Generic;
using UnityEngine;

public class Arena : MonoBehaviour
{
    public Grid grid;
    public GameObject money;
    public List<ArenaItem> arenaItems;

    private void OnEnable()
    {
        if (Singleton<MapManager>.Instance.sceneType == SceneType.Arena)
        {
            UpdateData();
            money.SetActive(false);
            EventSystem.AddEvent(EventType.Net_PlayerLeave, UpdateData);
        }
        else
        {
            Clear();
            money.SetActive(true);
        }
    }

    private void OnDisable()
    {
        // This also runs after a non-arena enable; removing a handler that was never added leaves
        // the event unchanged.
        EventSystem.RemoveEvent(EventType.Net_PlayerLeave, UpdateData);
    }

    public void UpdateData(EventData data = null)
    {
        Clear();
        // Items are filled in NetProxy.actorDatas enumeration order, the nth actor going to
        // arenaItems[n], after all items were hidden.
        int index = 0;
        foreach (var item in NetProxy.actorDatas)
        {
            arenaItems[index].gameObject.SetActive(true);
            arenaItems[index++].SetData(item.Value);
        }
        grid.ResetPosition();
    }

    private void Clear()
    {
        for (int i  = 0; i < arenaItems.Count; i++)
        {
            arenaItems[i].gameObject.SetActive(false);
        }
    }
}
