/*
 * Turns raw touches into per-finger state for fingers 0 and 1. Update clears the one-frame down
 * and up flags, then sets them, the held flag and the positions from this frame's touches.
 * Positions are kept in the tk2d camera's native resolution. The area and raycast tests convert
 * them back to screen pixels for the UI camera. Queries read what the last Update stored.
 */
using UnityEngine;

/// <summary>
/// タッチ入力の管理。指ごとの押した・離した、位置、移動量と、タッチ先の当たり判定。
/// 位置は2D Toolkitのカメラの基準解像度の座標。
/// </summary>
public class TouchManager : SingletonCustom<TouchManager>
{
	public enum TOUCH_TYPE
	{
		DOWN,	// 押した位置
		MOVE,	// 今の位置
		UP,		// 離した位置
	}

	private const int TOUCH_MAX = 2;

	[SerializeField]
	public tk2dCamera mTk2dCamera;
	[SerializeField]
	public Camera myCamera;

	/// <summary>計算用の作業ベクトル</summary>
	public Vector3 mCalcVector3;

	private readonly bool[] arrayDown = new bool[TOUCH_MAX];
	private readonly bool[] arrayUp = new bool[TOUCH_MAX];
	private readonly bool[] arrayHold = new bool[TOUCH_MAX];
	private readonly Vector3[] arrayDownPos = new Vector3[TOUCH_MAX];
	private readonly Vector3[] arrayNowPos = new Vector3[TOUCH_MAX];
	private readonly Vector3[] arrayPrevPos = new Vector3[TOUCH_MAX];
	private readonly Vector3[] arrayUpPos = new Vector3[TOUCH_MAX];

