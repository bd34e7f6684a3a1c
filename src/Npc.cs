/*
 * An NPC that becomes the shared actionItem when the player is near it and closer to it than to
 * the current item. It then dispatches its configured action event and, if it has dialogue, shows
 * its bubble. Update runs only every eighth frame and only while the player has no magicBase.
 * CancelAction clears the selection and hides the dialogue; it also runs on disable.
 */
using UnityEngine;

public class Npc : SceneBase
{
    public int npcId;
    NpcVo npcVo;
    protected override void Awake()
    {
        npcVo = NpcCFG.items[npcId.ToString()];
    }
    protected override void OnDisable()
    {
        CancelAction();
    }
    protected override void Update()
    {
        if (GameData.frameCount % 8 != 0 || GameData.myself == null)
            return;
        if (GameData.myself.magicBase == null)
        {
            // Distance is measured to the NPC's edge by subtracting size; the player counts as
            // near within 0.1 units of that edge.
            if (Vector2.Distance(transform.position, GameData.myself.currPos) - size > 0.1f)
            {
                if (actionItem == this)
                {
                    CancelAction();
                }                    
            }
            else
            {
                // This NPC takes over only if nothing is selected or the current item's edge is
                // farther from the player than this one's.
                if (actionItem == null || Vector2.Distance(actionItem.transform.position, GameData.myself.currPos) - actionItem.size > Vector2.Distance(transform.position, GameData.myself.currPos) - size)
                {
                    if (actionItem != null)
                    {
                        actionItem.CancelAction();
                    }
                    actionItem = this;
                    EventSystem.DispatchEvent(EventType.ActionEvent,new object[] {SceneEventType.NpcEvent, this, npcVo.EventType , npcVo.EventValue});
                    if(!string.IsNullOrEmpty(npcVo.Dialogue))
                    {
                        EventSystem.DispatchEvent(EventType.ShowDialogue, new object[] {true,LanguageManager.GetText(npcVo.Bubble), npcVo.Color,npcVo.Icon, npcVo.DialogBg });
                    }
                }
            }
        }
    }
    public override void CancelAction()
    {
        if (actionItem == this)
        {
            actionItem = null;
            EventSystem.DispatchEvent(EventType.ActionEvent, new object[] { SceneEventType.None });
            if (!string.IsNullOrEmpty(npcVo.Dialogue))
            {
                EventSystem.DispatchEvent(EventType.ShowDialogue, new object[] { false });
            }
        }
    }
}
