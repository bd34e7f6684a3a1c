/*
 * Fills one arena result row with a numbered player label, an arena title and a head icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaResultItem : MonoBehaviour {
    public Text playerName;
    public Text playerTitle;
    public Image playerIcon;
    public int index;

    public void SetData(ActorData actorData) {
        ArenaTitleVo arenaTitleVo = null;
        // Keeps the title with the highest Level among those whose Condition the actor's arena
        // score reaches.
        ArenaTitleCFG.items.ForEach(o => {
            if(actorData.arenaScore >= o.Condition) {
                if(arenaTitleVo == null || arenaTitleVo.Level < o.Level) {
                    arenaTitleVo = o;
                }
            }
        });
        playerName.text = LanguageManager.GetText("210095") + index;
        playerTitle.text = LanguageManager.GetText(arenaTitleVo.Title.ToString());

        Singleton<ResourceManager>.Instance.LoadMainIcon2("Icon_MPHead_" + actorData.cfgVo.Id, (icon) => {
            playerIcon.sprite = icon;
        });
    }
}
