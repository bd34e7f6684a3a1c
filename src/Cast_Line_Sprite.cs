/// <summary>
/// Straight projectile that passes through the actors it hits; only a wall or the end of its
/// flight stops it.
/// </summary>
public class Cast_Line_Sprite : Cast_Line_Normal
{
    protected override void Dispose(bool bol = false)
    {
        if (bol)
        {
            base.Dispose(bol);
        }
    }
}
