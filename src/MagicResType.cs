/// <summary>
/// Const names for effect resource slots such as aim, cast, hit, miss and per-level effects. Unlike
/// AnimationName's static fields, const values are compiled into every place that uses them and can
/// serve as switch labels.
/// </summary>
public class MagicResType 
{
    public const string AimEffect = "AimEffect";

    public const string PreEffect = "PreEffect";


    public const string CastEffect = "CastEffect";


    public const string HitEffect = "HitEffect";

    public const string MissEffect = "MissEffect";

    public const string MainEffect = "MainEffect";

    public const string SubEffect = "SubEffect";

    public const string Capacity = "Capacity";

    public const string CapacityFull = "CapacityFull";



    public const string Level1Effect = "Level1Effect"; 

    public const string Level2Effect = "Level2Effect"; 

    public const string Level3Effect = "Level3Effect";


    public const string AimLevel1Effect = "AimLevel1Effect";



    public const string AimLevel2Effect = "AimLevel2Effect";


    public const string AimLevel3Effect = "AimLevel3Effect";


}
