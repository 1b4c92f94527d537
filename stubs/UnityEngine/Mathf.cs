// Stand-in for Unity's Mathf, Random (System.Random underneath) and AnimationCurve with its Keyframes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public const float Epsilon = float.Epsilon;
		public const float Deg2Rad = (float)(Math.PI / 180.0);
		public const float Rad2Deg = (float)(180.0 / Math.PI);

		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Lerp(float from, float to, float t) { return from + (to - from) * Clamp(t, 0f, 1f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();

		/// <summary>
		/// Gives a value from 0 up to but never reaching 1, since System.Random.NextDouble excludes
		/// 1; Unity's Random.value can return 1.
		/// </summary>
		public static float value { get { return (float)s_random.NextDouble(); } }
		/// <summary>
		/// The maximum is never returned here because value stays below 1, unlike Unity's float
		/// Range, which includes both ends.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// The maximum is excluded; an empty range gives the minimum.
		public static int Range(int min, int max) { return max > min ? s_random.Next(min, max) : min; }
	}

	public struct Keyframe
	{
		public Keyframe(float time, float value, float inTangent, float outTangent) : this()
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	[Serializable]
	public class AnimationCurve
	{
		List<Keyframe> m_keys;

		// Empty, as Unity's serializer leaves a curve field.
		public AnimationCurve() : this(new Keyframe[0])
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			m_keys = new List<Keyframe>(keys);
		}

		public Keyframe[] keys { get { return m_keys.ToArray(); } }

		// A straight line: both keys' tangents are its slope.
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}

		// Keeps the keys in time order; a key at a time already taken is refused (-1).
		public int AddKey(Keyframe key)
		{
			int index = m_keys.FindIndex(k => k.time >= key.time);
			if (index >= 0 && m_keys[index].time == key.time)
			{
				return -1;
			}
			index = index < 0 ? m_keys.Count : index;
			m_keys.Insert(index, key);
			return index;
		}
	}
}
