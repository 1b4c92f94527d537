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

		// A method and the type of its one parameter (null if it has none).
		struct Method
		{
			public MethodInfo m_info;
			public Type m_parameter;
		}

		static readonly Dictionary<(Type, string), Method[]> s_methods = new Dictionary<(Type, string), Method[]>();

		// The methods of that name taking no argument or one, the most derived class first.
		static Method[] Methods(Type type, string name)
		{
			(Type, string) key = (type, name);
			Method[] methods;
			if (!s_methods.TryGetValue(key, out methods))
			{
				List<Method> found = new List<Method>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(Declared))
					{
						ParameterInfo[] parameters = m.GetParameters();
						if (m.Name == name && !m.IsGenericMethodDefinition && parameters.Length <= 1)
						{
							found.Add(new Method { m_info = m, m_parameter = parameters.Length == 1 ? parameters[0].ParameterType : null });
						}
					}
				}
				methods = s_methods[key] = found.ToArray();
			}
			return methods;
		}

		// With a value: the first method whose parameter takes it, else one without parameters; without: one without.
		static Method? Find(Type type, string name, object value, bool hasValue)
		{
			Method[] methods = Methods(type, name);
			foreach (Method m in methods)
			{
				if (hasValue && m.m_parameter != null && (value == null ? !m.m_parameter.IsValueType : m.m_parameter.IsInstanceOfType(value)))
				{
					return m;
				}
			}
			foreach (Method m in methods)
			{
				if (m.m_parameter == null)
				{
					return m;
				}
			}
			return null;
		}

		// Calls the message if the behaviour has it; tells whether it has.
		internal static bool Call(MonoBehaviour target, string name, object value = null, bool hasValue = false)
		{
			Method? method = Find(target.GetType(), name, value, hasValue);
			if (method != null)
			{
				Run(target, method.Value, value);
			}
			return method != null;
		}

		// Calls the message (without an argument) and hands back what it returns (null if it has no such method).
		internal static object Invoke(MonoBehaviour target, string name)
		{
			Method? method = Find(target.GetType(), name, null, false);
			return method == null ? null : Run(target, method.Value, null);
		}

		static object Run(MonoBehaviour target, Method method, object value)
		{
			try
			{
				return method.m_info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.m_parameter == null ? null : new object[] { value }, null);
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
