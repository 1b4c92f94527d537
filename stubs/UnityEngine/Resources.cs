// Stand-in for Unity's Resources folder. Resources.Load(path[, type]) reads <AppContext.BaseDirectory>/Resources/<path>.json
// into a prefab: a GameObject hierarchy kept out of the scene (never awake, never found, not destroyed by LoadLevel),
// read once and cached by path; Instantiate makes live copies of it. Missing file: null.
// Other asset types (AudioClip, Material, Texture2D...) need no file: Load gives a blank asset of the asked type, named
// after the path's last part, the same one each time.
//
// The prefab file (JSON; comments and trailing commas allowed):
//   { "name": "Archer_France",               optional, the file's name by default (children: "GameObject")
//     "tag": "Untagged", "layer": "tile",    optional; the layer by name (LayerMask.NameToLayer) or number
//     "active": true,                        optional
//     "position": [0, 0, 0], "rotation": [0, 90, 0], "scale": [1, 1, 1],     optional, local; rotation in Euler degrees
//     "components": [ { "type": "Troop", "enabled": true, "fields": { "Health": 10, "Type": "Archer" } } ],
//     "children": [ { ...the same shape... } ] }
// "type" is a component class name ("Transform" sets the object's own); "enabled" is for Behaviours. "fields" sets
// serialized fields by name (those Instantiate copies, see Serialized.cs), or the properties of the engine's own
// components (e.g. "clip", "orthographicSize").
// A value follows the member's declared type: a number, string, boolean, an enum by name, [x, y(, z(, w))] for
// Vector2/3/4, Quaternion and Color (r, g, b(, a)), an array for arrays and lists, an object (its fields) for a
// [Serializable] class, null. A UnityEngine.Object is given as:
//   "@prefab:<path>"   another prefab: its GameObject, Transform, or its component of the member's type;
//   "#child:<path>"    an object of this prefab by path from the root ("#child:" is the root): likewise;
//   "<name>"           for an asset type (AudioClip, Material, AnimationClip...): a blank asset of that name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		internal static int s_loading;
		static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type type)
		{
			if (type != typeof(Object) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
			{
				// Unity's Resources.Load gives null when no asset lies at the path. Here any path
				// gives an asset of the asked type, so a misspelt asset name goes unnoticed.
				return Asset(path, type);
			}
			GameObject prefab = Prefab(path);
			return prefab == null || !typeof(Component).IsAssignableFrom(type) ? prefab : prefab.GetComponent(type);
		}

		// Assets here take no memory to free.
		public static void UnloadUnusedAssets()
		{
		}

		internal static void Clear()
		{
			s_prefabs.Clear();
			s_assets.Clear();
		}

		static Object Asset(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			Object asset;
			if (!s_assets.TryGetValue(key, out asset))
			{
				asset = s_assets[key] = (Object)Activator.CreateInstance(type, true);
				asset.name = Path.GetFileName(path);
			}
			return asset;
		}

		static GameObject Prefab(string path)
		{
			GameObject prefab;
			if (s_prefabs.TryGetValue(path, out prefab))
			{
				return prefab;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file))
			{
				return null;
			}
			JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
			s_loading++;
			try
			{
				using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(file), options))
				{
					List<Action<GameObject>> fieldSetters = new List<Action<GameObject>>();
					prefab = s_prefabs[path] = Build(json.RootElement, Path.GetFileName(path), null, fieldSetters);
					foreach (Action<GameObject> set in fieldSetters)
					{
						set(prefab);
					}
				}
			}
			catch (Exception e)
			{
				s_prefabs.Remove(path);
				throw new InvalidDataException("Resources/" + path + ".json: " + e.Message, e);
			}
			finally
			{
				s_loading--;
			}
			return prefab;
		}

		// The objects and components first; field values once the whole prefab exists (they may point into it).
		static GameObject Build(JsonElement json, string defaultName, Transform parent, List<Action<GameObject>> fieldSetters)
		{
			JsonElement value;
			GameObject go = new GameObject(json.TryGetProperty("name", out value) ? value.GetString() : defaultName);
			go.transform.Attach(parent);
			if (json.TryGetProperty("tag", out value))
			{
				go.tag = value.GetString();
			}
			if (json.TryGetProperty("layer", out value))
			{
				go.layer = value.ValueKind == JsonValueKind.Number ? value.GetInt32() : LayerMask.NameToLayer(value.GetString());
			}
			if (json.TryGetProperty("active", out value))
			{
				go.m_activeSelf = value.GetBoolean();
			}
			if (json.TryGetProperty("position", out value))
			{
				go.transform.localPosition = (Vector3)Value(value, typeof(Vector3), null);
			}
			if (json.TryGetProperty("rotation", out value))
			{
				Vector3 euler = (Vector3)Value(value, typeof(Vector3), null);
				go.transform.localRotation = Quaternion.Euler(euler.x, euler.y, euler.z);
			}
			if (json.TryGetProperty("scale", out value))
			{
				go.transform.localScale = (Vector3)Value(value, typeof(Vector3), null);
			}
			if (json.TryGetProperty("components", out value))
			{
				List<Component> listed = new List<Component>();
				foreach (JsonElement entry in value.EnumerateArray())
				{
					listed.Add(AddComponent(go, entry, listed, fieldSetters));
				}
			}
			if (json.TryGetProperty("children", out value))
			{
				foreach (JsonElement child in value.EnumerateArray())
				{
					Build(child, "GameObject", go.transform, fieldSetters);
				}
			}
			return go;
		}

		// The object's own component of that class if it has one not listed yet (a Transform, a required one), else a new one.
		static Component AddComponent(GameObject go, JsonElement entry, List<Component> listed, List<Action<GameObject>> fieldSetters)
		{
			string typeName = entry.GetProperty("type").GetString();
			Type type = Serialized.ComponentType(typeName);
			if (type == null)
			{
				throw new InvalidDataException("no component class " + typeName);
			}
			Component component = go.m_components.Find(c => c.GetType() == type && !listed.Contains(c)) ?? go.AddComponent(type);
			JsonElement value;
			if (entry.TryGetProperty("enabled", out value))
			{
				((Behaviour)component).m_enabled = value.GetBoolean();
			}
			if (entry.TryGetProperty("fields", out value))
			{
				foreach (JsonProperty field in value.EnumerateObject())
				{
					JsonElement fieldValue = field.Value;
					fieldSetters.Add(root => SetMember(component, field.Name, fieldValue, root));
				}
			}
			return component;
		}

		static void SetMember(object target, string name, JsonElement json, GameObject root)
		{
			FieldInfo field = Array.Find(Serialized.Fields(target.GetType()), f => f.Name == name);
			PropertyInfo property = field != null || target.GetType().Assembly != typeof(Object).Assembly ? null : target.GetType().GetProperty(name);
			if (field != null)
			{
				field.SetValue(target, Value(json, field.FieldType, root));
			}
			else if (property != null && property.CanWrite)
			{
				property.SetValue(target, Value(json, property.PropertyType, root));
			}
			else
			{
				throw new InvalidDataException(target.GetType().Name + " has no serialized field " + name);
			}
		}

		static object Value(JsonElement json, Type type, GameObject root)
		{
			if (json.ValueKind == JsonValueKind.Null)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (type == typeof(string))
			{
				return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
			}
			if (type == typeof(bool))
			{
				return json.GetBoolean();
			}
			if (type.IsEnum)
			{
				return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString(), true) : Enum.ToObject(type, json.GetInt64());
			}
			if (type.IsPrimitive)
			{
				return Convert.ChangeType(json.GetDouble(), type, CultureInfo.InvariantCulture);
			}
			if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Quaternion) || type == typeof(Color))
			{
				float[] n = new float[] { 0f, 0f, 0f, type == typeof(Color) ? 1f : 0f };
				int i = 0;
				foreach (JsonElement item in json.EnumerateArray())
				{
					n[i++] = item.GetSingle();
				}
				return type == typeof(Vector2) ? new Vector2(n[0], n[1]) : type == typeof(Vector3) ? new Vector3(n[0], n[1], n[2])
					: type == typeof(Vector4) ? new Vector4(n[0], n[1], n[2], n[3]) : type == typeof(Quaternion) ? new Quaternion(n[0], n[1], n[2], n[3])
					: (object)new Color(n[0], n[1], n[2], n[3]);
			}
			if (type.IsArray)
			{
				Array array = Array.CreateInstance(type.GetElementType(), json.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in json.EnumerateArray())
				{
					array.SetValue(Value(item, type.GetElementType(), root), i++);
				}
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in json.EnumerateArray())
				{
					list.Add(Value(item, type.GetGenericArguments()[0], root));
				}
				return list;
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				return Reference(json.GetString(), type, root);
			}
			object instance = Serialized.New(type);
			foreach (JsonProperty field in json.EnumerateObject())
			{
				SetMember(instance, field.Name, field.Value, root);
			}
			return instance;
		}

		static Object Reference(string text, Type type, GameObject root)
		{
			GameObject go;
			if (text.StartsWith("@prefab:"))
			{
				go = Prefab(text.Substring(8));
			}
			else if (text.StartsWith("#child:"))
			{
				Transform child = text.Length == 7 ? root.transform : root.transform.Find(text.Substring(7));
				go = child == null ? null : child.gameObject;
			}
			else if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
			{
				return Asset(text, type);
			}
			else
			{
				throw new InvalidDataException("a " + type.Name + " must be given as @prefab: or #child:, not " + text);
			}
			if (go == null)
			{
				throw new InvalidDataException("no object " + text);
			}
			return type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
		}
	}
}
