// Stand-in for the engine's player loop: scene loading through builders that the host registers,
// the lifecycle calls in the engine's order, coroutines, Invoke, SendMessage and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public enum Phase { Fixed, Update, EndOfFrame }

		internal class Invocation
		{
			public string method;
			public float at;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		static string pendingScene;
		static int loading;

		/// <summary>True while a prefab is built: its objects are kept out of the scene.</summary>
		public static bool BuildingPrefab { get; private set; }
		public static string ActiveScene { get; private set; }

		public static void RegisterScene(string name, Action builder) { sceneBuilders[name] = builder; }

		/// <summary>Builds an object tree outside the scene, to be cloned by Instantiate.</summary>
		public static GameObject BuildPrefab(Func<GameObject> builder)
		{
			bool was = BuildingPrefab;
			BuildingPrefab = true;
			try { return builder(); }
			finally { BuildingPrefab = was; }
		}

		/// <summary>Drops every object and setting of an earlier run (a fresh start of the player).</summary>
		public static void Reset()
		{
			foreach (var go in objects)
			{
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
			}
			objects.Clear();
			destroyQueue.Clear();
			sceneBuilders.Clear();
			pendingScene = null;
			ActiveScene = null;
			loading = 0;
			Time.Reset();
			Physics.Reset();
			Application.Quitting = false;
			Input.Reset();
			Resources.Reset();
			PlayerPrefs.Reload();
		}

		internal static void Register(GameObject go) { if (!go.isPrefab) objects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(o => o.InScene).ToList(); }

		public static void LoadScene(string name)
		{
			if (!sceneBuilders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
			pendingScene = name;
		}

		static void DoLoadScene(string name)
		{
			foreach (var go in objects.Where(o => o.InScene && o.transform.parent == null && !o.keep).ToList()) DestroyNow(go);
			ActiveScene = name;
			Debug.Log("Scene loaded: " + name);
			RunLoading(sceneBuilders[name]);
		}

		// Builds objects with their serialized fields first, then wakes them, as a scene load does.
		static void RunLoading(Action build)
		{
			int before = objects.Count;
			loading++;
			try { build(); }
			finally { loading--; }
			var fresh = objects.Skip(before).ToList();
			foreach (var go in fresh)
			{
				if (go.InScene && go.activeInHierarchy) WakeObject(go);
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (loading > 0 || c.gameObject.isPrefab) return;
			if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
		}

		static void WakeObject(GameObject go)
		{
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabledFlag && !mb.destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
		}

		internal static void Enable(MonoBehaviour mb)
		{
			if (!mb.awoken) { Wake(mb); return; }
			if (mb.onEnabled) return;
			mb.onEnabled = true;
			Call(mb, "OnEnable");
		}

		internal static void Disable(MonoBehaviour mb)
		{
			if (!mb.onEnabled) return;
			mb.onEnabled = false;
			Call(mb, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (go.isPrefab || loading > 0) return;
			var list = Hierarchy(go.transform).Where(t => t.gameObject.activeSelfFlag || t.gameObject == go).ToList();
			foreach (var t in list)
			{
				foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
				{
					if (nowActive)
					{
						if (t.gameObject.activeInHierarchy && mb.enabledFlag) Wake(mb);
					}
					else
					{
						Disable(mb);
						mb.StopAllCoroutines();
					}
				}
			}
		}

		static IEnumerable<Transform> Hierarchy(Transform t)
		{
			yield return t;
			foreach (var c in t.children.ToList())
			{
				foreach (var d in Hierarchy(c)) yield return d;
			}
		}

		internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
		{
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			// Assets other than objects and components come back uncopied unless they implement
			// ICloneableAsset, unlike Unity, whose Instantiate makes a new copy of any object.
			if (srcGo == null) return original is ICloneableAsset a ? a.CloneAsset() : original;
			GameObject copy = null;
			RunLoading(() =>
			{
				var map = new Dictionary<Object, Object>();
				copy = CopyTree(srcGo, null, map);
				foreach (var pair in map.ToList())
				{
					if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
				}
				copy.name = srcGo.name + "(Clone)";
				if (parent != null) copy.transform.SetParent(parent, false);
				if (pos.HasValue) copy.transform.position = pos.Value;
				if (rot.HasValue && Quaternion.Dot(rot.Value, rot.Value) > 0f) copy.transform.rotation = rot.Value;
			});
			if (original is Component comp) return copy.components[srcGo.components.IndexOf(comp)];
			return copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { layer = src.layer, tag = src.tag };
			go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			var st = src.transform;
			var t = go.transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			foreach (var c in src.components.Skip(1))
			{
				var nc = (Component)c.ShallowCopy();
				nc.gameObject = go;
				nc.destroyed = false;
				if (nc is MonoBehaviour mb) ResetBehaviour(mb);
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (var child in st.children) CopyTree(child.gameObject, t, map);
			return go;
		}

		static void ResetBehaviour(MonoBehaviour mb)
		{
			foreach (var f in new[] { "awoken", "started", "onEnabled" })
				typeof(MonoBehaviour).GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mb, false);
			typeof(MonoBehaviour).GetField("coroutines", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mb, new List<Coroutine>());
			typeof(MonoBehaviour).GetField("invokes", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mb, new List<Invocation>());
		}

		// Points the copied component's references into the copied tree, and gives it its own arrays.
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (var type = c.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(c);
					if (v is Object o)
					{
						if (map.TryGetValue(o, out var n)) f.SetValue(c, n);
					}
					else if (v is Delegate d)
					{
						f.SetValue(c, RemapDelegate(d, map));
					}
					else if (v is Array arr)
					{
						var copy = (Array)arr.Clone();
						for (int i = 0; i < copy.Length; i++)
						{
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var n)) copy.SetValue(n, i);
						}
						f.SetValue(c, copy);
					}
					else if (v is IList list && v.GetType().IsGenericType)
					{
						var copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (var e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out var n) ? n : e is Delegate ed ? RemapDelegate(ed, map) : e);
						f.SetValue(c, copy);
					}
				}
			}
		}

		// A method of an object in the copied tree is bound to that object's copy.
		static Delegate RemapDelegate(Delegate d, Dictionary<Object, Object> map)
		{
			if (d.Target is Object t && map.TryGetValue(t, out var n)) return Delegate.CreateDelegate(d.GetType(), n, d.Method);
			return d;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			destroyQueue.Add((obj, Time.time + t));
		}

		public static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (var c in go.components.ToList()) DestroyComponent(c);
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb && !c.gameObject.isPrefab)
			{
				Disable(mb);
				mb.StopAllCoroutines();
				if (mb.awoken) Call(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in objects.ToList())
			{
				if (!go.InScene || !go.activeInHierarchy) continue;
				foreach (var c in go.components)
				{
					if (c is MonoBehaviour mb && mb.enabledFlag && mb.awoken) list.Add(mb);
				}
			}
			return list;
		}

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Step()
		{
			List<MonoBehaviour> pending;
			while ((pending = Behaviours().Where(b => !b.started).ToList()).Count > 0)
			{
				foreach (var mb in pending)
				{
					if (mb.started || !Alive(mb)) continue;
					mb.started = true;
					Call(mb, "Start");
				}
			}
			// As in the engine, no fixed step runs while time stands still.
			if (Time.timeScale > 0f)
			{
				// Each frame runs exactly one FixedUpdate and one physics step, each as long as
				// deltaTime, unlike Unity, which runs as many fixed steps of fixedDeltaTime as fit
				// the elapsed time, possibly none.
				foreach (var mb in Behaviours()) if (Alive(mb)) Call(mb, "FixedUpdate");
				Physics.Simulate(Time.deltaTime);
				RunCoroutines(Phase.Fixed);
			}
			foreach (var mb in Behaviours()) if (Alive(mb)) Call(mb, "Update");
			RunInvokes();
			RunCoroutines(Phase.Update);
			foreach (var mb in Behaviours()) if (Alive(mb)) Call(mb, "LateUpdate");
			RunCoroutines(Phase.EndOfFrame);
			foreach (var d in destroyQueue.Where(d => d.at <= Time.time + 1e-5f).ToList())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
			if (pendingScene != null)
			{
				var name = pendingScene;
				pendingScene = null;
				DoLoadScene(name);
			}
			Time.Advance();
		}

		static bool Alive(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabledFlag && mb.gameObject.activeInHierarchy;
		}

		static void RunCoroutines(Phase phase)
		{
			foreach (var mb in Behaviours())
			{
				foreach (var co in mb.coroutines.ToList())
				{
					if (!co.done && Alive(mb) && co.Ready(phase)) co.Step();
				}
			}
		}

		static void RunInvokes()
		{
			foreach (var mb in Behaviours())
			{
				foreach (var inv in mb.invokes.ToList())
				{
					if (inv.at > Time.time + 1e-5f || !Alive(mb)) continue;
					mb.invokes.Remove(inv);
					Call(mb, inv.method);
				}
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			}
			methodCache[(type, name)] = m;
			return m;
		}

		static void Call(MonoBehaviour mb, string name) { Invoke(mb, name, null, false); }

		static bool Invoke(MonoBehaviour mb, string name, object value, bool withValue)
		{
			var m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { withValue ? value : ps[0].HasDefaultValue ? ps[0].DefaultValue : null };
			try
			{
				var result = m.Invoke(mb, args);
				if (result is IEnumerator e && name != "GetEnumerator") mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex)
			{
				// As the engine does: the script's exception is logged and the frame goes on.
				Debug.LogException(ex.InnerException);
			}
			return true;
		}

		internal static void SendMessage(GameObject go, string name, object value)
		{
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				// A message that no behaviour handles passes silently, unlike Unity's default
				// SendMessage option, which logs an error when no receiver is found.
				if (mb.isActiveAndEnabled) Invoke(mb, name, value, true);
			}
		}
	}

	/// <summary>An asset that Instantiate copies (a material, a texture).</summary>
	public interface ICloneableAsset
	{
		Object CloneAsset();
	}
}
