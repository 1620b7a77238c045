// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): only what the game's scripts call, run by the frame loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the engine's object model: null tests treat destroyed objects as null, each
	/// GameObject keeps its components in a list with its transform first, and coroutines advance
	/// to their next yield and then resume in the frame phase their yield asks for.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string mName;
		public virtual string name { get { return mName; } set { mName = value; } }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Returns only the name; Unity appends the object's type in parentheses.
		/// </summary>
		public override string ToString() { return name; }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation, parent);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Engine.Clone(original, parent, position, rotation);
		}
		public static Object Instantiate(Object original, Transform parent)
		{
			return Engine.Clone(original, parent, null, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, null, position, rotation);
		}
		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original, null, null, null);
		}

		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// Unity keeps only root objects and warns when given a child; here a child's whole
			// root is kept instead.
			if (go != null) go.transform.root.gameObject.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
		}
		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.components)
				{
					if (type.IsInstanceOfType(c)) return c;
				}
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keep;
		internal bool isPrefab;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			isPrefab = Engine.BuildingPrefab;
			var t = new RectTransform();
			t.gameObject = this;
			components.Add(t);
			Engine.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
				{
					if (!t.gameObject.activeSelfFlag) return false;
				}
				return !destroyed;
			}
		}
		internal bool InScene { get { return !isPrefab && !destroyed; } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			// As the engine does: a component's required components are added first.
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return transform.GetComponent<T>(); }
		public Component GetComponent(Type type) { return transform.GetComponent(type); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return transform.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }
		public T[] GetComponents<T>() { return transform.GetComponents<T>(); }

		/// <summary>
		/// A tag that is not defined just compares false here; Unity logs an error for it.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }
		public void SendMessage(string methodName, object value = null) { Engine.SendMessage(this, methodName, value); }

		public static GameObject Find(string name)
		{
			foreach (var go in Engine.SceneObjects())
			{
				if (go.activeInHierarchy && go.name == name) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>()
		{
			foreach (var c in go.components) { if (c is T t) return t; }
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			return go.components.FirstOrDefault(c => type.IsInstanceOfType(c));
		}
		public T[] GetComponents<T>() { return go.components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(transform, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.components.OfType<T>());
			foreach (var child in t.children.ToArray()) Collect(child, includeInactive, list);
		}
		public T GetComponentInParent<T>()
		{
			// Unity skips inactive objects in this walk by default; here no active state is
			// checked.
			for (var t = transform; t != null; t = t.parent)
			{
				var c = t.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
		public bool CompareTag(string t) { return go.tag == t; }
		public void SendMessage(string methodName, object value = null) { Engine.SendMessage(go, methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (this is MonoBehaviour mb && go.activeInHierarchy && !go.isPrefab)
				{
					if (value) Engine.Enable(mb); else Engine.Disable(mb);
				}
			}
		}
		public bool isActiveAndEnabled { get { return enabledFlag && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Engine.Invocation> invokes = new List<Engine.Invocation>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}
		public Coroutine StartCoroutine(string methodName)
		{
			var m = Engine.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) { routine.done = true; coroutines.Remove(routine); }
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var co in coroutines.Where(c => c.root == routine).ToList()) StopCoroutine(co);
		}
		public void StopCoroutine(string methodName)
		{
			// Unity stops only coroutines started with this same string; here any coroutine whose
			// name, taken from its routine's type in the constructor, matches is stopped, however
			// it was started.
			foreach (var co in coroutines.Where(c => c.methodName == methodName).ToList()) StopCoroutine(co);
		}
		public void StopAllCoroutines()
		{
			foreach (var co in coroutines) co.done = true;
			coroutines.Clear();
		}

		public void Invoke(string methodName, float time)
		{
			invokes.Add(new Engine.Invocation { method = methodName, at = Time.time + time });
		}
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
	}

	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; } = true;
		/// <summary>
		/// Progress is only 0 or 1 here, and isDone starts true; Unity reports progress in between
		/// while an operation runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeAt;
		internal int yieldedFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			root = routine;
			var typeName = routine.GetType().Name;
			methodName = typeName.StartsWith("<") ? typeName.Substring(1, typeName.IndexOf('>') - 1) : typeName;
			stack.Push(routine);
		}

		// Runs the routine until its next yield; returns when it waits or has ended.
		internal void Step()
		{
			waitFor = null;
			while (!done)
			{
				if (stack.Count == 0) { Finish(); return; }
				var top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					// As the engine does: the exception is logged and the coroutine ends.
					Debug.LogException(e);
					Finish();
					return;
				}
				if (!more)
				{
					stack.Pop();
					continue;
				}
				var cur = top.Current;
				if (cur is IEnumerator nested) { stack.Push(nested); continue; }
				if (cur is WaitForSeconds w) resumeAt = Time.time + w.seconds;
				waitFor = cur;
				yieldedFrame = Time.frameCount;
				return;
			}
		}

		void Finish()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		internal bool Ready(Engine.Phase phase)
		{
			switch (waitFor)
			{
				// As the engine does: a yield of null resumes on the next frame, never the one it was made in.
				case null: return phase == Engine.Phase.Update && Time.frameCount > yieldedFrame;
				case WaitForEndOfFrame _: return phase == Engine.Phase.EndOfFrame;
				case WaitForFixedUpdate _: return phase == Engine.Phase.Fixed;
				case WaitForSeconds _: return phase == Engine.Phase.Update && Time.time >= resumeAt - 1e-5f;
				case Coroutine c: return phase == Engine.Phase.Update && c.done;
				case AsyncOperation op: return phase == Engine.Phase.Update && op.isDone;
				// This tests only the phase and not the frame, unlike the null case; Unity waits
				// one frame for any such value.
				default: return phase == Engine.Phase.Update;
			}
		}
	}
}
