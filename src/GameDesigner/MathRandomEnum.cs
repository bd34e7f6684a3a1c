/*
 * Names eight random-seed kinds numbered 0 to 7, with Max one past the last.
 */
namespace GameDesigner
{
    //随机种子类型
    public enum MathRandomEnum
    {
        Private = 0,
        Map = 1,
        Actor = 2,
        Magic = 3,
        Drop = 4,
        Boss = 5,
        BlackMarket = 6,
        Trap = 7,
        Max = 8,
    }
}
