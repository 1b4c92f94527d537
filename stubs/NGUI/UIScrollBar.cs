// Stand-in for NGUI's UIScrollBar: keeps its scroll value and bar size; its alpha is its foreground widget's.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public UIWidget foreground;
	public float scrollValue;
	public float barSize = 1f;

	public float alpha
	{
		get { return foreground != null ? foreground.alpha : 1f; }
	}
}
