// What Unity serializes of a component, which Instantiate copies and a prefab file may set: the fields that are public or
// [SerializeField], not static, const, readonly or [NonSerialized], of a kind Unity keeps (numbers, strings, enums,
// structs, UnityEngine.Object references, the game's [Serializable] classes, and arrays and lists of these), declared on the
// class or its bases. The engine's own components keep all their fields. Also finds component classes by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialized
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Type[] s_bases = { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		internal static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fields;
			if (!s_fields.TryGetValue(type, out fields))
			{
				List<FieldInfo> found = new List<FieldInfo>();
				for (Type t = type; Array.IndexOf(s_bases, t) < 0; t = t.BaseType)
				{
					bool engine = t.Assembly == typeof(Object).Assembly;
					foreach (FieldInfo f in t.GetFields(Declared))
					{
						bool kept = engine || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Kept(f.FieldType));
						if (kept && !f.IsDefined(typeof(NonSerializedAttribute), false))
						{
							found.Add(f);
						}
					}
				}
				fields = s_fields[type] = found.ToArray();
			}
			return fields;
		}

		static bool Kept(Type type)
		{
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && Kept(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return Kept(type.GetGenericArguments()[0]);
			}
			return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
				|| (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type)
					&& !type.Assembly.GetName().Name.StartsWith("System"));
		}

		internal static void CopyFields(object from, object to, Func<Object, Object> remap)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				f.SetValue(to, Copy(f.GetValue(from), remap));
			}
			if (from is Behaviour)
			{
				((Behaviour)to).m_enabled = ((Behaviour)from).m_enabled;
			}
		}

		// A deep copy: new arrays, lists and [Serializable] objects; references to UnityEngine.Objects remapped.
		static object Copy(object value, Func<Object, Object> remap)
		{
			if (value == null || value is string || value.GetType().IsValueType)
			{
				return value;
			}
			if (value is Object)
			{
				return remap((Object)value);
			}
			Type type = value.GetType();
			if (value is Array)
			{
				Array from = (Array)value;
				Array to = Array.CreateInstance(type.GetElementType(), from.Length);
				for (int i = 0; i < from.Length; i++)
				{
					to.SetValue(Copy(from.GetValue(i), remap), i);
				}
				return to;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList to = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					to.Add(Copy(item, remap));
				}
				return to;
			}
			if (!Kept(type))
			{
				return value;
			}
			object copy = New(type);
			CopyFields(value, copy, remap);
			return copy;
		}

		// As Unity's serializer leaves a new component: null strings, arrays, lists and [Serializable] objects made empty.
		internal static void FillDefaults(object target)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				Type type = f.FieldType;
				if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(type) || f.DeclaringType.Assembly == typeof(Object).Assembly)
				{
					continue;
				}
				object value = type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : New(type);
				if (!(value is string) && !(value is Array) && !(value is IList))
				{
					FillDefaults(value);
				}
				f.SetValue(target, value);
			}
		}

		// An instance made by its parameterless constructor, or a blank one if it has none.
		internal static object New(Type type)
		{
			return type.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}

		// A component class by its name, in any loaded assembly.
		internal static Type ComponentType(string name)
		{
			Type found;
			if (!s_types.TryGetValue(name, out found))
			{
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try
					{
						types = assembly.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						types = e.Types;
					}
					found = Array.Find(types, t => t != null && t.Name == name && typeof(Component).IsAssignableFrom(t));
					if (found != null)
					{
						s_types[name] = found;
						break;
					}
				}
			}
			return found;
		}
	}
}
