// The engine's script messages (Awake, Update, SendMessage, Invoke, StartCoroutine by name): a method found by name on
// the class or its bases, of any visibility, the most derived first, looked up once per class. An exception thrown by
// it is logged as an error, as Unity does, and the caller goes on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		// The methods of that name taking no argument or one, the most derived class first.
		static MethodInfo[] Methods(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] methods;
			if (!s_methods.TryGetValue(key, out methods))
			{
				List<MethodInfo> found = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(Declared))
					{
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
						{
							found.Add(m);
						}
					}
				}
				methods = s_methods[key] = found.ToArray();
			}
			return methods;
		}

		// With a value: the first method whose parameter takes it, else one without parameters. Without: one without
		// parameters, else one with a parameter, which gets its default.
		static MethodInfo Find(Type type, string name, object value, bool hasValue)
		{
			MethodInfo[] methods = Methods(type, name);
			if (hasValue)
			{
				foreach (MethodInfo m in methods)
				{
					ParameterInfo[] parameters = m.GetParameters();
					if (parameters.Length == 1 && (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value)))
					{
						return m;
					}
				}
			}
			foreach (MethodInfo m in methods)
			{
				if (m.GetParameters().Length == 0)
				{
					return m;
				}
			}
			return hasValue || methods.Length == 0 ? null : methods[0];
		}

		// Calls the message if the behaviour has it; tells whether it has.
		internal static bool Call(MonoBehaviour target, string name, object value = null, bool hasValue = false)
		{
			MethodInfo method = Find(target.GetType(), name, value, hasValue);
			if (method != null)
			{
				Run(target, method, value);
			}
			return method != null;
		}

		// Calls the message and hands back what it returns (null if it has no such method).
		internal static object Invoke(MonoBehaviour target, string name, object value, bool hasValue)
		{
			MethodInfo method = Find(target.GetType(), name, value, hasValue);
			return method == null ? null : Run(target, method, value);
		}

		static object Run(MonoBehaviour target, MethodInfo method, object value)
		{
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = null;
			if (parameters.Length == 1)
			{
				Type type = parameters[0].ParameterType;
				args = new object[] { value ?? (type.IsValueType ? Activator.CreateInstance(type) : null) };
			}
			try
			{
				return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				LogException(e);
				return null;
			}
		}

		// One line: the exception, its message and where it was thrown.
		internal static void LogException(Exception e)
		{
			string trace = e.StackTrace ?? "";
			int end = trace.IndexOf('\n');
			Debug.Write(LogType.Exception, "Error: ", e.GetType().Name + ": " + e.Message + " " + (end < 0 ? trace : trace.Substring(0, end)).Trim(), trace);
		}
	}
}
