/// <summary>
/// A plain sprite part.
/// </summary>
public class MSprite : MUIComponent
{
}
