// Stand-in for NGUI's UICheckbox: keeps its state; a click (OnClick) while enabled toggles it; when the state changes
// after Start, it sends functionName with the new state to eventReceiver (its own object when none). A state set before
// Start becomes startsChecked, which Start applies and reports.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public bool startsChecked = true;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mChecked = true;
	bool mStarted;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (!mStarted)
			{
				mChecked = value;
				startsChecked = value;
			}
			else if (mChecked != value)
			{
				mChecked = value;
				if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				{
					eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	void Start()
	{
		if (eventReceiver == null)
		{
			eventReceiver = gameObject;
		}
		mChecked = !startsChecked;
		mStarted = true;
		isChecked = startsChecked;
	}

	void OnClick()
	{
		if (enabled)
		{
			isChecked = !isChecked;
		}
	}
}
