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

		/// <summary>One frame with the input set for it; a held finger stays down between frames.</summary>
		void Frame()
		{
			Input.touches = finger.HasValue ? new[] { finger.Value } : new Touch[0];
			if (finger.HasValue)
			{
				Input.mousePosition = finger.Value.position;
				Input.buttonsHeld.Add(0);
				if (finger.Value.phase == TouchPhase.Began) Input.buttonsDown.Add(0);
				if (finger.Value.phase == TouchPhase.Ended) { Input.buttonsUp.Add(0); Input.buttonsHeld.Remove(0); }
			}
			Engine.Step();
			Input.buttonsDown.Clear();
			Input.buttonsUp.Clear();
			Input.keysDown.Clear();
			if (finger.HasValue)
			{
				var f = finger.Value;
				if (f.phase == TouchPhase.Ended) { finger = null; Input.buttonsHeld.Clear(); }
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

		static IEnumerable<GameObject> Shown()
		{
			return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject);
		}

		void Tap(string name)
		{
			// Of buttons with the same name (a scrolled page's neighbours), the one on the screen is tapped.
			var button = Shown().Where(g => g.name == name).Select(g => g.GetComponent<tk2dButtonController>()).Where(b => b != null)
				.OrderBy(b => b.transform.position.x < 0f || b.transform.position.x >= Screen.width).FirstOrDefault();
			if (button == null)
			{
				output.WriteLine("no button " + name + " on the screen");
				return;
			}
			try { button.Click(); }
			catch (Exception e) { Debug.LogException(e); }
			Frame();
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
