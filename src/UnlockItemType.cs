/// <summary>
/// How an equipment slot unlocks (EquipSlotCFG.Type, one number per slot): by monsters killed, or by
/// paying diamonds.
/// </summary>
public enum UnlockItemType
{
    None = 0,
    KILL_MONSTER = 1,
    CASH_INPUT = 2,
}
