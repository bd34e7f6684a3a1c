/*
 * An immune turret that faces one fixed direction, taken from the config ParameterValue and
 * adjusted for room mirroring. It shows only the sprite for that direction and moves its attack
 * point to match. It casts skill 0 each time the cooldown passes and steers every projectile along
 * that direction.
 */
using System.Collections;
using UnityEngine;

public class Thrower : Monster
{
    public GameObject up;
    public GameObject down;
    public GameObject left;
    public GameObject right;

    private DirectType directType;

    protected override void Start()
    {
        base.Start();
        isImmune = true;
        // ParameterValue must parse as an int matching a DirectType value, or int.Parse throws.
        directType = (DirectType)int.Parse(actorData.cfgVo.ParameterValue);

        // Adjusts the direction for the room's mirroring (MapSceneAsset.MirrorMap): type 1 swaps the axes (up and
        // right trade, down and left trade), type 2 flips x (left and right trade), type 3 flips y (up and down trade).
        if (mapRoom.mirrorType == 1)
            directType = directType == DirectType.Up ? DirectType.Right : directType == DirectType.Right
                ? DirectType.Up
                : directType == DirectType.Down ? DirectType.Left : DirectType.Down;
        else if (mapRoom.mirrorType == 2)
            directType = directType == DirectType.Left ? DirectType.Right : directType == DirectType.Right
                ? DirectType.Left
                : directType;
        else if (mapRoom.mirrorType == 3)
            directType = directType == DirectType.Up ? DirectType.Down : directType == DirectType.Down
                ? DirectType.Up
                : directType;

        up.SetActive(directType == DirectType.Up);
        down.SetActive(directType == DirectType.Down);
        left.SetActive(directType == DirectType.Left);
        right.SetActive(directType == DirectType.Right);

        // Any direction other than Up, Down or Left gets the right-facing offset.
        if (directType == DirectType.Up)
            attackPos.localPosition = new Vector3(0, 0.1f, 0);
        else if (directType == DirectType.Down)
            attackPos.localPosition = new Vector3(0, 0, 0);
        else if (directType == DirectType.Left)
            attackPos.localPosition = new Vector3(-0.1f, 0.05f, 0);
        else
            attackPos.localPosition = new Vector3(0.1f, 0.05f, 0);

        StartCoroutine(StartAttack());
    }

    IEnumerator StartAttack()
    {
        while (true)
        {
            // cdTime is an absolute Time.time deadline, set to now plus AttackInterval after each
            // cast.
            if (Time.time > actorData.skills[0].cdTime)
            {
                currSkillData = actorData.skills[0];
                SkillManager.UseMagic(this, currSkillData.skillVo, false);
                currSkillData.cdTime = Time.time + actorData.cfgVo.AttackInterval;
                // Waits for the cast to create its magic object before steering it.
                while (magicBase == null)
                    yield return null;

                // The direction is written every frame while the magic lives, which overrides any
                // aim the skill set; Left gives Vector2.left, that is (-1, 0). The cooldown keeps
                // running meanwhile, so the next shot comes once both the magic is gone and the
                // deadline has passed.
                while (magicBase != null)
                {
                    var direct = directType == DirectType.Up ? Vector2.up : directType == DirectType.Down
                        ? Vector2.down : directType == DirectType.Left
                            ? Vector2.left : Vector2.right;
                    magicBase.attackDirect = direct;
                    magicBase.UpdateDirect(direct);
                    yield return null;
                }
            }

            yield return null;
        }
    }
}
