/*
 * On damage death it destroys only the body child, and this object stays.
 */
using UnityEngine;

public class Dummy : Monster
{
    public GameObject body;
    public override void DamageDie()
    {
        base.DamageDie();

        Destroy(body);
    }
}
