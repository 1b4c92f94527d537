// Stand-in for NGUI's UIFilledSprite: a sprite that keeps how much of it is filled (0 to 1).
public class UIFilledSprite : UISprite
{
	public float fillAmount = 1f;
}
