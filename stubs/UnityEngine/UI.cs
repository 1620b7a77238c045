// Stand-in for the engine's UI components and events: they hold their values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> listeners = new List<Action>();
		public void AddListener(Action a) { listeners.Add(a); }
		public void RemoveListener(Action a) { listeners.Remove(a); }
		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
	}

	public class UnityEvent<T0, T1>
	{
		readonly List<Action<T0, T1>> listeners = new List<Action<T0, T1>>();
		public void AddListener(Action<T0, T1> a) { listeners.Add(a); }
		public void RemoveListener(Action<T0, T1> a) { listeners.Remove(a); }
		public void Invoke(T0 a, T1 b) { foreach (var l in listeners.ToArray()) l(a, b); }
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public int sortingOrder;
		public bool pixelPerfect;
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public Material material;
	}

	public class Image : Graphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite;
		public Type type;
		public FillMethod fillMethod;
		public float fillAmount = 1f;
		public bool preserveAspect;
	}

	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
		public ScaleMode uiScaleMode;
		public Vector2 referenceResolution;
		public ScreenMatchMode screenMatchMode;
		public float referencePixelsPerUnit = 100f;
	}

	/// <summary>A finger dragged up or down moves the content with it; Elastic and Clamped keep it within the content's height.</summary>
	public class ScrollRect : UIBehaviour
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		public MovementType movementType = MovementType.Elastic;
		public RectTransform content;
		public bool vertical = true;
		public bool horizontal;

		void Update()
		{
			if (content == null || Input.touchCount == 0 || Input.touches[0].phase != TouchPhase.Moved) return;
			var pos = content.anchoredPosition;
			if (vertical) pos.y += Input.touches[0].deltaPosition.y;
			if (horizontal) pos.x += Input.touches[0].deltaPosition.x;
			// Elastic acts as Clamped here, with no overshoot and spring-back as in Unity, and
			// only the vertical position is clamped.
			if (movementType != MovementType.Unrestricted)
			{
				float view = ((RectTransform)transform).sizeDelta.y;
				pos.y = Mathf.Clamp(pos.y, 0f, Mathf.Max(0f, content.sizeDelta.y - view));
			}
			content.anchoredPosition = pos;
		}
	}
}