	void Update()
	{
		for (int i = 0; i < TOUCH_MAX; i++)
		{
			arrayDown[i] = false;
			arrayUp[i] = false;
			// The previous position is taken before touches are read, so GetMouseDeltaPos gives
			// this frame's movement, and 0 for a finger that did not move.
			arrayPrevPos[i] = arrayNowPos[i];
		}
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.touches[i];
			int no = touch.fingerId;
			// Touches with any other fingerId, such as a third finger, are ignored.
			if (no < 0 || no >= TOUCH_MAX) continue;
			Vector3 pos = ToNativePos(touch.position);
			switch (touch.phase)
			{
				case TouchPhase.Began:
					arrayDown[no] = true;
					arrayHold[no] = true;
					// All positions start at the press point, so the first frame reports zero
					// movement.
					arrayDownPos[no] = arrayPrevPos[no] = arrayNowPos[no] = pos;
					break;
				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					arrayNowPos[no] = pos;
					break;
				// Ended and Canceled both count as a release.
				default:
					arrayUp[no] = true;
					arrayHold[no] = false;
					arrayNowPos[no] = arrayUpPos[no] = pos;
					break;
			}
		}
	}

	/// <summary>
	/// 画面のピクセル座標を基準解像度の座標にする
	/// </summary>
	private Vector3 ToNativePos(Vector2 _screenPos)
	{
		// For example, with a 1080-pixel-wide screen and a native width of 540, x 540 becomes 270.
		return new Vector3(_screenPos.x * mTk2dCamera.nativeResolutionWidth / Screen.width, _screenPos.y * mTk2dCamera.nativeResolutionHeight / Screen.height, 0f);
	}

	public bool CheckTouchDown(int _no) { return arrayDown[_no]; }
	public bool CheckTouchUp(int _no) { return arrayUp[_no]; }

	public bool CheckTouchUp()
	{
		for (int i = 0; i < TOUCH_MAX; i++)
		{
			if (arrayUp[i]) return true;
		}
		return false;
	}

	/// <summary>
	/// DOWN:どれかの指を押した MOVE:どれかの指を押している UP:どれかの指を離した
	/// </summary>
	public bool CheckTouchFlg(TOUCH_TYPE _type)
	{
		for (int i = 0; i < TOUCH_MAX; i++)
		{
			if (_type == TOUCH_TYPE.DOWN && arrayDown[i]) return true;
			if (_type == TOUCH_TYPE.MOVE && arrayHold[i]) return true;
			if (_type == TOUCH_TYPE.UP && arrayUp[i]) return true;
		}
		return false;
	}

	/// <summary>
	/// どれかの指を押しているか
	/// </summary>
	public bool TouchFlg()
	{
		return CheckTouchFlg(TOUCH_TYPE.MOVE);
	}

	public Vector3 GetTouchPos(TOUCH_TYPE _type, int _no)
	{
		switch (_type)
		{
			case TOUCH_TYPE.DOWN: return arrayDownPos[_no];
			case TOUCH_TYPE.UP: return arrayUpPos[_no];
			default: return arrayNowPos[_no];
		}
	}

	/// <summary>
	/// 押した位置から今の位置への移動(1本目の指)
	/// </summary>
	public Vector3 MoveDir()
	{
		// Uses finger 0's last press point, so the value remains after release until the next
		// press.
		return arrayNowPos[0] - arrayDownPos[0];
	}

	/// <summary>
	/// 押した位置からの縦横それぞれの移動距離
	/// </summary>
	public Vector2 MoveVec2Length()
	{
		Vector3 move = MoveDir();
		return new Vector2(Mathf.Abs(move.x), Mathf.Abs(move.y));
	}

	/// <summary>
	/// 前のフレームからの移動量
	/// </summary>
	public Vector3 GetMouseDeltaPos()
	{
		return arrayNowPos[0] - arrayPrevPos[0];
	}

	/// <summary>
	/// 押した位置が中心_center、大きさ_sizeの範囲(ワールド座標)に入っているか
	/// </summary>
	public bool CheckTouchInArea(Vector3 _center, Vector3 _size)
	{
		// Finger 0's press point is mapped from native to screen pixels and then to world space by
		// the tk2d camera. The test includes the edges and ignores z: a center of (0,0) and size
		// (2,1) accept (1, 0.5) but not (1.1, 0).
		Vector3 pos = UiCamera().ScreenToWorldPoint(ToScreenPos(arrayDownPos[0]));
		return Mathf.Abs(pos.x - _center.x) <= _size.x * 0.5f && Mathf.Abs(pos.y - _center.y) <= _size.y * 0.5f;
	}

	/// <summary>
	/// _no番目の指の位置からカメラの奥へ飛ばした当たり判定
	/// </summary>
	public RaycastHit GetHitObj(int _no)
	{
		RaycastHit hit;
		// The hit is not checked here. If nothing is hit, the returned struct has a null collider,
		// which CheckHitObject tests for.
		Physics.Raycast(UiCamera().ScreenPointToRay(ToScreenPos(arrayNowPos[_no])), out hit);
		return hit;
	}

	/// <summary>
	/// 触れている先が_objか
	/// </summary>
	public bool CheckHitObject(GameObject _obj)
	{
		RaycastHit hit = GetHitObj(0);
		return hit.collider != null && hit.collider.gameObject == _obj;
	}

	private Camera UiCamera()
	{
		return mTk2dCamera.GetComponent<Camera>();
	}

	private Vector3 ToScreenPos(Vector3 _nativePos)
	{
		// The inverse of ToNativePos: native coordinates are scaled back up to screen pixels.
		return new Vector3(_nativePos.x * Screen.width / mTk2dCamera.nativeResolutionWidth, _nativePos.y * Screen.height / mTk2dCamera.nativeResolutionHeight, 0f);
	}

	public float Length(Vector3 _a, Vector3 _b) { return (_a - _b).magnitude; }
	public float Length(Vector3 _vec) { return _vec.magnitude; }

	/// <summary>
	/// _bから_aへの向き
	/// </summary>
	public Vector3 DirVec3(Vector3 _a, Vector3 _b)
	{
		// Returns the zero vector when the points coincide, as Unity's normalized does for very
		// short vectors.
		return (_a - _b).normalized;
	}
}
