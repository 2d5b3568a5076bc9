/// <summary>
/// A group of stages sharing one background image.
/// </summary>
public class Section
{
    public int id;
    public string bg;
}
