// Stand-in for NGUI's TweenAlpha: tweens the alpha of the UIPanel on its object, or else of its UIWidget (own or a child's).
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float value
	{
		get
		{
			UIPanel panel = GetComponent<UIPanel>();
			UIWidget widget = Widget();
			return panel != null ? panel.alpha : (widget != null ? widget.alpha : 0f);
		}
		set
		{
			UIPanel panel = GetComponent<UIPanel>();
			UIWidget widget = Widget();
			if (panel != null)
			{
				panel.alpha = value;
			}
			else if (widget != null)
			{
				widget.alpha = value;
			}
		}
	}

	UIWidget Widget()
	{
		return (UIWidget)GetComponentInChildren(typeof(UIWidget));
	}

	protected override void OnUpdate(float factor)
	{
		value = from * (1f - factor) + to * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.EndIfInstant();
		return comp;
	}
}
