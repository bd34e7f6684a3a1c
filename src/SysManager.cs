/*
 * Moves actors listed in sceneObjs when a SysMovement event arrives, with the handler registered
 * only while enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class SysManager : Singleton<SysManager>
{
    public Dictionary<uint, Actor> sceneObjs = new Dictionary<uint, Actor>();
    public SysManager(){}

    void OnEnable() 
    {
        EventSystem.AddEvent(EventType.SysMovement, OnSysMovement);
    }
    void OnDisable()
    {
        EventSystem.RemoveEvent(EventType.SysMovement, OnSysMovement);
    }

    void OnSysMovement(EventData data) 
    {
        // The payload is an object array of actor id and Vector3 position; ids not in sceneObjs
        // are ignored.
        object[] objs = data.data as object[];
        Actor actor = null;
        if (sceneObjs.TryGetValue((uint)objs[0],out actor))
        {
            actor.transform.position = (Vector3)objs[1];
        }
    }
}
