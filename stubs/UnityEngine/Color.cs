// Stand-in for Unity's Color (floats 0..1) and Color32 (bytes), with the conversions between them.
namespace UnityEngine
{
	/// <summary>
	/// With no ToString override, a Color prints as its type name in this stub, unlike Unity, which
	/// prints RGBA followed by its four values.
	/// </summary>
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white { get { return new Color(1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f); } }
		public static Color green { get { return new Color(0f, 1f, 0f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f); } }
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color32 Lerp(Color32 a, Color32 b, float t)
		{
			t = Mathf.Clamp(t, 0f, 1f);
			return new Color32((byte)(a.r + (b.r - a.r) * t), (byte)(a.g + (b.g - a.g) * t), (byte)(a.b + (b.b - a.b) * t), (byte)(a.a + (b.a - a.a) * t));
		}

		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }

		public static implicit operator Color32(Color c)
		{
			return new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
		}

		static byte Byte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp(f, 0f, 1f) * 255f); }
	}
}
