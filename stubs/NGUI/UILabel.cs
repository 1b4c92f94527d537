// Stand-in for NGUI's UILabel: keeps its text and font (and, as a widget, its colour); nothing is drawn.
public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;
}
