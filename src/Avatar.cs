/*
 * Represents one selectable role avatar in the current room. Awake records its spawn position,
 * rolls its element set once, builds actor data from actorId and then applies the current role
 * choice. Each Net_ChangeRoleSuccess event repeats that choice. The avatar whose actorId equals
 * NetProxy.gameInfo.RoleId becomes the local player, with input, camera, head UI, music and skills
 * loaded for its elements. Every other avatar falls back to NPC control, loses input and head UI,
 * and walks back to its spawn point.
 */
using UnityEngine;
using System.Collections.Generic;

public class Avatar : MonoBehaviour {

    public int actorId;
    public Collider2D circleCollider;

    private Npc npc;
    private Player player;
    private Movement movement;
    /// <summary>
    /// Spawn position captured in Awake; avatars that lose the role are moved back here.
    /// </summary>
    private Vector3 initPos;
    /// <summary>
    /// Rolled once in Awake, so the same elements are reused each time this avatar becomes the
    /// player.
    /// </summary>
    private List<uint> elements = new List<uint>();

    void Awake()
    {
        initPos = transform.position;
        circleCollider.enabled = false;
        npc = GetComponent<Npc>();
        player = GetComponent<Player>();
        movement = GetComponent<Movement>();
        elements = CommonUtil.RandElement();

        player.mapRoom = MapManager.Instance.currRoom;
        player.actorData = new ActorData((uint)actorId);
        // Applied directly here because OnEnable, which subscribes to the event, runs after Awake.
        OnChangeRoleSuccess();
    }


    void OnEnable() {
        EventSystem.AddEvent(EventType.Net_ChangeRoleSuccess, OnChangeRoleSuccess);
    }

    void OnDisable() {
        EventSystem.RemoveEvent(EventType.Net_ChangeRoleSuccess, OnChangeRoleSuccess);
    }

    public void OnChangeRoleSuccess(EventData data = null) {
        // Reset to the actor layer first; only the chosen avatar is switched to the player layer
        // below.
        gameObject.layer = LayerUtil.LayerToActor();

        if (actorId == NetProxy.gameInfo.RoleId)
        {
            BecomePlayer();
            npc.enabled = false;
            player.uid = NetProxy.userId;
            player.Register();
            circleCollider.enabled = true;
            gameObject.layer = LayerUtil.LayerToPlayer();
            MapManager.Instance.currRoom.friends.Add(player);
            MapManager.Instance.currRoom.allUnits.Add(player);
        }
        else {
            circleCollider.enabled = false;
            npc.enabled = true;
            Destroy(gameObject.GetComponent<PlayerInput>());
            if (player.headSkill != null)
                player.headSkill.gameObject.SetActive(false);
            if (player.headBar != null)
                player.headBar.gameObject.SetActive(false);
            if (transform.position != initPos)
                movement.MoveTo(initPos);
            player.uid = 0;
            MapManager.Instance.currRoom.friends.Remove(player);
            MapManager.Instance.currRoom.allUnits.Remove(player);
        }
    }

    void BecomePlayer()
    {
        ShowPlayer();
        GameData.Reset();
        GameData.myself = player;
        GameData.myData.elements = elements;
        DataManager.SetElements(elements);
        SkillManager.LoadAllSkill(GameData.myData.cfgId, elements);
        EventSystem.DispatchEvent(EventType.UpdateElement);
        // actorData now refers to GameData.myData, replacing the one built from actorId in Awake.
        player.actorData = GameData.myData;

        gameObject.AddComponent<PlayerInput>();
        CameraManager.Instance.Init(player.transform);
    }

    void ShowPlayer()
    {
        int musicId = 0;
        // Random.Range with ints excludes the upper bound, so role 1 picks 3001 or 3002, role 2
        // picks 3003 or 3004, and role 3 picks 3005 or 3006; any other actorId keeps 0 and looks
        // up key "0".
        if (actorId == 1)
            musicId = Random.Range(3001, 3003);
        else if (actorId == 2)
            musicId = Random.Range(3003, 3005);
        else if (actorId == 3)
            musicId=Random.Range(3005, 3007);

        AudioManager.Instance.Play(AudioCFG.items[musicId.ToString()].Value);

        ResourceManager.Instance.LoadGUI("HeadSkill", (headbar) =>
        {
            // Head UI is created on first use and only reactivated later, since avatars that lose
            // the role just hide it.
            if (player.headSkill == null)
            {
                player.headSkill = Instantiate(headbar, HeadRoot.root).GetComponent<HeadSkill>();
                player.headSkill.target = transform.Find("SkillPos");
            }
            else {
                player.headSkill.gameObject.SetActive(true);
            }
        });
        ResourceManager.Instance.LoadGUI("PlayerHeadBar", (headbar) =>
       {
           if (player.headBar == null)
           {
               player.headBar = Instantiate(headbar, HeadRoot.root).GetComponent<HeadBar>();
               player.headBar.SetTarget(player);
               player.headBar.hpBar.fhpBar.gameObject.SetActive(false);
           }
           else {
               player.headBar.gameObject.SetActive(true);
           }
           player.UpdateEnergy();
           player.UpdateHp();
       });
 
    }
}
