/*
 * Fills one challenge result row with a numbered player label and a head icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeResultItem : MonoBehaviour {
    public Text playerName;
    public Image playerIcon;
    public int index;


    public void SetData(ActorData actorData) {
        ArenaTitleVo arenaTitleVo = null;
        // Finds the title with the highest Level among those whose Condition the actor's arena
        // score meets.
        ArenaTitleCFG.items.ForEach(o => {
            if(actorData.arenaScore >= o.Condition) {
                if(arenaTitleVo == null || arenaTitleVo.Level < o.Level) {
                    arenaTitleVo = o;
                }
            }
        });
        playerName.text = LanguageManager.GetText("210095") + index;
        Singleton<ResourceManager>.Instance.LoadMainIcon2("Icon_MPHead_" + actorData.cfgVo.Id, (icon) => {
            playerIcon.sprite = icon;
        });

    }
}
