// Stand-in for NGUI's UIDraggablePanel: a scrolled panel; ResetPosition scrolls it back to the top.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public UIScrollBar verticalScrollBar;

	public void ResetPosition()
	{
		if (verticalScrollBar != null)
		{
			verticalScrollBar.scrollValue = 0f;
		}
	}
}
