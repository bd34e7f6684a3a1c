using UnityEngine;

/// <summary>
/// A step trigger of the guide scene: the player's first contact sends its step to GuideNpc.
/// </summary>
public class GuideTrigger : MonoBehaviour
{
    public GuideStepEnum guideStep;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (GameData.myself != null && collision.gameObject == GameData.myself.gameObject)
        {
            EventSystem.DispatchEvent(EventType.UpdateGuideStep, guideStep);
            Destroy(gameObject);
        }
    }
}
