using DG.Tweening;
using UnityEngine;

/// <summary>
/// The shadow that opens the home scene around the hero: it follows its target while it widens to its own size,
/// then goes.
/// </summary>
public class OpenShadow : MonoBehaviour
{
    private Transform target;

    public void Open(Transform target_)
    {
        target = target_;
        Vector3 scale = transform.localScale;
        transform.localScale = Vector3.zero;
        transform.DOScale(scale, 1f).onComplete = () => Destroy(gameObject);
    }

    private void LateUpdate()
    {
        if (target != null)
        {
            transform.position = target.position;
        }
    }
}
