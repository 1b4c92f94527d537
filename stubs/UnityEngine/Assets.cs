// Stand-ins for Unity's assets and the components that would draw, sound or animate them: nothing plays or renders,
// they keep the values set on them (an AudioSource that was told to play is playing, an Animation knows its states).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
	}

	public sealed class AudioClip : Object
	{
	}

	public sealed class AnimationClip : Object
	{
		public float length;
	}

	public sealed class Texture2D : Object
	{
	}

	public sealed class Mesh : Object
	{
		public int subMeshCount { get; set; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();

		internal Material() { }

		// A copy, as Renderer.material makes for its renderer.
		public Material(Material source)
		{
			name = source.name + " (Instance)";
			m_properties = new Dictionary<string, object>(source.m_properties);
		}

		public Color color
		{
			get
			{
				object value;
				return m_properties.TryGetValue("_Color", out value) ? (Color)value : Color.white;
			}
			set { m_properties["_Color"] = value; }
		}

		public void SetColor(string propertyName, Color color) { m_properties[propertyName] = color; }
		public void SetVector(string propertyName, Vector4 vector) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		[NonSerialized] bool m_ownMaterial;

		// The renderer's own copy of its first material, made when first asked for (a blank one if it has none), as in Unity.
		public Material material
		{
			get
			{
				if (!m_ownMaterial)
				{
					material = sharedMaterials.Length > 0 && sharedMaterials[0] != null ? new Material(sharedMaterials[0]) : new Material();
				}
				return sharedMaterials[0];
			}
			set
			{
				Material[] materials = sharedMaterials.Length > 0 ? (Material[])sharedMaterials.Clone() : new Material[1];
				materials[0] = value;
				sharedMaterials = materials;
				m_ownMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh;
		public Mesh sharedMesh;
	}

	public sealed class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public sealed class ParticleSystem : Component
	{
		public Color startColor;
		public int maxParticles = 1000;
		public float emissionRate = 10f;
	}

	// No physics: forces move nothing.
	public sealed class Rigidbody : Component
	{
		public void AddForce(Vector3 force) { }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float time;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void PlayDelayed(float delay) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class AnimationState
	{
		internal AnimationState() { }

		public float speed;
		public int layer;
	}

	// Its states are made as they are asked for by clip name; enumerating gives them.
	public sealed class Animation : Behaviour, IEnumerable
	{
		[NonSerialized] readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

		public WrapMode wrapMode;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!m_states.TryGetValue(name, out state))
				{
					state = m_states[name] = new AnimationState();
				}
				return state;
			}
		}

		public bool Play() { return true; }

		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState state = this[animation];
		}

		public void Stop() { }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_states.Values).GetEnumerator(); }
	}

	public sealed class Animator : Behaviour
	{
		public void SetBool(string name, bool value) { }
	}
}
