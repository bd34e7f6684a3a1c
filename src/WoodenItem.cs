/*
 * Wooden burnable that loops its own burning sound, breaks under bomb fire, and plays a break
 * sound once the base break finishes.
 */
using UnityEngine;

public class WoodenItem : BurnItem
{
    protected override void PlayBurningAudio()
    {
        audioPlayer.Play2(AudioCFG.items["2114"].Value, true);
    }

    public override void BombFire()
    {
        Break();
    }
    protected override void BreakOver()
    {
        base.BreakOver();
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2121"].Value);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

    }
}
