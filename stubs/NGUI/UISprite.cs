// Stand-in for NGUI's UISprite: keeps the name of the atlas sprite it shows (and, as a widget, its colour); nothing is drawn.
public class UISprite : UIWidget
{
	public string spriteName;

	// NGUI sizes the sprite to its pixels in the atlas; there is no atlas here, so the size stays as it is.
	public void MakePixelPerfect()
	{
	}
}
