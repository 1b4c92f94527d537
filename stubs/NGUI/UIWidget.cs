// Stand-in for NGUI's UIWidget: keeps its colour, whose alpha is the widget's alpha; nothing is drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}
