// Stand-in for the engine's services: fixed-step Time, Debug.Log to standard output, PlayerPrefs kept
// in a JSON file, Application, Screen, Input set by the host, Resources from registered prefabs,
// scene loading, and the attributes scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public const float FrameTime = 1f / 60f;
		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }
		/// <summary>
		/// Each frame lasts exactly 1/60 s scaled by timeScale, unlike Unity, which measures the
		/// real length of the last frame.
		/// </summary>
		public static float deltaTime { get { return FrameTime * timeScale; } }
		public static float unscaledDeltaTime { get { return FrameTime; } }
		internal static void Advance()
		{
			time += deltaTime;
			unscaledTime += FrameTime;
			frameCount++;
		}
		internal static void Reset() { time = unscaledTime = 0f; frameCount = 0; timeScale = 1f; }
	}

	public static class Debug
	{
		public static Action<string> Output = s => Console.WriteLine(s);
		public static void Log(object message) { Output(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Log(message); }
		public static void LogException(Exception e) { Log("Exception: " + e); }
		public static void DrawRay(Vector3 a, Vector3 d, Color c = default(Color)) { }
	}

	/// <summary>Saved values, kept in the file named by the setting PLAYERPREFS_FILE.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static Dictionary<string, JsonElement> Values { get { if (values == null) Reload(); return values; } }

		public static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"; }
		}

		public static void Reload()
		{
			values = File.Exists(FilePath)
				? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
				: new Dictionary<string, JsonElement>();
		}

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
		public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static void SetFloat(string key, float value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static void SetString(string key, string value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}
	}

	public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Platform and system language are fixed values here, and persistentDataPath is the
		/// working folder, unlike Unity, which reports the device the player runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.ChineseSimplified; } }
		public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }
		public static bool Quitting { get; internal set; }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// Quit only raises the Quitting flag and logs, and the process keeps running, unlike a
		/// Unity player, which ends.
		/// </summary>
		public static void Quit() { Quitting = true; Debug.Log("Application.Quit"); }
		public static void LoadLevel(string name) { Engine.LoadScene(name); }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is always 720 by 1280, unlike Unity, which reports the real screen or window
		/// size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode { None, Escape, K }

	/// <summary>Input as the host sets it: touches and keys last for the frame they are set in.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		internal static void Reset()
		{
			touches = new Touch[0];
			keysDown.Clear();
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	/// <summary>Assets by path: what the host registered, else a blank placeholder named after the path.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Func<Object>> registered = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static void Register(string path, Func<Object> builder) { registered[path] = builder; loaded.Remove(path); }
		internal static void Reset() { registered.Clear(); loaded.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			if (!loaded.TryGetValue(path, out var asset) || asset == null)
			{
				if (registered.TryGetValue(path, out var build)) asset = build();
				else asset = Placeholder(path, type);
				loaded[path] = asset;
			}
			return type.IsInstanceOfType(asset) ? asset : (type == typeof(Object) ? asset : Placeholder(path, type));
		}

		static Object Placeholder(string path, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				return Engine.BuildPrefab(() => new GameObject(path));
			}
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = path;
			return o;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return new ResourceRequest { asset = Load(path, typeof(T)) };
		}
		public static ResourceRequest LoadAsync(string path) { return LoadAsync<Object>(path); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type m_Type0;
		public RequireComponent(Type t) { m_Type0 = t; }
	}
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
	}
}
// Ball.cs imports this namespace and uses nothing from it.
namespace UnityEngine.SocialPlatforms { public interface ISocialPlatform { } }
