// Stand-in for NGUI's TweenVolume: tweens the volume of the AudioSource on its object.
using UnityEngine;

public class TweenVolume : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		if (audio != null)
		{
			audio.volume = from * (1f - factor) + to * factor;
		}
	}

	public static TweenVolume Begin(GameObject go, float duration, float targetVolume)
	{
		TweenVolume comp = Begin<TweenVolume>(go, duration);
		comp.from = comp.audio != null ? comp.audio.volume : 0f;
		comp.to = targetVolume;
		comp.EndIfInstant();
		return comp;
	}
}
