// Stand-in for NGUI's UIPanel: keeps the alpha that its widgets would be drawn with; nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}
