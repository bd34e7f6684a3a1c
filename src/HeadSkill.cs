/*
 * Spawns an orbiting marker around the target for each selected element on SelectElement, and
 * destroys them all on ClearElement. Spawned markers are tracked in skillCreateElements until
 * Clear runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeadSkill : MonoBehaviour {
    public Transform target;
    public List<GameObject> skillElements = new List<GameObject>();
    private List<GameObject> skillCreateElements = new List<GameObject>();
    void OnEnable () {
        EventSystem.AddEvent(EventType.ClearElement, OnClearUseSkill);
        EventSystem.AddEvent(EventType.SelectElement, OnSelectElement);
    }

    void OnDisable () {
        EventSystem.RemoveEvent(EventType.ClearElement, OnClearUseSkill);
        EventSystem.RemoveEvent(EventType.SelectElement, OnSelectElement);
    }

    void OnSelectElement (EventData data) {
        // Clearing first means each selection event rebuilds the whole set instead of adding to
        // it.
        Clear();
        int count = GameData.elements.Count;
        for (int i = 0; i < count; i++) {
            // Element ids start at 1, so id 1 uses prefab index 0.
            GameObject obj = Instantiate(skillElements[(int) GameData.elements[i] - 1], target.transform.position, Quaternion.identity);
            skillCreateElements.Add(obj);
            CircleMove move = obj.AddComponent<CircleMove>();
            move.target = target;
            // Integer division spaces the markers evenly: three elements give 0, 120 and 240,
            // while seven give steps of 51.
            move.angle = i * (360 / count);
        }
    }

    void OnClearUseSkill (EventData data) {
        Clear();
    }

    void Clear () {
        for (int i = 0; i < skillCreateElements.Count; i++) {
            Destroy(skillCreateElements[i].gameObject);
        }
        skillCreateElements.Clear();
    }
}
