// Stand-in for UnityEngine.MonoBehaviour: Awake/OnEnable/OnDisable/OnDestroy as its object's state changes, coroutines
// (yield null, WaitForSeconds in scaled time, a Coroutine, a nested IEnumerator run inline) and Invoke/InvokeRepeating.
// The frame loop that calls Start/Update and resumes coroutines and invokes is EngineHost.Step.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	// A running coroutine: a stack of enumerators (a yielded IEnumerator runs on top of its caller) and what it waits for.
	public sealed class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal string m_name;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal float m_until;
		internal int m_frame;
		internal bool m_done;

		// Runs up to the next yield that waits.
		internal void Advance()
		{
			while (!m_done)
			{
				IEnumerator top = m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Messages.LogException(e);
					m_done = true;
					break;
				}
				if (m_done)
				{
					break;
				}
				if (!more)
				{
					m_stack.Pop();
					m_done = m_stack.Count == 0;
					continue;
				}
				if (top.Current is IEnumerator)
				{
					m_stack.Push((IEnumerator)top.Current);
					continue;
				}
				m_wait = top.Current;
				m_frame = EngineHost.s_frame;
				if (m_wait is WaitForSeconds)
				{
					m_until = Time.time + ((WaitForSeconds)m_wait).m_seconds;
				}
				return;
			}
		}

		internal bool Ready
		{
			get
			{
				if (m_frame >= EngineHost.s_frame)
				{
					return false;
				}
				if (m_wait is WaitForSeconds)
				{
					return Time.time >= m_until;
				}
				return !(m_wait is Coroutine) || ((Coroutine)m_wait).m_done;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		class Pending
		{
			public MonoBehaviour m_owner;
			public string m_name;
			public float m_time;
			public float m_rate;
		}

		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<Pending> s_invokes = new List<Pending>();

		internal bool m_awake;
		internal bool m_live;
		internal bool m_started;

		public bool useGUILayout;

		public static void print(object message) { Debug.Log(message); }

		// Awake the first time the object is active; OnEnable/OnDisable when "enabled and active" changes. Deactivating the
		// object stops its coroutines (disabling the behaviour does not, as in Unity).
		internal override void Refresh()
		{
			if (EngineHost.s_suspend > 0 || m_destroyed)
			{
				return;
			}
			bool active = gameObject.activeInHierarchy;
			if (active && !m_awake)
			{
				m_awake = true;
				Messages.Call(this, "Awake");
				active = gameObject.activeInHierarchy;
			}
			if (!active)
			{
				StopAllCoroutines();
			}
			bool live = active && enabled;
			if (live != m_live)
			{
				m_live = live;
				Messages.Call(this, live ? "OnEnable" : "OnDisable");
			}
		}

		internal override void Disable()
		{
			StopAllCoroutines();
			if (m_live)
			{
				m_live = false;
				Messages.Call(this, "OnDisable");
			}
		}

		internal override void Destroyed()
		{
			if (m_awake)
			{
				Messages.Call(this, "OnDestroy");
			}
		}

		// Runs at once up to the first yield, as in Unity; an inactive object can't start one.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Begin(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return Begin(Messages.Invoke(this, methodName) as IEnumerator, methodName);
		}

		Coroutine Begin(IEnumerator routine, string name)
		{
			if (routine == null || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine " + name + " couldn't be started on '" + this.name + "'" + (routine == null ? "" : ": the game object is inactive"));
				return null;
			}
			Coroutine coroutine = new Coroutine { m_owner = this, m_name = name };
			coroutine.m_stack.Push(routine);
			s_coroutines.Add(coroutine);
			coroutine.Advance();
			return coroutine;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in s_coroutines)
			{
				if (c.m_owner == this && c.m_name == methodName)
				{
					c.m_done = true;
				}
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in s_coroutines)
			{
				if (c.m_owner == this)
				{
					c.m_done = true;
				}
			}
		}

		internal static void ResumeCoroutines()
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (!c.m_done && c.Ready)
				{
					c.Advance();
				}
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, 0f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			s_invokes.Add(new Pending { m_owner = this, m_name = methodName, m_time = Time.time + time, m_rate = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			s_invokes.RemoveAll(p => p.m_owner == this && p.m_name == methodName);
		}

		// Calls the invokes that are due (in scaled time); those of destroyed behaviours are dropped.
		internal static void RunInvokes()
		{
			s_invokes.RemoveAll(p => p.m_owner.m_destroyed);
			foreach (Pending p in s_invokes.ToArray())
			{
				if (p.m_time > Time.time || !s_invokes.Contains(p) || p.m_owner.m_destroyed)
				{
					continue;
				}
				if (p.m_rate > 0f)
				{
					p.m_time += p.m_rate;
				}
				else
				{
					s_invokes.Remove(p);
				}
				if (!Messages.Call(p.m_owner, p.m_name))
				{
					Debug.LogError("Trying to Invoke method: " + p.m_owner.GetType().Name + "." + p.m_name + " couldn't be called.");
				}
			}
		}

		internal static void Clear()
		{
			s_coroutines.Clear();
			s_invokes.Clear();
		}
	}
}
