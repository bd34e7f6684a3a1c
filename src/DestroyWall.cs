using UnityEngine;

/// <summary>
/// Ends the object it sits on, children included, when it touches a wall.
/// </summary>
public class DestroyWall : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (LayerUtil.IsWall(collision.gameObject.layer))
        {
            Destroy(gameObject);
        }
    }
}
