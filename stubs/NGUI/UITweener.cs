// Stand-in for NGUI's UITweener: after 'delay', moves its value from 'from' to 'to' over 'duration' seconds (shaped by
// animationCurve's keys when set), on the frame loop in real time (as NGUI does by default, so that tweens also run while
// the game is paused); at the end it disables itself and sends callWhenFinished to eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public AnimationCurve animationCurve;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mWait;
	float mLastTime;

	void OnEnable()
	{
		mLastTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float delta = Time.realtimeSinceStartup - mLastTime;
		mLastTime = Time.realtimeSinceStartup;
		if (!mStarted)
		{
			mStarted = true;
			mWait = delay;
		}
		if (mWait > 0f)
		{
			mWait -= delta;
			if (mWait > 0f)
			{
				return;
			}
			delta = -mWait;
		}
		mFactor += duration > 0f ? mDirection * delta / duration : mDirection;
		if (mDirection > 0f ? mFactor < 1f : mFactor > 0f)
		{
			Sample(mFactor);
			return;
		}
		mFactor = Mathf.Clamp(mFactor, 0f, 1f);
		Sample(mFactor);
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished);
		}
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void Reset()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	protected void Sample(float factor)
	{
		OnUpdate(Curve(factor));
	}

	// The value of the curve at 'factor', straight between its keys.
	float Curve(float factor)
	{
		Keyframe[] keys = animationCurve != null ? animationCurve.keys : null;
		if (keys == null || keys.Length == 0)
		{
			return factor;
		}
		if (factor <= keys[0].time)
		{
			return keys[0].value;
		}
		for (int i = 1; i < keys.Length; i++)
		{
			if (factor <= keys[i].time)
			{
				return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (factor - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
			}
		}
		return keys[keys.Length - 1].value;
	}

	protected abstract void OnUpdate(float factor);

	// The tweener of type T on go (added when there is none), started afresh over 'duration'; with no duration it ends at once.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}

	protected void EndIfInstant()
	{
		if (duration <= 0f)
		{
			Sample(1f);
			enabled = false;
		}
	}
}
