/*
 * Shows arena results after a match. The highest scorer gets the top slot with an effect, and the
 * remaining players fill the rows below in dictionary order. Close leads back home, but only after
 * a two-second guard that starts when the view is enabled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ArenaResultView : MonoBehaviour {
    public Text title;
    public Grid grid;
    public ArenaResultItem topArenaResultItem;
    public List<ArenaResultItem> arenaResultItems;

    private float closeTime;

    void OnEnable() {
        UpdateData();
        closeTime = Time.time + 2f;

        title.text = LanguageManager.GetText("210132");
    }

    private void UpdateData() {
        List<ActorData> actors = NetProxy.actorDatas.Values.ToList();
        ActorData topActor = null;
        for(int i = 0; i < actors.Count; i++) {
            // The strict greater-than keeps the first actor when scores tie.
            if(topActor == null || actors[i].arenaScore > topActor.arenaScore) {
                topActor = actors[i];
            }
        }
        SkillManager.ShowEffect(topArenaResultItem.transform.position, "UI_UnlockRole", 2f);
        topArenaResultItem.SetData(topActor);
        // Removing the top actor leaves only the others for the rows below.
        actors.Remove(topActor);
        for(int i = 0; i < arenaResultItems.Count; i++) {
            // Rows beyond the number of remaining players are hidden.
            if(i >= actors.Count) {
                arenaResultItems[i].gameObject.SetActive(false);
            }
            else {
                arenaResultItems[i].gameObject.SetActive(true);
                arenaResultItems[i].SetData(actors[i]);
            }
        }
        grid.ResetPosition();
    }

    public void Close() {
        // Ignores taps during the first two seconds after the view opens.
        if(closeTime > Time.time) return;
        Singleton<MapManager>.Instance.EnterHome();
        Singleton<WindowManager>.Instance.CloseWindow("ArenaResultView");
    }
}
