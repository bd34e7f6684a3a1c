/*
 * Extends Actor with pack behaviour. When a non-friendly caster hits this monster, the monster and
 * its friends within three tiles record that caster as their attacker. On damage death, nearby
 * friends of race 1 may gain buff 11801, with better odds the more dead units lie close by. Die
 * handles the multiplayer ghost effect, drops for units that were not called in, the configured
 * death skill and the kill event. Called-in units are instead removed from the dead list, and Over
 * destroys them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Monster : Actor
{
    protected override void Awake()
    {
        base.Awake();
    }
    
	protected override void ReduceHp(Actor caster, Dictionary<int, uint> damages,uint mainElement, string buffs, string buffFigures, Vector2 direct, bool isMainSkill = true)
    {
        if (caster != null && !CommonUtil.IsFriend(caster, this))
        {
            beHitTime = Time.time;
            beHitObject = caster;
            CallOtherFriend(caster);
        }
        base.ReduceHp(caster, damages, mainElement, buffs, buffFigures,direct, isMainSkill);
    }
    public override void DamageDie()
    {
        base.DamageDie();
        FightOtherFriend();
    }

    /// <summary>
    /// 叫附近小怪也攻击……
    /// </summary>
    /// <param name="target"></param>
    void CallOtherFriend(Actor target)
    {
        List<Actor> monsters = CommonUtil.FindFriends(this, MapManager.textSize * 3);
        for (int i = 0; i < monsters.Count; i++)
        {
            monsters[i].beHitTime = Time.time;
            monsters[i].beHitObject = target;
        }
    }
    /// <summary>
    /// 叫附近队友魅惑……
    /// </summary>
    void FightOtherFriend()
    {
        float distance = MapManager.textSize * 10;
        // retX counts the dead units within ten tiles of this monster.
        int retX = mapRoom.allDeadUnits.Where(vo => Vector3.Distance(vo.transform.position, transform.position) < distance).Count();

        List<Actor> monsters = CommonUtil.FindFriends(this, distance);
        for (int i = 0; i < monsters.Count; i++)
        {
            if(monsters[i].actorData.cfgVo.Race != 1)
                continue;
            // The chance out of 10000 is 500 per nearby dead unit, capped at 8000. For example, 3
            // dead units give 1500, a 15% roll, and 16 or more reach the 80% cap.
            if (MathUtil.Range(0, 10000, MathRandomEnum.Private) < Mathf.Min(retX*500,8000))
            {
                // In multiplayer only the host sends the buff over the network, and other clients
                // do nothing here. Offline, the buff is added directly with uint.MaxValue as its
                // last argument.
                if (NetProxy.isMultPlayer)
                {
                    if (NetProxy.isHosting)
                    {
                        NetSend.AddBuff(monsters[i].uid, "11801", "0");
                    }
                }
                else
                {
                    monsters[i].AddBuff(this, 11801, uint.MaxValue);
                }
            }

        }
    }
    public override void Revive(Vector3 pos)
    {
        base.Revive(pos);
        // Marking a revived monster as called means its next death skips drops, and Over destroys
        // the object.
        isCallAcotr = true;
    }
    protected override void Die()
    {
        base.Die();
        if (NetProxy.isMultPlayer && GameData.myself.isDead)
        {
            if (NetProxy.roomInfo.RoomMode == RoomMode.Story||NetProxy.roomInfo.RoomMode==RoomMode.Challenge)
            {
                Singleton<ResourceManager>.Instance.LoadEffect("Ghost_Soul", (GameObject effect) =>
                {

                    Instantiate(effect, transform.position, Quaternion.identity).AddComponent<GhostSoul>();
                });
            }
        }
        if (headBar != null)
        {
            headBar.gameObject.SetActive(false);
        }
        RemoveAllBuff();
        if (isCallAcotr)
        {
            mapRoom.allDeadUnits.Remove(this);
        }
        else
        {
            if (!string.IsNullOrEmpty(actorData.cfgVo.Drop))
            {
                string[] drops = actorData.cfgVo.Drop.Split('|');
                for (int i = 0; i < drops.Length; i++)
                {
                    // The Drop field is split on '|' and each part is parsed as a uint id.
                    // Single-player and story rooms pass one set of flags to RandomDrop; other
                    // multiplayer modes pass another.
                    if (!NetProxy.isMultPlayer || NetProxy.roomInfo.RoomMode == RoomMode.Story)
                    {
                        Singleton<MapManager>.Instance.RandomDrop(uint.Parse(drops[i]), transform.position, false, false,false);
                    }
                    else
                    {
                        Singleton<MapManager>.Instance.RandomDrop(uint.Parse(drops[i]), transform.position, false, true, true);
                    }
                }
            }
        }     
        if (SkillLevelCFG.items.ContainsKey(actorData.cfgVo.DeadSkill))
        {
            SkillManager.UseMagic(this, SkillLevelCFG.items[actorData.cfgVo.DeadSkill],true);
        }
        EventSystem.DispatchEvent(EventType.KillRoomMonster, null);
    }
    protected override void Over(bool drop)
    {
        base.Over(drop);
        if (isCallAcotr)
        {
            Destroy(gameObject);
        }
    }

    public override void ClearMagic()
    {
        if(magicBase != null)
        {
            magicBase.MagicDestory();
            magicBase = null;
        }
        hasCreateMagic = false;
    }
}
