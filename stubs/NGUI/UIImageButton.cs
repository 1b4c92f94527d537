// Stand-in for NGUI's UIImageButton: shows its normal, pressed or disabled sprite on its target UISprite;
// the button is enabled while its collider is.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	/// <summary>
	/// This stub never shows this sprite, while NGUI's UIImageButton shows it while the pointer
	/// hovers.
	/// </summary>
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	public bool isEnabled
	{
		get { return collider != null && collider.enabled; }
		set
		{
			if (collider != null && collider.enabled != value)
			{
				collider.enabled = value;
				UpdateImage();
			}
		}
	}

	void Awake()
	{
		if (target == null)
		{
			target = (UISprite)GetComponentInChildren(typeof(UISprite));
		}
	}

	void OnEnable()
	{
		UpdateImage();
	}

	protected virtual void OnPress(bool pressed)
	{
		if (pressed)
		{
			target.spriteName = pressedSprite;
			target.MakePixelPerfect();
		}
		else
		{
			UpdateImage();
		}
	}

	protected virtual void UpdateImage()
	{
		if (target != null)
		{
			target.spriteName = isEnabled ? normalSprite : disabledSprite;
			target.MakePixelPerfect();
		}
	}
}
