// Stand-in for Unity's Camera and Screen. Nothing is drawn: every camera projects orthographically along its
// transform's forward, orthographicSize being half the view's height in world units, onto a screen of Screen.width x
// Screen.height pixels. Screen and viewport points have z = distance in front of the camera.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; } = 1280;
		public static int height { get; } = 720;
		public static int sleepTimeout;
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		// The first enabled camera tagged "MainCamera", else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in EngineHost.s_objects)
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled && go.activeInHierarchy)
					{
						if (go.tag == "MainCamera")
						{
							return camera;
						}
						first = first ?? camera;
					}
				}
				return first;
			}
		}

		Vector3 ViewSize
		{
			get { return new Vector3(orthographicSize * 2f * Screen.width / Screen.height, orthographicSize * 2f, 1f); }
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector3 size = ViewSize;
			return new Vector3(local.x / size.x + 0.5f, local.y / size.y + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 size = ViewSize;
			Vector3 local = new Vector3((position.x - 0.5f) * size.x, (position.y - 0.5f) * size.y, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 viewport = WorldToViewportPoint(position);
			return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
		}

		// From the point on the camera's plane, along its forward.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, 0f));
			return new Ray(origin, transform.forward);
		}
	}
}
