/*
 * Destroys itself, leaving a two-second effect, when an object tagged Phoenix enters its 2D
 * trigger.
 */
using UnityEngine;

public class GuidePhoenixTrigger : MonoBehaviour
{
    public GameObject destroyEffect;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Phoenix")
        {
            Destroy(Instantiate(destroyEffect, transform.position, Quaternion.identity), 2.0f);
            Destroy(gameObject);
        }
    }
}
