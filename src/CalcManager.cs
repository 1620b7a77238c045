/*
 * Stateless helpers for distance, a coin flip, projectile motion under a constant vertical
 * acceleration, and a flat view-cone test.
 */
using UnityEngine;

/// <summary>
/// 計算用の共通処理(距離、放物線の予測、視界判定)
/// </summary>
public static class CalcManager
{
	public enum AXIS
	{
		X,
		Y,
		Z,
	}

	/// <summary>計算用の作業ベクトル</summary>
	public static Vector3 mCalcVector3 = Vector3.zero;
	/// <summary>ゼロベクトル</summary>
	public static Vector3 mVector3Zero = Vector3.zero;

	/// <summary>
	/// 2点間の距離
	/// </summary>
	public static float Length(Vector3 _a, Vector3 _b)
	{
		return (_a - _b).magnitude;
	}

	/// <summary>
	/// 1/2の確率でtrue
	/// </summary>
	public static bool GetHalfProbability()
	{
		// Random.Range with int bounds excludes the maximum, so the result is 0 or 1, each equally
		// likely.
		return Random.Range(0, 2) == 0;
	}

	/// <summary>
	/// _timeかけて_fromから_toへ届く初速。_isGravityなら重力_gravityY(y方向)の分を足す。
	/// </summary>
	public static Vector3 GetVelocityPositionVec(Vector3 _from, Vector3 _to, float _time, float _gravityY, bool _isGravity = true)
	{
		// Example: from (0,0,0) to (0,0,2) in 1 s with _gravityY −10 gives (0,0,2), then y gains
		// 5, so the object is back at height 0 after 1 s.
		Vector3 vel = (_to - _from) / _time;
		if (_isGravity)
		{
			vel.y -= 0.5f * _gravityY * _time;
		}
		return vel;
	}

	/// <summary>
	/// 速度_velで_posから飛ぶ物体が高さ_heightを通る位置。_isFallなら落ちてくる時、そうでなければ上がる時。
	/// 届かない高さならNaNを含む。
	/// </summary>
	public static Vector3 GetVelocityFallPositionY(Vector3 _vel, Vector3 _pos, float _height, float _gravityY, bool _isFall = true)
	{
		// _pos.y + _vel.y * t + 0.5 * g * t^2 = _height
		float a = 0.5f * _gravityY;
		float b = _vel.y;
		float c = _pos.y - _height;
		// A negative discriminant makes Mathf.Sqrt return NaN, which carries into the result.
		// Example: y 1, vy 4, g −10, height 1 gives roots 0 and 0.8; falling picks 0.8, rising
		// picks 0.
		float root = Mathf.Sqrt(b * b - 4f * a * c);
		float t1 = (-b + root) / (2f * a);
		float t2 = (-b - root) / (2f * a);
		float t = _isFall ? Mathf.Max(t1, t2) : Mathf.Min(t1, t2);
		return new Vector3(_pos.x + _vel.x * t, _height, _pos.z + _vel.z * t);
	}

	/// <summary>
	/// 放物線の頂点の位置。_isAfterNowなら頂点を過ぎていれば今の位置。
	/// </summary>
	public static Vector3 GetVelocityTopPos(Vector3 _vel, Vector3 _pos, float _gravityY, bool _isAfterNow = true)
	{
		float t = TopTime(_vel.y, _gravityY, _isAfterNow);
		return _pos + _vel * t + new Vector3(0f, 0.5f * _gravityY * t * t, 0f);
	}

	/// <summary>
	/// 放物線の頂点の高さ
	/// </summary>
	public static float GetVelocityTopPos(float _velY, float _posY, float _gravityY, bool _isAfterNow = true)
	{
		float t = TopTime(_velY, _gravityY, _isAfterNow);
		return _posY + _velY * t + 0.5f * _gravityY * t * t;
	}

	private static float TopTime(float _velY, float _gravityY, bool _isAfterNow)
	{
		// This is the time at which vertical speed reaches zero. With vy 5 and g −10 it is 0.5 s,
		// and the peak is 1.25 above the start. A negative time means the peak is already past;
		// with _isAfterNow it becomes 0, giving the current position.
		float t = -_velY / _gravityY;
		return (_isAfterNow && t < 0f) ? 0f : t;
	}

	/// <summary>
	/// _targetが_eyeから見て_forward方向の視野角_angle度、距離_length以内にあるか。_axisの成分は見ない。
	/// </summary>
	public static bool CheckInSight(Vector3 _eye, Vector3 _target, Vector3 _forward, float _angle, float _length, AXIS _axis)
	{
		Vector3 toTarget = _target - _eye;
		// Both vectors are local copies, so zeroing the ignored axis leaves the caller's _forward
		// unchanged. _angle is the full cone, so 90 accepts up to 45° either side.
		toTarget[(int)_axis] = 0f;
		_forward[(int)_axis] = 0f;
		if (toTarget.magnitude > _length)
		{
			return false;
		}
		return Vector3.Angle(_forward, toTarget) <= _angle * 0.5f;
	}
}
