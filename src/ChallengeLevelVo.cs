/// <summary>
/// Plain data row holding a uint Id and the Wave and MonGroup strings, with no parsing of its own.
/// </summary>
public class ChallengeLevelVo
{
        public uint Id;

        public string Wave;

        public string MonGroup;

}
