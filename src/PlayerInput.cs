using UnityEngine;

/// <summary>
/// The local hero's controls: the move stick, the attack stick and the element buttons. A stick value
/// is the drag from its centre (50 is a full drag); letting go of a stick is a zero drag. While the
/// hero is a ghost the sticks drive the ghost.
/// </summary>
public class PlayerInput : MonoBehaviour
{
    private Player player;

    void Awake()
    {
        player = GetComponent<Player>();
    }

    private bool CanInput
    {
        get { return !player.isForbid && !player.isForbidOprate && (!player.isDead || player.isGhost); }
    }

    public void MoveJoystick(Vector2 value)
    {
        if (!CanInput)
        {
            return;
        }
        bool move = value != Vector2.zero;
        if (player.isGhost && player.playerGhost != null)
        {
            if (player.playerGhost.moveStatus != move) player.playerGhost.MoveState(move);
            player.playerGhost.MoveDirect(value);
            return;
        }
        if (player.moveStatus != move) player.MoveState(move);
        player.MoveDirect(value);
    }

    /// <summary>
    /// A drag of the attack stick presses the attack and aims it; a zero drag releases it.
    /// </summary>
    public void AttackJoystick(Vector2 value)
    {
        if (!CanInput)
        {
            return;
        }
        bool attack = value != Vector2.zero;
        if (player.isGhost && player.playerGhost != null)
        {
            if (attack) player.playerGhost.AttackDirect(value);
            player.playerGhost.AttackState(attack);
            return;
        }
        if (attack) player.AttackDirect(value);
        player.AttackState(attack);
    }

    /// <summary>
    /// An element button: adds a carried element to the combo being built (three at most).
    /// </summary>
    public void SelectElement(uint element)
    {
        if (!CanInput || player.isGhost || !player.actorData.elements.Contains(element) || GameData.elements.Count >= 3)
        {
            return;
        }
        player.currSkillData = null;
        SkillManager.AddElement(element);
        EventSystem.DispatchEvent(EventType.SelectElement, element);
    }

    public void ClearElement()
    {
        GameData.elements.Clear();
        player.currSkillData = null;
        EventSystem.DispatchEvent(EventType.ClearElement, null);
    }
}
