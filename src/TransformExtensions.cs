/*
 * Adds extension methods to Transform that change one axis of position, local position, local
 * scale or Euler angles, or set or add all three at once. Vector3 is a value type, so writing one
 * component of transform.position directly would not compile. Each per-axis method therefore reads
 * the property into a copy, changes one component through Set or Add, and assigns the whole vector
 * back.
 */
using UnityEngine;

// Ball.cs imports this namespace; the extension methods themselves are global so every script sees them.
namespace CustomizeExtensions { }

/// <summary>
/// Transform の位置・回転・拡縮を軸ごとに設定、加算する
/// </summary>
public static class TransformExtensions
{
	/// <summary>
	/// _axis is the Vector3 indexer's 0 for x, 1 for y and 2 for z; any other value throws.
	/// </summary>
	private static Vector3 Set(Vector3 _vec, int _axis, float _value) { _vec[_axis] = _value; return _vec; }
	private static Vector3 Add(Vector3 _vec, int _axis, float _value) { _vec[_axis] += _value; return _vec; }

	/// <summary>
	/// Sets world-space position; the Local variants below work in the parent's space.
	/// </summary>
	public static void SetPosition(this Transform _t, float _x, float _y, float _z) { _t.position = new Vector3(_x, _y, _z); }
	public static void SetPositionX(this Transform _t, float _v) { _t.position = Set(_t.position, 0, _v); }
	public static void SetPositionY(this Transform _t, float _v) { _t.position = Set(_t.position, 1, _v); }
	public static void SetPositionZ(this Transform _t, float _v) { _t.position = Set(_t.position, 2, _v); }
	public static void SetLocalPosition(this Transform _t, float _x, float _y, float _z) { _t.localPosition = new Vector3(_x, _y, _z); }
	public static void SetLocalPositionX(this Transform _t, float _v) { _t.localPosition = Set(_t.localPosition, 0, _v); }
	public static void SetLocalPositionY(this Transform _t, float _v) { _t.localPosition = Set(_t.localPosition, 1, _v); }
	public static void SetLocalPositionZ(this Transform _t, float _v) { _t.localPosition = Set(_t.localPosition, 2, _v); }
	/// <summary>
	/// Adds to all three local axes at once; (0, 1, 0) raises the object one unit in its parent's
	/// space.
	/// </summary>
	public static void AddLocalPosition(this Transform _t, float _x, float _y, float _z) { _t.localPosition += new Vector3(_x, _y, _z); }
	public static void AddLocalPositionX(this Transform _t, float _v) { _t.localPosition = Add(_t.localPosition, 0, _v); }
	public static void AddLocalPositionY(this Transform _t, float _v) { _t.localPosition = Add(_t.localPosition, 1, _v); }
	public static void AddLocalPositionZ(this Transform _t, float _v) { _t.localPosition = Add(_t.localPosition, 2, _v); }
	public static void SetLocalScale(this Transform _t, float _x, float _y, float _z) { _t.localScale = new Vector3(_x, _y, _z); }
	/// <summary>
	/// This overload keeps the current z scale.
	/// </summary>
	public static void SetLocalScale(this Transform _t, float _x, float _y) { _t.localScale = new Vector3(_x, _y, _t.localScale.z); }
	public static void SetLocalScaleX(this Transform _t, float _v) { _t.localScale = Set(_t.localScale, 0, _v); }
	public static void SetLocalScaleY(this Transform _t, float _v) { _t.localScale = Set(_t.localScale, 1, _v); }
	public static void SetEulerAngles(this Transform _t, float _x, float _y, float _z) { _t.eulerAngles = new Vector3(_x, _y, _z); }
	/// <summary>
	/// The other two angles come from reading eulerAngles, which Unity may report as a different
	/// but equivalent triple from the one last set.
	/// </summary>
	public static void SetEulerAnglesX(this Transform _t, float _v) { _t.eulerAngles = Set(_t.eulerAngles, 0, _v); }
	public static void SetEulerAnglesY(this Transform _t, float _v) { _t.eulerAngles = Set(_t.eulerAngles, 1, _v); }
	public static void SetEulerAnglesZ(this Transform _t, float _v) { _t.eulerAngles = Set(_t.eulerAngles, 2, _v); }
	public static void SetLocalEulerAngles(this Transform _t, float _x, float _y, float _z) { _t.localEulerAngles = new Vector3(_x, _y, _z); }
	public static void SetLocalEulerAnglesZ(this Transform _t, float _v) { _t.localEulerAngles = Set(_t.localEulerAngles, 2, _v); }

	/// <summary>
	/// 回転角を各軸0以上360未満にそろえて返す
	/// </summary>
	public static Vector3 GetNegativeNumberRotation(this Transform _t)
	{
		Vector3 rot = _t.eulerAngles;
		// Mathf.Repeat wraps each angle into 0 to 360, so -30 becomes 330 and 370 becomes 10.
		return new Vector3(Mathf.Repeat(rot.x, 360f), Mathf.Repeat(rot.y, 360f), Mathf.Repeat(rot.z, 360f));
	}
}
