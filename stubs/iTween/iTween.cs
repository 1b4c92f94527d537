// Stand-in for the iTween animation asset: MoveTo (world position), ScaleTo (local scale), ShakePosition and AudioTo
// (AudioSource volume) add an iTween component to the target that, after "delay", runs over "time" seconds of game time
// (1 when not given) with the "easetype", and removes itself at the end; a newer tween of a kind, when it starts, replaces
// the one running. The camera fade keeps its object and shows nothing (nothing is drawn).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInOutQuad,
		easeOutCubic,
		easeOutQuart,
		easeInOutQuint,
		linear,
	}

	static GameObject m_cameraFade;

	string m_kind;
	float m_time = 1f;
	float m_delay;
	EaseType m_ease = EaseType.linear;
	Vector3 m_from;
	Vector3 m_to;
	float m_elapsed;
	bool m_running;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "move", args, "position");
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, "scale", args, "scale");
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, "shake", args, "amount");
	}

	// The pitch is not kept: the engine's AudioSource has none.
	public static void AudioTo(GameObject target, float volume, float pitch, float time)
	{
		Launch(target, "audio", Hash("volume", volume, "time", time), "volume");
	}

	public static GameObject CameraFadeAdd(Texture2D texture)
	{
		if (m_cameraFade == null)
		{
			m_cameraFade = new GameObject("iTween Camera Fade");
		}
		return m_cameraFade;
	}

	// The fade would draw the camera fade's texture over the screen, going clear over "time"; there is no screen to draw on.
	public static void CameraFadeFrom(Hashtable args)
	{
	}

	static void Launch(GameObject target, string kind, Hashtable args, string valueKey)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_kind = kind;
		object value = args[valueKey];
		tween.m_to = value is Vector3 ? (Vector3)value : new Vector3(Convert.ToSingle(value), 0f, 0f);
		if (args["time"] != null)
		{
			tween.m_time = Convert.ToSingle(args["time"]);
		}
		if (args["delay"] != null)
		{
			tween.m_delay = Convert.ToSingle(args["delay"]);
		}
		if (args["easetype"] != null)
		{
			tween.m_ease = (EaseType)args["easetype"];
		}
	}

	void Update()
	{
		m_elapsed += Time.deltaTime;
		if (!m_running)
		{
			if (m_elapsed < m_delay)
			{
				return;
			}
			m_elapsed -= m_delay;
			Begin();
		}
		float t = m_time > 0f ? Mathf.Clamp(m_elapsed / m_time, 0f, 1f) : 1f;
		Apply(t);
		if (t >= 1f)
		{
			Destroy(this);
		}
	}

	void Begin()
	{
		m_running = true;
		foreach (iTween other in gameObject.GetComponents<iTween>())
		{
			if (other != this && other.m_running && other.m_kind == m_kind)
			{
				other.enabled = false;
				Destroy(other);
			}
		}
		if (m_kind == "move" || m_kind == "shake")
		{
			m_from = transform.position;
		}
		else if (m_kind == "scale")
		{
			m_from = transform.localScale;
		}
		else if (audio != null)
		{
			m_from = new Vector3(audio.volume, 0f, 0f);
		}
	}

	void Apply(float t)
	{
		float e = Ease(t);
		if (m_kind == "move")
		{
			transform.position = m_from + (m_to - m_from) * e;
		}
		else if (m_kind == "scale")
		{
			transform.localScale = m_from + (m_to - m_from) * e;
		}
		else if (m_kind == "shake")
		{
			// Shaken about where it stood, less and less; back in place at the end.
			float left = 1f - t;
			transform.position = m_from + new Vector3(m_to.x * UnityEngine.Random.Range(-left, left), m_to.y * UnityEngine.Random.Range(-left, left), m_to.z * UnityEngine.Random.Range(-left, left));
		}
		else if (audio != null)
		{
			audio.volume = m_from.x + (m_to.x - m_from.x) * e;
		}
	}

	float Ease(float t)
	{
		float u = 1f - t;
		switch (m_ease)
		{
			case EaseType.easeInOutQuad:
				return t < 0.5f ? 2f * t * t : 1f - 2f * u * u;
			case EaseType.easeOutCubic:
				return 1f - u * u * u;
			case EaseType.easeOutQuart:
				return 1f - u * u * u * u;
			case EaseType.easeInOutQuint:
				return t < 0.5f ? 16f * t * t * t * t * t : 1f - 16f * u * u * u * u * u;
			default:
				return t;
		}
	}
}
