/*
 * On death it also disables its mirror collider.
 */
using UnityEngine;

public class OpticalPrism : Monster
{
    public BoxCollider2D mirrorBox;

    protected override void Die()
    {
        base.Die();

        mirrorBox.enabled = false;
    }
}
