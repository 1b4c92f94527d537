// Stand-in for Unity's raycasts: every enabled Collider of an active object is an axis-aligned box centred on its
// transform's position, as large as its lossy scale; Physics.Raycast finds the nearest one the ray enters, within the
// distance, on the layers of the mask. Layers are numbered by name: Unity's built-in ones, then others as first asked.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) : this()
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Collider collider { get; set; }
	}

	public struct LayerMask
	{
		static readonly List<string> s_layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }

		public static int NameToLayer(string layerName)
		{
			int layer = s_layers.IndexOf(layerName);
			if (layer < 0)
			{
				layer = s_layers.Count;
				s_layers.Add(layerName);
			}
			return layer;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = distance;
			foreach (GameObject go in EngineHost.s_objects)
			{
				if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_components)
				{
					Collider collider = c as Collider;
					float enter;
					if (collider != null && collider.enabled && Enters(ray, go.transform, out enter) && enter <= nearest)
					{
						nearest = enter;
						hitInfo.point = ray.GetPoint(enter);
						hitInfo.collider = collider;
					}
				}
			}
			return hitInfo.collider != null;
		}

		// Where the ray enters the box (slab test); a ray starting inside it does not hit it, as in Unity.
		static bool Enters(Ray ray, Transform box, out float enter)
		{
			Vector3 centre = box.position, size = box.lossyScale;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] c = { centre.x, centre.y, centre.z }, half = { Mathf.Abs(size.x) / 2f, Mathf.Abs(size.y) / 2f, Mathf.Abs(size.z) / 2f };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (Mathf.Abs(o[i] - c[i]) > half[i])
					{
						enter = 0f;
						return false;
					}
					continue;
				}
				float t1 = (c[i] - half[i] - o[i]) / d[i], t2 = (c[i] + half[i] - o[i]) / d[i];
				near = System.Math.Max(near, System.Math.Min(t1, t2));
				far = System.Math.Min(far, System.Math.Max(t1, t2));
			}
			enter = near;
			return near <= far && near >= 0f;
		}
	}
}
