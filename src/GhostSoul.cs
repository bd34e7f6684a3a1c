/*
 * When a plain PlayerGhost holding fewer than five souls overlaps this pickup, the pickup plays a
 * gain effect on the ghost, credits it one soul and destroys itself.
 */
using UnityEngine;

public class GhostSoul : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        PlayerGhost playerGhost = collision.GetComponent<PlayerGhost>();
        // The exact-type check excludes subclasses of PlayerGhost, and the 0.2 distance needs the
        // centres to nearly meet, not just any collider contact.
        if (playerGhost != null && playerGhost.GetType() == typeof(PlayerGhost) && playerGhost.monsterSoulNum < 5 && Vector2.Distance(transform.position, collision.transform.position) < 0.2f)
        {
            Singleton<ResourceManager>.Instance.LoadEffect("Ghost_SoulGain", (effect) =>
            {
                Destroy(Instantiate(effect, collision.transform), 1);
            });
            playerGhost.GetSoul();
            Destroy(gameObject);
        }
    }
}
