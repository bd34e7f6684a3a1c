/*
 * Hides the wall while a collider tagged Shield is inside this trigger and shows it again when
 * that collider leaves.
 */
using UnityEngine;

public class GuideFireTrigger : MonoBehaviour
{
    public GameObject wall;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Shield")
        {
            wall.SetActive(false);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Shield")
        {
            wall.SetActive(true);
        }
    }
}
