using UnityEngine;

/// <summary>
/// A gate that bars a doorway ("Up") until it sinks ("Down"). The cage room's locks sink and go once the cage is
/// over.
/// </summary>
public class DoorLock : MonoBehaviour
{
    public Animator animator;

    private void OnEnable()
    {
        EventSystem.AddEvent(EventType.CageOver, OnCageOver);
    }

    private void OnDisable()
    {
        EventSystem.RemoveEvent(EventType.CageOver, OnCageOver);
    }

    private void OnCageOver(EventData data)
    {
        animator.Play("Down");
        Collider2D collider = GetComponent<Collider2D>();
        if (collider != null)
        {
            collider.enabled = false;
        }
        Destroy(gameObject, 1f);
    }
}
