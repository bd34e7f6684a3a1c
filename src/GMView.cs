/*
 * A debug panel of buttons. A dropdown lists each WorldLevelCFG entry so a level can be entered by
 * its world and level numbers. Other handlers go home, reset the map with a random seed, grant
 * currency, spawn every configured item of one type at the player, or close the window, and each
 * one first plays a click sound from AudioCFG. CheckConfig loads the config asset bundle and walks
 * the map assets and the WorldLevel, Drop and MonsterGroup tables. It logs an error for each
 * broken reference or format it finds and changes no data.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Security.Cryptography;
using UnityEngine.UI;

public class GMView : MonoBehaviour {
    public Dropdown dropdown;
    void Awake()
    {
        // Each option caption is a word, a space, then WorldId_Level. GoToLevel parses the
        // selected caption back into numbers, so the two must keep the same format.
        List<Dropdown.OptionData> optionDatas = new List<Dropdown.OptionData>();
        foreach (var world in WorldLevelCFG.items)
        {
            optionDatas.Add(new Dropdown.OptionData("世界 " + world.Value.WorldId + "_" + world.Value.Level));
        }
        dropdown.AddOptions(optionDatas);
    }


    private void Update()
    {
        // The Canvas is looked up every frame, so one created under this view after Awake also
        // gets the UI sorting layer. GetComponentInChildren also checks this object itself and
        // skips inactive children.
        var can = GetComponentInChildren<Canvas>();
        if (can != null)
        {
            can.sortingLayerName = "UI";
        }
    }

    public void BackHome()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2001"].Value);
        Singleton<MapManager>.Instance.EnterHome();
    }

    public void ResetMap()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2001"].Value);
        // Random.Range with int bounds excludes the maximum, so the value is 0 to 999999.
        NetSend.ResetLevel(UnityEngine.Random.Range(0,1000000));
    }

    public void ClearData()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2001"].Value);
        Application.Quit();
    }

    public void AddCoin()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2001"].Value);
        // Adds 1000 to both local counters and requests 1000 diamonds from the server.
        DataManager.AddFenCheng(1000);
        DataManager.AddGoldCoin(1000);
        NetSend.GetRewardDiamond(1000);
    }

    public void DropElement()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2001"].Value);
        // Spawns one drop for each ItemCFG entry whose Type is Element, all at the player's
        // current position. The three methods below do the same for the Item, Accessory and Key
        // types.
        foreach (var itemCfg in ItemCFG.items)
        {
            if (itemCfg.Value.Type == (uint)ItemType.Element)
            {
                Singleton<MapManager>.Instance.CreateDropItem(itemCfg.Value.Id, 1, GameData.myself.transform.position);
            }
        }
    }

    public void DropItem()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2001"].Value);
        foreach (var itemCfg in ItemCFG.items)
        {
            if (itemCfg.Value.Type == (uint)ItemType.Item)
            {
                Singleton<MapManager>.Instance.CreateDropItem(itemCfg.Value.Id, 1, GameData.myself.transform.position);
            }
        }
    }

    public void DropDecoration()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2001"].Value);
        foreach (var itemCfg in ItemCFG.items)
        {
            if (itemCfg.Value.Type == (uint)ItemType.Accessory)
            {
                Singleton<MapManager>.Instance.CreateDropItem(itemCfg.Value.Id, 1, GameData.myself.transform.position);
            }
        }
    }

    public void DropKey()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2001"].Value);
        foreach (var itemCfg in ItemCFG.items)
        {
            if (itemCfg.Value.Type == (uint)ItemType.Key)
            {
                Singleton<MapManager>.Instance.CreateDropItem(itemCfg.Value.Id, 1, GameData.myself.transform.position);
            }
        }
    }

    public void GoToLevel()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2001"].Value);
        // Takes the text after the first space and splits it on the underscore, so a caption "X
        // 3_12" gives world 3 and level 12. A caption without a space or underscore, or with a
        // part that is not a number, throws here.
        string txt = dropdown.captionText.text.Split(' ')[1];
        string[] ss = txt.Split('_');
        NetSend.EnterScene(1, uint.Parse(ss[0]), uint.Parse(ss[1]), 1, UnityEngine.Random.Range(0, 100000));
    }

    public void ChangeAccount()
    {
    }

    public void CheckConfig()
    {
        // Every check runs inside this callback on the bundle that LoadConfig passes in, so
        // nothing below runs until the callback is invoked.
        Singleton<ResourceManager>.Instance.LoadConfig(delegate (AssetBundle ab) {
            Debug.LogError("开始检查配置 ： 此检查不能完全保证所有配置没有问题");
            Debug.Log("检查WorldMapRes表");
            for(int i=0;i< WorldMapResCFG.items.Count; i++)
            {
                // Each WorldMapRes row must name an asset in the bundle, with the .asset suffix
                // added. A missing asset is reported and the checks for that map are skipped.
                if (!ab.Contains(WorldMapResCFG.items[i].ResName+".asset"))
                {
                    Debug.LogError("表《WorldMapRes》Wolrd:"+ WorldMapResCFG.items[i].World+" Type:"+ WorldMapResCFG.items[i].Type+" Level:"+ WorldMapResCFG.items[i].Level+ " 未找到资源");
                    continue;
                }

                var mapRes = ab.LoadAsset<MapSceneAsset>(WorldMapResCFG.items[i].ResName + ".asset");

                // Every monster group placed directly on the map must exist in MonsterGroupCFG.
                // The ids are compared as strings because the table is keyed by string.
                for(int j=0;j< mapRes.appointMonsters.Count; j++)
                {
                    if(!MonsterGroupCFG.items.ContainsKey(mapRes.appointMonsters[j].id.ToString()))
                    {
                        Debug.LogError("地图资源--" + WorldMapResCFG.items[i].ResName+ "--指定怪物组Id:"+ mapRes.appointMonsters[j].id+ " 不存在");
                    }
                }

                for (int j = 0; j < mapRes.appointGifts.Count; j++)
                {
                    // Gift ids are compared with BoxType values, so any id above GRID_3X3 is
                    // reported.
                    if (mapRes.appointGifts[j].id>(uint)BoxType.GRID_3X3)
                    {
                        Debug.LogError("地图资源--" + WorldMapResCFG.items[i].ResName + "--指定宝箱出错");
                    }
                }
                
                // MAKE_UP maps need at least four birth positions, so a map with three is
                // reported.
                if(WorldMapResCFG.items[i].Type == (uint)MapLvType.MAKE_UP && mapRes.birthPos.Count < 4)
                {
                    Debug.LogError("地图资源--" + WorldMapResCFG.items[i].ResName + "--出身点不足:");
                }
                
                for(int j = 0; j < mapRes.layerItems.Count; j++)
                {
                    var layer = mapRes.layerItems[j];
                    for(int k=0;k< layer.items.Count; k++)
                    {
                        var item = layer.items[k];
                        // Prefab layer items are instantiated so their SwitchTrap and
                        // GrassMoveTrap components can be read. A monster trap must name an
                        // existing monster group, and a gift trap must name a BoxType no higher
                        // than GRID_3X3.
                        if (item.isPrefab)
                        {
                            var go = GameObject.Instantiate(item.gameObject);
                            var trap = go.GetComponent<SwitchTrap>();
                            if (trap != null)
                            {
                                if(trap.trapType == SwitchTrapType.Monster)
                                {
                                    if (! MonsterGroupCFG.items.ContainsKey(trap.trapId.ToString()))
                                    {
                                        Debug.LogError("地图资源--" + WorldMapResCFG.items[i].ResName + "--陷阱触发器怪物组Id:"+ trap.trapId+ "不存在");
                                    }
                                }else if(trap.trapType == SwitchTrapType.Gift)
                                {
                                    if(trap.trapId > (uint)BoxType.GRID_3X3)
                                    {
                                        Debug.LogError("地图资源--" + WorldMapResCFG.items[i].ResName + "--陷阱触发器宝箱配置错误");
                                    }
                                }
                            }
                            
                            var gmt = go.GetComponent<GrassMoveTrap>();
                            if(gmt!=null)
                            {
                                if (!MonsterGroupCFG.items.ContainsKey(gmt.groupId.ToString()))
                                {
                                    Debug.LogError("地图资源--" + WorldMapResCFG.items[i].ResName + "--陷阱草怪物组Id:" + gmt.groupId + "不存在");
                                }
                            }

                            // Unity defers Destroy until the end of the frame, so every instance
                            // created during this check stays in the scene until then.
                            GameObject.Destroy(go);
                        }
                    }
                }
            }

            Debug.Log("检查WorldLevel表");

            foreach (var item in WorldLevelCFG.items)
            {
                // Empty fields are skipped. BattleRoom is a comma list of group ids, so "101,102"
                // checks 101 and 102. The break stops at the first missing id, so each field logs
                // at most one error.
                if (item.Value.BattleRoom != string.Empty)
                {
                    string[] ss = item.Value.BattleRoom.Split(',');
                    for(int i = 0; i < ss.Length; i++)
                    {
                        if (! MonsterGroupCFG.items.ContainsKey(ss[i].ToString()))
                        {
                            Debug.LogError("表《WorldLevel》Key:" + item.Key + "  表项BattleRoom怪物组配置错误");
                            break;
                        }
                    }
                }

                if (item.Value.BattleCage != string.Empty)
                {
                    // Cage fields are '|'-separated groups of comma lists, so "101,102|103" checks
                    // 101, then 102, then 103. The break only leaves the current group, so each
                    // bad group logs its own error.
                    string[] ss = item.Value.BattleCage.Split('|');
                    for (int i = 0; i < ss.Length; i++)
                    {
                        var sss = ss[i].Split(',');
                        for (int j=0;j< sss.Length; j++)
                        {
                            if (!MonsterGroupCFG.items.ContainsKey(sss[j].ToString()))
                            {
                                Debug.LogError("表《WorldLevel》Key:" + item.Key + "  表项BattleCage怪物组配置错误");
                                break;
                            }
                        }
                    }
                }

                if (item.Value.EliteRoom != string.Empty)
                {
                    string[] ss = item.Value.EliteRoom.Split(',');
                    for (int i = 0; i < ss.Length; i++)
                    {
                        if (!MonsterGroupCFG.items.ContainsKey(ss[i].ToString()))
                        {
                            Debug.LogError("表《WorldLevel》Key:" + item.Key + "  表项EliteRoom怪物组配置错误");
                            break;
                        }
                    }
                }

                if (item.Value.EliteCage != string.Empty)
                {
                    string[] ss = item.Value.EliteCage.Split('|');
                    for (int i = 0; i < ss.Length; i++)
                    {
                        var sss = ss[i].Split(',');
                        for (int j = 0; j < sss.Length; j++)
                        {
                            if(! MonsterGroupCFG.items.ContainsKey(sss[j].ToString()))
                            {
                                Debug.LogError("表《WorldLevel》Key:" + item.Key + "  表项EliteCage怪物组配置错误");
                                break;
                            }
                        }
                    }
                }
            }

            Debug.Log("检查Drop表");

            foreach (var item in DropCFG.items)
            {
                string[] reward = item.Value.Reward.Split(',');
                string[] num = item.Value.Num.Split(',');
                string[] weight = item.Value.Weights.Split(',');
                // Reward, Num and Weights are parallel comma lists that must have the same length.
                // For example, Reward "1,2" with Num "5" gives 2 against 1 and is reported.
                // Splitting an empty string yields one empty element, so three empty fields pass.
                if(reward.Length!= num.Length || reward.Length != weight.Length || num.Length != weight.Length)
                {
                    Debug.LogError("表《Drop》Id:" + item.Key + "  掉落,数量,权重  数量不一致");
                    continue;
                }
            }

            Debug.Log("检查MonsterGroup表");

            foreach (var item in MonsterGroupCFG.items)
            {
                string[] monsters = item.Value.Monsters.Split(',');
                for(int i = 0; i < monsters.Length; i++)
                {
                    try
                    {
                        // Each comma entry must parse as uint. An empty entry, a negative number
                        // or text throws and is logged once per bad entry.
                        uint.Parse(monsters[i]);
                    }
                    catch (Exception)
                    {
                        Debug.LogError("表《MonsterGroup》Id:" + item.Key + "怪物数据出错");
                        continue;
                    }
                }
            }

            Debug.Log("检查配置结束");

        });
    }

    public void Close()
    {
        // Uses a different sound id from the other buttons, then closes this window by the name
        // "GMView".
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2002"].Value);
        Singleton<WindowManager>.Instance.CloseWindow("GMView");
    }
}
