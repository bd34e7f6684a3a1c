/*
 * An interactable key altar. Awake shows one key object for each used world key, mapping id 50001
 * to index 0, and shows the keyhole until every key is used. On every eighth frame, Update claims
 * the shared actionItem when the local player is within 0.1 of this item's edge and it is nearer
 * than the current item, then announces a WorldKey action. It releases the action when the player
 * leaves. OpenWorld shows a message if all keys are used or none are held. Otherwise it spends the
 * first held key and runs a timed reveal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldKey : SceneBase
{
    public GameObject keyHole;

    public List<GameObject> keys;

    protected override void Awake()
    {
        base.Awake();
        for (int i = 0; i < keys.Count; i++)
        {
            keys[i].SetActive(false);
        }

        for (int i = 0; i < NetProxy.gameInfo.UsedWorldKeys.Count; i++)
        {
            // Ids map to indices by subtracting 50001. For example, key 50003 shows keys[2].
            keys[(int)NetProxy.gameInfo.UsedWorldKeys[i] - 50001].SetActive(true);
        }

        keyHole.SetActive(NetProxy.gameInfo.UsedWorldKeys.Count < keys.Count);
    }

    protected override void OnDisable()
    {
        // Does not call base.OnDisable. It only releases the action if this item holds it.
        CancelAction();
    }

    protected override void Update()
    {
        if (GameData.frameCount % 8 != 0)
            return;

        // Subtracting size measures from the item's edge rather than its centre.
        if (Vector2.Distance(transform.position, GameData.myself.currPos) - size <= 0.1f)
        {
            // Takes over only when this item's edge distance is smaller than that of the current
            // actionItem, which is first cancelled.
            if (actionItem == null || (Vector2.Distance(actionItem.transform.position, GameData.myself.currPos) - actionItem.size > Vector2.Distance(transform.position, GameData.myself.currPos) - size))
            {
                if (actionItem != null)
                {
                    actionItem.CancelAction();
                }

                actionItem = this;
                EventSystem.DispatchEvent(EventType.ActionEvent, new object[] { SceneEventType.WorldKey, this });
            }
        }
        else
        {
            if (actionItem == this)
            {
                CancelAction();
            }
        }
    }

    public override void CancelAction()
    {
        if (actionItem == this)
        {
            actionItem = null;
            EventSystem.DispatchEvent(EventType.ShowDialogue, new object[] { false });
            EventSystem.DispatchEvent(EventType.ActionEvent, new object[] { SceneEventType.None });
        }
    }

    public void OpenWorld()
    {
        if (NetProxy.gameInfo.UsedWorldKeys.Count >= keys.Count)
        {
            // The dialogue arguments are the visible flag, the text, a hex text colour, an empty
            // string and a background name.
            EventSystem.DispatchEvent(EventType.ShowDialogue, new object[] { true, LanguageManager.GetText("210190"), "f4eedb", string.Empty, "UI_MapEvoMSG_BG" });
        }
        else
        {
            if (NetProxy.gameInfo.WorldKeys.Count > 0)
            {
                // Always spends the first held key. The reveal uses the same id.
                uint keyId = NetProxy.gameInfo.WorldKeys[0];
                NetSend.UseKey(keyId);
                StartCoroutine(OpneWorld(keyId));
                Singleton<AudioManager>.Instance.Play(AudioCFG.items["2026"].Value);

                SkillManager.ShowEffect(keyHole.transform.position, "Camp_KeyOpen_" + keyId, 2);
            }
            else
            {
                EventSystem.DispatchEvent(EventType.ShowDialogue, new object[] { true, LanguageManager.GetText("210189"), "f4eedb", string.Empty, "UI_MapEvoMSG_BG" });
            }
        }
    }

    /// <summary>
    /// The sequence shows the key at 0.5 s, shakes the camera at 1.5 s and opens WorldKeyShowView
    /// at 3 s.
    /// </summary>
    private IEnumerator OpneWorld(uint keyId)
    {
        yield return new WaitForSeconds(0.5f);
        keys[(int)keyId - 50001].SetActive(true);
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2027"].Value);
        SkillManager.ShowEffect(keys[(int)keyId - 50001].transform.position, "Camp_Unlock_" + keyId, 2);
        // Keyhole visibility is recomputed from UsedWorldKeys, which this class itself does not
        // change.
        keyHole.SetActive(NetProxy.gameInfo.UsedWorldKeys.Count < keys.Count);

        yield return new WaitForSeconds(1f);
        Singleton<CameraManager>.Instance.Shake(1, 0.5f, 15);

        yield return new WaitForSeconds(1.5f);
        Singleton<WindowManager>.Instance.OpenWindow("WorldKeyShowView");
    }
}
