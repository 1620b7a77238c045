// Stand-in for the phone the game runs on: the Java bridge answers the calls the game makes (the
// external storage folder, the media scanner, the current activity) and logs them; the folder is
// the setting ANDROID_STORAGE (default: "storage" in the working folder). WWW's URL escaping.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string javaName;
		public AndroidJavaObject(string javaName) { this.javaName = javaName; }

		public T Call<T>(string method, params object[] args) { return Answer<T>(javaName + "." + method); }
		public void Call(string method, params object[] args) { Debug.Log("Java: " + javaName + "." + method); }
		public T CallStatic<T>(string method, params object[] args) { return Answer<T>(javaName + "." + method); }
		public void CallStatic(string method, params object[] args)
		{
			Debug.Log("Java: " + javaName + "." + method + " " + string.Join(" ", Flatten(args)));
		}
		public T GetStatic<T>(string field) { return Answer<T>(javaName + "." + field); }

		static string StorageDir
		{
			get { return Path.GetFullPath(Environment.GetEnvironmentVariable("ANDROID_STORAGE") ?? "storage"); }
		}

		T Answer<T>(string call)
		{
			Debug.Log("Java: " + call);
			object result;
			if (call == "android.os.Environment.getExternalStorageDirectory") result = new AndroidJavaObject(StorageDir);
			else if (typeof(T) == typeof(string) && call.EndsWith(".toString")) result = javaName;
			else if (typeof(T) == typeof(AndroidJavaObject)) result = new AndroidJavaObject(call);
			else result = default(T);
			return (T)result;
		}

		static string[] Flatten(object[] args)
		{
			var list = new System.Collections.Generic.List<string>();
			foreach (var a in args)
			{
				if (a is string[] s) list.AddRange(s);
				else if (a is object[] o) list.AddRange(Flatten(o));
				else if (a != null) list.Add(a.ToString());
			}
			return list.ToArray();
		}

		public override string ToString() { return javaName; }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class WWW
	{
		public static string EscapeURL(string s, Encoding e) { return Uri.EscapeDataString(s); }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}

	public enum SystemLanguage { Chinese, ChineseSimplified, English, Japanese }
}
