// The host API for the player and the tests (not part of Unity): register scene builders, load a scene, run frames of
// simulated time, raise input, read the scene's roots. It also holds the scene and the frame loop that the rest of this
// stand-in engine works on.
//
// A frame (Step): time advances by FrameTime (scaled by Time.timeScale), then Start for behaviours not yet started,
// FixedUpdate (unless time stands still), Update, due invokes, coroutines, LateUpdate, pending Destroys, OnApplicationQuit
// after Application.Quit, and last a pending Application.LoadLevel.
// A scene load destroys every root object not kept by DontDestroyOnLoad, then runs the builder registered for the name.
// While a builder runs, Awake/OnEnable wait and then run in creation order, as for objects read from a scene file, so a
// builder may set fields after AddComponent; what they Destroy is gone before the first frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float FrameTime = 1f / 30f;
		public static Action<string> LogHandler = line => Console.Out.WriteLine(line);
		public static bool QuitRequested { get; internal set; }

		static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		internal static int s_suspend;
		internal static int s_frame;
		static bool s_quitSent;

		// The scene's root objects, in creation order.
		public static List<GameObject> Roots
		{
			get { return s_objects.FindAll(go => go.transform.parent == null); }
		}

		public static void RegisterScene(string name, Action build)
		{
			s_builders[name] = build;
		}

		public static void LoadScene(string name)
		{
			DestroyRoots(false);
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0f;
			Action build;
			if (!s_builders.TryGetValue(name, out build))
			{
				LogHandler?.Invoke("No builder for scene " + name);
				return;
			}
			s_suspend++;
			try
			{
				build();
			}
			catch (Exception e)
			{
				Messages.LogException(e);
			}
			finally
			{
				s_suspend--;
			}
			foreach (GameObject go in s_objects.ToArray())
			{
				foreach (Component c in go.m_components.ToArray())
				{
					c.Refresh();
				}
			}
			DestroyDue();
		}

		// At once, with OnDisable/OnDestroy; those kept by DontDestroyOnLoad only if asked.
		static void DestroyRoots(bool kept)
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.transform.parent == null && (kept || !go.m_keep))
				{
					Object.DestroyNow(go);
				}
			}
		}

		public static void Step()
		{
			s_frame++;
			Input.s_down.UnionWith(Input.s_raised);
			Input.s_raised.Clear();
			Time.Advance(FrameTime);
			List<MonoBehaviour> live = Live();
			foreach (MonoBehaviour behaviour in live)
			{
				Started(behaviour);
			}
			if (Time.deltaTime > 0f)
			{
				Send(live, "FixedUpdate");
			}
			Send(live, "Update");
			MonoBehaviour.RunInvokes();
			MonoBehaviour.ResumeCoroutines();
			Send(live, "LateUpdate");
			EndFrame();
			Input.s_down.Clear();
		}

		// The behaviours that are enabled on active objects (those destroyed are no longer).
		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects)
			{
				foreach (Component c in go.m_components)
				{
					if (c is MonoBehaviour && ((MonoBehaviour)c).m_live)
					{
						live.Add((MonoBehaviour)c);
					}
				}
			}
			return live;
		}

		// Calls Start the first time; tells whether the behaviour is still live.
		static bool Started(MonoBehaviour behaviour)
		{
			if (behaviour.m_live && !behaviour.m_started)
			{
				behaviour.m_started = true;
				System.Collections.IEnumerator routine = Messages.Invoke(behaviour, "Start") as System.Collections.IEnumerator;
				if (routine != null)
				{
					behaviour.StartCoroutine(routine);
				}
			}
			return behaviour.m_live;
		}

		static void Send(List<MonoBehaviour> behaviours, string message)
		{
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (Started(behaviour))
				{
					Messages.Call(behaviour, message);
				}
			}
		}

		// Objects whose Destroy is due; a load runs this too, so that what Awake destroyed never starts.
		static void DestroyDue()
		{
			foreach (KeyValuePair<Object, float> pending in s_destroys.ToArray())
			{
				if (pending.Value <= Time.time)
				{
					s_destroys.Remove(pending);
					Object.DestroyNow(pending.Key);
				}
			}
		}

		static void EndFrame()
		{
			DestroyDue();
			if (QuitRequested && !s_quitSent)
			{
				s_quitSent = true;
				foreach (MonoBehaviour behaviour in Live())
				{
					Messages.Call(behaviour, "OnApplicationQuit");
				}
			}
			string level = Application.s_levelToLoad;
			if (level != null)
			{
				Application.s_levelToLoad = null;
				LoadScene(level);
			}
		}

		// Frames until that much unscaled simulated time has passed (or Application.Quit was called).
		public static void Run(float seconds)
		{
			for (float passed = 0f; passed < seconds - FrameTime * 0.001f && !QuitRequested; passed += FrameTime)
			{
				Step();
			}
		}

		// A fresh engine for the next test: every object destroyed (DontDestroyOnLoad ones too), prefabs, pending work,
		// input, time and the log callback cleared, PlayerPrefs read again from its file. Registered builders stay.
		public static void Reset()
		{
			s_suspend = 0;
			DestroyRoots(true);
			s_destroys.Clear();
			MonoBehaviour.Clear();
			Resources.Clear();
			PlayerPrefs.Unload();
			Input.s_raised.Clear();
			Input.s_down.Clear();
			Input.s_axes.Clear();
			Input.s_joysticks = new string[0];
			Time.Reset();
			Application.s_levelToLoad = null;
			Application.s_logCallback = null;
			Application.loadedLevelName = "";
			QuitRequested = false;
			s_quitSent = false;
		}

		// The key or button (a KeyCode, or a Unity key name such as "joystick 1 button 0") is down during the next frame.
		public static void KeyDown(KeyCode key) { Input.s_raised.Add(Input.Name(key)); }
		public static void KeyDown(string name) { Input.s_raised.Add(name.ToLowerInvariant()); }
		public static void SetAxis(string name, float value) { Input.s_axes[name] = value; }
		public static void SetJoystickNames(params string[] names) { Input.s_joysticks = names; }
	}
}
