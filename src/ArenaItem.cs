/*
 * Displays one arena player's head icon, frame, score and buff star, colored by the player's
 * index. SetData must bind the actor before either event fires, since both handlers read
 * actorData. While enabled, the item listens for arena buff and score events. The buff handler
 * shows a star and spawns an effect when the actor has an arena buff, and removes both otherwise.
 * The score handler changes the text only when the event's uid matches this actor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaItem : MonoBehaviour {
    public Image playerBg;
    public Image playerIcon;
    public Text playerScore;
    public GameObject star;

    private GameObject effect;
    private ActorData actorData;
    private string color;

    private void OnEnable() {
        star.SetActive(false);

        EventSystem.AddEvent(EventType.UpdateArenaBuff, OnUpdateBuff);
        EventSystem.AddEvent(EventType.UpdateArenaScore, OnUpdateScore);
    }

    private void OnDisable() {
        EventSystem.RemoveEvent(EventType.UpdateArenaBuff, OnUpdateBuff);
        EventSystem.RemoveEvent(EventType.UpdateArenaScore, OnUpdateScore);
    }

    public void SetData(ActorData data) {
        actorData = data;
        // Indexes 1 to 3 get their own color, and every other index falls through to the last one.
        color = data.index == 1 ? "ff294e" : data.index == 2 ? "ffcb29" : data.index == 3 ? "8aff29" : "29f2ff";
        playerScore.text = "<color=#" + color + ">0</color>";
        //头像
        Singleton<ResourceManager>.Instance.LoadMainIcon2("Icon_MPRoleHead_" + actorData.cfgVo.Id, (icon) => {
            playerIcon.sprite = icon;
        });
        //框
        Singleton<ResourceManager>.Instance.LoadMainIcon2("UI_MPHeadFrame_" + data.index, (icon) => {
            playerBg.sprite = icon;
        });
    }

    public void OnUpdateBuff(EventData data) {
        if(actorData.actor.HasBuffType(BuffType.Arena)) {
            star.SetActive(true);
            Singleton<ResourceManager>.Instance.LoadEffect(actorData.index == 1 ? "UI_MPAddScore_Red" : actorData.index == 2 ? "UI_MPAddScore_Yellow" :
                actorData.index == 3 ? "UI_MPAddScore_Green" : "UI_MPAddScore_Blue", effect_ => {
                    // The spawned effect is kept so the else branch can destroy it when the buff
                    // ends.
                    effect = Instantiate(effect_, transform.position, Quaternion.identity);
                });
        }
        else {
            star.SetActive(false);
            Destroy(effect);
        }
    }

    public void OnUpdateScore(EventData data) {
        // The payload is an object array holding the uid then the score, both boxed as uint.
        uint uId = (uint)(data.data as object[])[0];
        uint score = (uint)(data.data as object[])[1];
        if(actorData.actor.uid == uId) {
            playerScore.text = "<color=#" + color + ">" + score + "</color>";
        }
    }
}
