/// <summary>
/// The bomb a lizard bomber lays on its cell: a cross bomb of the lizard's skill.
/// </summary>
public class LizardBoom : CrossBomb
{
}
