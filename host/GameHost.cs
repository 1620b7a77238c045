using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// What the engine's player does: loads the first scene, runs the frames and passes a person's
	/// input in. Each command of the README is one call of Run.
	/// </summary>
	public class GameHost
	{
		readonly TextWriter output;
		Touch? finger;

		public GameHost(TextWriter output)
		{
			this.output = output;
		}

		public void Start()
		{
			Engine.Reset();
			Debug.Output = line => output.WriteLine(line);
			Scenes.Register();
			Engine.LoadScene("Scene_Loading");
			Frame();
		}

		/// <summary>Runs one typed command; false when the game should end.</summary>
		public bool Run(string line)
		{
			var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return true;
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "tap": Tap(arg); break;
				case "touch": Finger(arg, TouchPhase.Began); break;
				case "move": Finger(arg, TouchPhase.Moved); break;
				case "release": Release(); break;
				case "back": Input.keysDown.Add(KeyCode.Escape); Frame(); break;
				case "key": Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Frame(); break;
				case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "show": output.Write(Show()); break;
				case "quit": return false;
				default: output.WriteLine("unknown command: " + parts[0]); break;
			}
			return !Application.Quitting;
		}

		public void Quit()
		{
			PlayerPrefs.Save();
		}

		/// <summary>Runs frames for the given seconds of game time.</summary>
		public void Wait(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.FrameTime));
			for (int i = 0; i < frames && !Application.Quitting; i++) Frame();
		}

		/// <summary>
		/// One frame with the input set for it; a held finger stays down between frames. A tap's
		/// finger joins it for the frame, and what the tap touched runs at the frame's end.
		/// </summary>
		void Frame(Touch? tap = null, Action touched = null)
		{
			var touches = new List<Touch>();
			if (finger.HasValue) touches.Add(finger.Value);
			if (tap.HasValue) touches.Add(tap.Value);
			Input.touches = touches.ToArray();
			Engine.Step();
			touched?.Invoke();
			Input.keysDown.Clear();
			if (finger.HasValue)
			{
				var f = finger.Value;
				if (f.phase == TouchPhase.Ended) finger = null;
				else { f.phase = TouchPhase.Stationary; f.deltaPosition = Vector2.zero; finger = f; }
			}
		}

		void Finger(string arg, TouchPhase phase)
		{
			var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
			var pos = new Vector2(xy[0], xy[1]);
			var old = finger?.position ?? pos;
			finger = new Touch { fingerId = 0, position = pos, deltaPosition = pos - old, phase = finger.HasValue && phase == TouchPhase.Began ? TouchPhase.Moved : phase };
			Frame();
		}

		void Release()
		{
			if (!finger.HasValue) return;
			var f = finger.Value;
			f.phase = TouchPhase.Ended;
			f.deltaPosition = Vector2.zero;
			finger = f;
			Frame();
		}

		static Camera UiCamera()
		{
			return SingletonCustom<TouchManager>.Instance?.myCamera;
		}

		/// <summary>Where the object is on the screen, in pixels.</summary>
		static Vector3 ScreenPos(Transform t)
		{
			var camera = UiCamera();
			return camera != null ? camera.WorldToScreenPoint(t.position) : t.position;
		}

		/// <summary>The active objects that the screen shows: not at zero scale, and not off the screen.</summary>
		static IEnumerable<GameObject> Shown()
		{
			return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t =>
			{
				var s = t.lossyScale;
				var p = ScreenPos(t);
				return s.x != 0f && s.y != 0f && p.x >= 0f && p.x < Screen.width && p.y >= 0f && p.y < Screen.height;
			}).Select(t => t.gameObject);
		}

		/// <summary>
		/// A finger goes down on the button and lifts in the next frame. The touch goes to what lies
		/// nearest the camera there: the button clicks unless something stands in front of it.
		/// </summary>
		void Tap(string name)
		{
			var button = Shown().Where(g => g.name == name).Select(g => g.GetComponent<tk2dButtonController>()).FirstOrDefault(b => b != null);
			if (button == null)
			{
				output.WriteLine("no button " + name + " on the screen");
				return;
			}
			var pos = ScreenPos(button.transform);
			var ray = UiCamera().ScreenPointToRay(pos);
			Collider cover = null;
			if (Physics.Raycast(ray, out var hit, float.PositiveInfinity, 1 << Scenes.UI_LAYER) && hit.collider.gameObject != button.gameObject
				&& hit.distance < Vector3.Dot(button.transform.position - ray.origin, ray.direction) - 0.01f) cover = hit.collider;
			var tap = new Touch { fingerId = finger.HasValue ? 1 : 0, position = pos, phase = TouchPhase.Began };
			Frame(tap, () =>
			{
				if (cover != null) { output.WriteLine(name + " is covered by " + cover.name); return; }
				try { button.Click(); }
				catch (Exception e) { Debug.LogException(e); }
			});
			tap.phase = TouchPhase.Ended;
			Frame(tap);
		}

		/// <summary>The active screen, the texts and buttons shown on it, and an open dialog.</summary>
		public string Show()
		{
			var sb = new System.Text.StringBuilder();
			var sceneManager = SingletonCustom<SceneManager>.Instance;
			sb.AppendLine("screen: " + (sceneManager != null ? sceneManager.GetNowScene().ToString() : Engine.ActiveScene));
			var shown = Shown().ToList();
			var texts = shown.Select(g => g.GetComponent<TextMesh>()).Where(t => t != null && !string.IsNullOrEmpty(t.text) && t.color.a > 0f).Select(t => t.name + "=" + t.text.Replace("\n", " "));
			sb.AppendLine("texts: " + string.Join(" | ", texts));
			var buttons = shown.Select(g => g.GetComponent<tk2dButtonController>()).Where(b => b != null)
				.Select(b => string.IsNullOrEmpty(b.TextureName) ? b.name : b.name + "(" + b.TextureName + ")");
			sb.AppendLine("buttons: " + string.Join(" ", buttons));
			var sprites = shown.Where(g => g.GetComponent<tk2dButtonController>() == null).Select(g => g.GetComponent<tk2dSprite>())
				.Where(sp => sp != null && !string.IsNullOrEmpty(sp.spriteName) && sp.color.a > 0f).Select(sp => sp.name + "=" + sp.spriteName);
			sb.AppendLine("sprites: " + string.Join(" ", sprites));
			var images = shown.Select(g => g.GetComponent<SpriteRenderer>()).Where(r => r != null && r.sprite != null).Select(r => r.name + "=" + r.sprite.name);
			sb.AppendLine("images: " + string.Join(" ", images));
			var dm = SingletonCustom<DM>.Instance;
			if (dm != null && dm.IsOpen())
			{
				var labels = Build.Get<TextMesh[]>(dm, "arrayButtonText").Where(t => t.gameObject.activeInHierarchy).Select(t => t.transform.parent.name + "=" + t.text);
				sb.AppendLine("dialog: " + Build.Get<TextMesh>(dm, "dialogText").text.Replace("\n", " ") + " [" + string.Join(" ", labels) + "]");
			}
			return sb.ToString();
		}
	}
}
