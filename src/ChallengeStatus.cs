/*
 * Shows a status line in challenge scenes and replaces it whenever an UpdateChallengeStatus event
 * arrives. The listener is added on enable and removed on disable, so a hidden panel receives no
 * updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeStatus : MonoBehaviour {
    public Text status;
    public GameObject main;
    // Use this for initialization
    void OnEnable() {
        status.text = string.Empty;
        main.SetActive(Singleton<MapManager>.Instance.sceneType == SceneType.Challenge);
        EventSystem.AddEvent(EventType.UpdateChallengeStatus, OnUpdateStatus);
    }

    void OnDisable() {
        EventSystem.RemoveEvent(EventType.UpdateChallengeStatus, OnUpdateStatus);
    }

    public void OnUpdateStatus(EventData data) {
        // A payload that is not a string gives null, because of the as cast.
        status.text = data.data as string;
    }

}
