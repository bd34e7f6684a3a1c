/// <summary>
/// Projectile that flies through the actors it hits and bursts at the end of its flight, hitting
/// all within DamageRange and working the skill's environment effect there.
/// </summary>
public class Cast_Line_Phoenix : Cast_Line_Sprite
{
    protected override void Dispose(bool bol = false)
    {
        if (bol)
        {
            RangeDamage(null);
            SceneManager.EnvirProcess(transform.position, skillVo.Display);
        }
        base.Dispose(bol);
    }
}
