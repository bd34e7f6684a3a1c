using UnityEngine;

/// <summary>
/// Keeps a ground sprite drawn in depth order: the lower it stands on screen, the later it is drawn.
/// </summary>
public class UpdateOrderDynamic : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.sortingOrder = -(int)(transform.position.y * 1000);
        }
    }
}
