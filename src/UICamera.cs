/// <summary>
/// The camera of the UI; raduis is the radius of its round view, 0 when the home scene is entered.
/// </summary>
public class UICamera : Singleton<UICamera>
{
    public float raduis;
}
