/*
 * Spawns as a monster that shows the bomb visual for the current boss element and casts its first
 * skill as soon as it starts.
 */
using UnityEngine;

public class World3BossBomb : Monster
{
    public GameObject bombFire;
    public GameObject bombWater;
    public GameObject bombEarth;
    public GameObject bombLighting;
    public GameObject bombCold;
    public GameObject bombDark;
    public static uint element;

    protected override void Awake()
    {
        base.Awake();
        // Reads the static element that BossGainElement set, so each bomb matches the boss's
        // element at spawn time.
        bombFire.SetActive(element == 1);
        bombWater.SetActive(element == 2);
        bombEarth.SetActive(element == 3);
        bombLighting.SetActive(element == 4);
        bombCold.SetActive(element == 5);
        bombDark.SetActive(element == 7);
    }

    protected override void Start()
    {
        base.Start();
        SkillManager.UseMagic(this, actorData.skills[0].skillVo, true);
    }
}
