/// <summary>
/// Holds one world level row as plain public fields: unsigned integers for the diamond, chest and
/// crate drop values, strings for the Num, Level, Room and Cage columns, and floats for HpBoost and
/// DmgBoost.
/// </summary>
public class WorldLevelVo
{
    public uint WorldId;
    public uint Level;
    public string Desc;
    public uint ClearDiamond;
    public uint RewardDiamond;
    public uint ChestPoor;
    public uint ChestNormal;
    public uint ChestRare;
    public uint CrateDrop;
    public string BattleNum;
    public string EliteNum;
    public string PuzzleNum;
    public string BonusNum;
    public string BattleLevel;
    public string EliteLevel;
    public string PuzzleLevel;
    public string BonusLevel;
    public string BattleRoom;
    public string BattleCage;
    public string EliteRoom;
    public string EliteCage;
    public float HpBoost;
    public float DmgBoost;
}
