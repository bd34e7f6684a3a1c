/*
 * Shows the main door's pass condition and a passed marker, refreshing both on
 * UpdateMainDoorStatus events. A sound plays the first time the condition is reported as met.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class LevelPassCondition : Singleton<LevelPassCondition> {
    public GameObject mainStatus;
    public GameObject passObj;
    public Text desc;
    private bool status;

    void OnEnable () {
        // The passed marker starts hidden on each enable, and the description is read only when a
        // main door exists.
        passObj.SetActive(false);
        if (NextDoor.mainDoor != null) {
            mainStatus.SetActive(true);
            desc.text = LanguageManager.GetText(NextDoor.mainDoor.doorCondition.Desc);
        } else {
            mainStatus.SetActive(false);
        }
        EventSystem.AddEvent(EventType.UpdateMainDoorStatus, OnUpdateMainDoorStatus);
    }

    void OnDisable () {
        mainStatus.SetActive(false);
        EventSystem.RemoveEvent(EventType.UpdateMainDoorStatus, OnUpdateMainDoorStatus);
    }

    public void OnUpdateMainDoorStatus (EventData data) {
        mainStatus.SetActive(true);
        // Payload: [0] is the DoorConditionVo, and [1] is a boxed bool saying whether it is met.
        DoorConditionVo vo = (data.data as object[])[0] as DoorConditionVo;
        desc.text = LanguageManager.GetText(vo.Desc);
        //显示通过目标
        bool over = ((System.Boolean) (data.data as object[])[1]);
        passObj.SetActive(over);
        // status never returns to false, so the sound plays once per instance even if the
        // condition later turns unmet and then met again.
        if (!status && over) {
            status = over;
            Singleton<AudioManager>.Instance.Play(AudioCFG.items["2012"].Value);
        }
    }
}
