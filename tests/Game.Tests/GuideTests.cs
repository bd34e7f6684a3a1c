/*
 * Plays a new account's tutorial from login through to the first level. The constructor starts the
 * in-process GameServer, logs in with the "new" open id, and waits for the guide view and the
 * player's actor. Each test alternates two kinds of action. It taps dialogues until the guide
 * freezes or releases the player, and it changes state directly: granting elements, moving the
 * hero, removing enemies and dispatching guide-step or skill events. It then checks scene objects,
 * buffs, enemy counts and the saved account file.
 */
extern alias server;
using System;
using System.IO;
using UnityEngine;

/// <summary>The tutorial of a new account, from the boot scene against the server stand-in in this process.</summary>
public class GuideTests : Online
{
    public GuideTests() : base("guide")
    {
        game = Serve(new server::GameServer());
        Msdk.WGPlatform.OpenId = "new";
        Launch();
        // The WeChat login is tapped only once the platform panel shows and the connection is up.
        Until(() => Loading.Instance.platform.activeSelf && NetProxy.isConnected);
        Loading.Instance.LoginWX();
        Until(() => WindowManager.Instance.HasWindow("GuideView") && GameData.myself != null);
    }

    private static void Until(Func<bool> done)
    {
        // Calls the base helper with a bound of 3000, much longer than HomeTests' 400, which
        // leaves room for scene loads.
        Until(done, 3000, 1);
    }

    /// <summary>Taps the dialogue until the guide lets the player act.</summary>
    private static void Talked()
    {
        Until(() =>
        {
            // QuickShow is called on the first Dialogue found to finish it. The loop ends when
            // isForbid clears, meaning the guide has handed control back.
            if (Dialogue.isShowing) UnityEngine.Object.FindObjectsOfType<Dialogue>()[0].QuickShow();
            return !GameData.myself.isForbid;
        });
    }

    [Fact]
    public void TheFirstDialoguesLetThePlayerWalkToTheFireElement()
    {
        Talked();
        // A joystick push straight up should raise the hero by more than 0.2 units within half a
        // second.
        GameData.myself.GetComponent<PlayerInput>().MoveJoystick(Vector2.up * 50);
        Vector3 from = GameData.myself.transform.position;
        Host.Wait(0.5f);
        Assert.True(GameData.myself.transform.position.y > from.y + 0.2f, from + " " + GameData.myself.transform.position);
    }

    /// <summary>Taps the dialogues until the condition holds.</summary>
    private static void Tapping(Func<bool> done)
    {
        Until(() =>
        {
            if (Dialogue.isShowing) UnityEngine.Object.FindObjectsOfType<Dialogue>()[0].QuickShow();
            return done();
        });
    }

    [Fact]
    public void TheStepEventsAndThreeElementCastsCarryTheGuideThroughTheHoleIntoTheFirstLevel()
    {
        MapManager map = Singleton<MapManager>.Instance;
        Talked();
        // Element 1 is granted by editing the player data directly. The test then taps until the
        // guide takes control again.
        GameData.myData.elements.Add(1);
        Tapping(() => GameData.myself.isForbid);
        Talked();
        GameData.myself.GetComponent<PlayerInput>().SelectElement(1);
        // The room's first enemy is removed outright instead of being killed. The test then taps
        // until the pass-condition text matches language entry 210177.
        map.currRoom.enemys.RemoveAt(0);
        Tapping(() => !GameData.myself.isForbid && Singleton<LevelPassCondition>.Instance.desc.text == LanguageManager.GetText("210177"));
        GameData.myData.elements.Add(2);
        GameObject fire = GameObject.Find("Step_FireTrigger");
        Host.Wait(3);
        // The hero is placed straight onto the fire trigger after a 3 s wait.
        GameData.myself.transform.position = fire.transform.position;
        Until(() => GameData.myself.isForbid);
        // Stepping on the trigger destroys it and shows CampFire.
        Assert.True(fire == null && GameObject.Find("CampFire").activeSelf);
        Talked();
        // Moving one unit right and waiting a second leaves buff 10103 on the hero.
        GameData.myself.transform.position += Vector3.right;
        Host.Wait(1);
        // Water cast on the burning hero puts the fire out.
        Assert.True(GameData.myself.buffList.ContainsKey(10103));
        GameData.myself.GetComponent<PlayerInput>().ClearElement();
        GameData.myself.GetComponent<PlayerInput>().SelectElement(2);
        // Pressing and releasing attack casts the selected element 2 at once.
        GameData.myself.AttackState(true);
        GameData.myself.AttackState(false);
        Assert.False(GameData.myself.buffList.ContainsKey(10103));
        Host.Wait(1);
        GameData.myData.elements.Add(3);
        Host.Wait(2);
        // Each step event freezes the player. After a 4 s wait, the test taps until control
        // returns.
        foreach (GuideStepEnum step in new[] { GuideStepEnum.PassFire, GuideStepEnum.DoorTrigger })
        {
            EventSystem.DispatchEvent(EventType.UpdateGuideStep, step);
            Until(() => GameData.myself.isForbid);
            Host.Wait(4);
            Tapping(() => !GameData.myself.isForbid);
        }
        // The Light is fired by hand before LockDoor, and tapping then goes on until the room
        // holds five enemies.
        GameObject.Find("Light").GetComponent<GuideFire>().Fire();
        EventSystem.DispatchEvent(EventType.UpdateGuideStep, GuideStepEnum.LockDoor);
        Tapping(() => map.currRoom.enemys.Count == 5);
        Assert.True(GameObject.Find("Wall6").activeSelf);
        // Skill events with counts 3, 2 and 1 leave all five enemies in place. Only the later
        // count of 3 lets the room be emptied.
        foreach (uint count in new uint[] { 3, 2, 1 })
        {
            EventSystem.DispatchEvent(EventType.UseSkill_Guide, count);
            Host.Wait(3);
        }
        Assert.Equal(5, map.currRoom.enemys.Count);
        EventSystem.DispatchEvent(EventType.UseSkill_Guide, 3u);
        Tapping(() => map.currRoom.enemys.Count == 0);
        Tapping(() => GameObject.Find("HoleIn") != null && GameObject.Find("HoleIn").activeInHierarchy);
        // EnterMap at the origin plus MainUI's action carries the player into a level room.
        EventSystem.DispatchEvent(EventType.ActionEvent, new object[] { SceneEventType.EnterMap, Vector3.zero });
        Host.Step();
        Singleton<MainUI>.Instance.DoAction();
        Until(() => map.sceneType == SceneType.Level && map.currRoom != null);
        Assert.False(NetProxy.gameInfo.IsGuide);
        // The server's accounts.json is polled until it no longer contains "isGuide", the guide's
        // end being persisted.
        Until(() => !File.ReadAllText(Path.Combine(folder, "accounts.json")).Contains("isGuide"));
    }
}
