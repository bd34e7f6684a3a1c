/*
 * Forwards an attack trigger to the executeAttack callback of the Actor on this object or a
 * parent, or else sends ExecuteAttack up to the parent transform.
 */
using UnityEngine;

public class AnimationAttack : MonoBehaviour
{
    Actor actorObject;

    void Start()
    {
        actorObject = GetComponentInParent<Actor>();
    }

    void ExecuteAttack(int v)
    {
        if (actorObject != null && actorObject.executeAttack != null)
        {
            actorObject.executeAttack();
        }
        else
        {
            transform.parent.SendMessage("ExecuteAttack",SendMessageOptions.DontRequireReceiver);
        }
    }
}
