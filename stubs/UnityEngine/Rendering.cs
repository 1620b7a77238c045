// Stand-in for the engine's rendering, animation and sound components: they hold their values and
// draw or play nothing; a played clip reports isPlaying for its length. Textures encode to
// PNG/JPEG through StbImageWriteSharp.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Material : Object, ICloneableAsset
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material() { }
		public Material(Material source) { foreach (var p in source.props) props[p.Key] = p.Value; name = source.name; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public void SetColor(string n, Color c) { props[n] = c; }
		public Color GetColor(string n) { return props.TryGetValue(n, out var v) ? (Color)v : Color.white; }
		public void SetFloat(string n, float f) { props[n] = f; }
		public float GetFloat(string n) { return props.TryGetValue(n, out var v) ? (float)v : 0f; }
		public void SetVector(string n, Vector4 v) { props[n] = v; }
		public void SetTexture(string n, Texture t) { props[n] = t; }
		public Texture GetTexture(string n) { return props.TryGetValue(n, out var v) ? (Texture)v : null; }
		public void SetTextureOffset(string n, Vector2 o) { props[n + "_ST"] = o; }
		public Vector2 GetTextureOffset(string n) { return props.TryGetValue(n + "_ST", out var v) ? (Vector2)v : Vector2.zero; }
		public Object CloneAsset() { return new Material(this); }
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public enum TextureFormat { ARGB32, RGB24, RGBA32 }

	public class Texture2D : Texture
	{
		internal Color[] pixels;
		public TextureFormat format;
		/// <summary>
		/// The mipmap argument is ignored and no mip levels are made, while Unity builds a mip
		/// chain when it is true.
		/// </summary>
		public Texture2D() : this(1, 1) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new Color[width * height];
		}
		/// <summary>Copies the screen's pixels; the stand-in screen draws nothing, so they are black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
				for (int x = 0; x < (int)source.width && destX + x < width; x++)
					pixels[(destY + y) * width + destX + x] = Color.black;
		}
		/// <summary>
		/// Does nothing here, where pixels live only in the array; in Unity it uploads changed
		/// pixels to the GPU.
		/// </summary>
		public void Apply() { }

		// Rows bottom-up in the texture, top-down in the file.
		byte[] Rgba()
		{
			var data = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * 4;
					data[i] = c.r; data[i + 1] = c.g; data[i + 2] = c.b; data[i + 3] = c.a;
				}
			return data;
		}
		public byte[] EncodeToPNG()
		{
			using (var ms = new MemoryStream())
			{
				new ImageWriter().WritePng(Rgba(), width, height, ColorComponents.RedGreenBlueAlpha, ms);
				return ms.ToArray();
			}
		}
		public byte[] EncodeToJPG(int quality = 75)
		{
			using (var ms = new MemoryStream())
			{
				new ImageWriter().WriteJpg(Rgba(), width, height, ColorComponents.RedGreenBlueAlpha, ms, quality);
				return ms.ToArray();
			}
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		/// <summary>
		/// Pivot and pixelsPerUnit are dropped here, while Unity keeps both on the sprite it makes.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		public Material material
		{
			get { return mat ?? (mat = new Material()); }
			set { mat = value; }
		}
		/// <summary>
		/// Both read and write one instance here, unlike Unity, where material makes a copy for
		/// this renderer and sharedMaterial gives the shared asset.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class TrailRenderer : Renderer
	{
		public float time, startWidth, endWidth;
		public void Clear() { }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public float characterSize = 1f;
	}

	public class ParticleSystem : Component
	{
		float playedAt = -1f;
		public float duration = 1f;
		public float startSize = 1f;
		public float gravityModifier;
		public void Play() { playedAt = Time.time; }
		public void Stop() { playedAt = -1f; }
		/// <summary>
		/// Turns false once duration has passed, even for a looping system or with particles still
		/// alive, unlike Unity.
		/// </summary>
		public bool isPlaying { get { return playedAt >= 0f && Time.time - playedAt < duration; } }
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public static Camera main
		{
			get { foreach (var go in Engine.SceneObjects()) { var c = go.GetComponent<Camera>(); if (c != null && go.activeInHierarchy && go.tag == "MainCamera") return c; } return null; }
		}
		float Aspect { get { return (float)Screen.width / Screen.height; } }
		// Half extents of the view at a distance z in front of the camera.
		Vector2 HalfExtents(float z)
		{
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return new Vector2(h * Aspect, h);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			var e = HalfExtents(v.z);
			var local = new Vector3((v.x * 2f - 1f) * e.x, (v.y * 2f - 1f) * e.y, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			var e = HalfExtents(local.z);
			return new Vector3(local.x / e.x * 0.5f + 0.5f, local.y / e.y * 0.5f + 0.5f, local.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			var near = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
			var far = ScreenToWorldPoint(new Vector3(s.x, s.y, farClipPlane));
			return new Ray(orthographic ? near : transform.position, far - near);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) { return origin + direction * d; }
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		AnimationClip playing;
		float playedAt;
		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>
		/// The name is ignored: the clip field starts and true is returned, while Unity plays the
		/// named clip and returns false if there is none.
		/// </summary>
		public bool Play(string name)
		{
			playing = clip;
			playedAt = Time.time;
			return true;
		}
		public void Stop() { playing = null; }
		public bool isPlaying { get { return playing != null && Time.time - playedAt < playing.length; } }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public string state;
		public void Play(string stateName) { state = stateName; }
		public void SetBool(string n, bool v) { bools[n] = v; }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		public float time;
		bool playing;
		float playedAt;
		public void Play()
		{
			playing = true;
			playedAt = Time.unscaledTime - time;
		}
		/// <summary>
		/// The clip argument is ignored, so isPlaying times the clip field's length, while Unity
		/// plays c.
		/// </summary>
		public void PlayOneShot(AudioClip c) { playing = true; playedAt = Time.unscaledTime; }
		public void Stop() { playing = false; }
		public bool isPlaying
		{
			get { return playing && (loop || (clip != null && Time.unscaledTime - playedAt < clip.length)); }
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static Matrix4x4 matrix;
		public static void DrawCube(Vector3 c, Vector3 s) { }
		public static void DrawWireCube(Vector3 c, Vector3 s) { }
		public static void DrawSphere(Vector3 c, float r) { }
		public static void DrawWireSphere(Vector3 c, float r) { }
		public static void DrawRay(Vector3 f, Vector3 d) { }
	}
}
