/// <summary>
/// Straight bullet identical to Cast_Line_Normal, adding no behaviour.
/// </summary>
public class Cast_Line_Fog : Cast_Line_Normal
{
}
