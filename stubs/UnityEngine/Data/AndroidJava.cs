// Engine stand-in (not Unity): the Android OS bridge (AndroidJavaObject/Class/Proxy/Runnable): each call is logged, object results are stand-ins, runnables run at once.
using System.Text;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaProxy
	{
		internal string m_Interface;
		public AndroidJavaProxy(string javaInterface) { m_Interface = javaInterface; }
	}

	public class AndroidJavaObject
	{
		internal string m_Class;

		internal AndroidJavaObject(string className, bool standIn) { m_Class = className; }

		public AndroidJavaObject(string className, params object[] args)
		{
			m_Class = className;
			Log("new AndroidJavaObject", className, args);
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { Invoke(methodName, args); return Result<ReturnType>(m_Class + "." + methodName + "()"); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { Log(m_Class + ".CallStatic", methodName, args); return Result<ReturnType>(m_Class + "." + methodName + "()"); }
		public FieldType GetStatic<FieldType>(string fieldName) { Log(m_Class + ".GetStatic", fieldName, null); return Result<FieldType>(m_Class + "." + fieldName); }

		void Invoke(string methodName, object[] args)
		{
			Log(m_Class + ".Call", methodName, args);
			if (args == null) return;
			foreach (object a in args)
			{
				AndroidJavaRunnable r = a as AndroidJavaRunnable;
				if (r != null) r();
			}
		}

		// A stand-in object for object-typed results, default(T) for the rest.
		static T Result<T>(string what)
		{
			if (typeof(T).IsAssignableFrom(typeof(AndroidJavaObject))) return (T)(object)new AndroidJavaObject(what, true);
			if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass(what, true);
			// A string result is null here, and numbers and bools come back as zero or false,
			// whatever the Java method would return on a device.
			return default(T);
		}

		internal static void Log(string call, string name, object[] args)
		{
			StringBuilder sb = new StringBuilder("[Android] ").Append(call).Append('(').Append(name);
			if (args != null) foreach (object a in args) sb.Append(", ").Append(Describe(a));
			Debug.Log(sb.Append(')').ToString());
		}

		static string Describe(object a)
		{
			if (a == null) return "null";
			if (a is string) return "\"" + a + "\"";
			if (a is AndroidJavaObject) return "<" + ((AndroidJavaObject)a).m_Class + ">";
			if (a is AndroidJavaProxy) return "<proxy " + ((AndroidJavaProxy)a).m_Interface + ">";
			if (a is AndroidJavaRunnable) return "<runnable>";
			return a.ToString();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		internal AndroidJavaClass(string className, bool standIn) : base(className, true) { }
		/// <summary>
		/// Any class name is accepted here, whereas Unity throws when no Java class has that name.
		/// </summary>
		public AndroidJavaClass(string className) : base(className, true) { Log("new AndroidJavaClass", className, null); }
	}
}
