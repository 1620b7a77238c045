/*
 * Drives touch scrolling of a target object along up to three axes as a small state machine.
 * StateScrollCheck reads TouchManager input, turns the pointer delta into a clamped velocity that
 * decays by 10% per pass, moves the target, and keeps it between its start position and an end
 * anchor. StateAutoScroll eases the target toward mAutoScrollPos until it is within one unit. Init
 * must run first, because it records the start position, sizes the anchor buffer and selects
 * StateScrollCheck. On release, control can pass to StateAutoScroll either to snap to a
 * neighbouring anchor (AUTO_SCROLL_FLG) or to pull back from the over-scroll margin; with
 * isRepeatScroll set, three panels are recycled around the current anchor and registered callbacks
 * run after each change.
 */
using UnityEngine;
using System;

/// <summary>
/// スクロール管理
/// </summary>
public class ScrollManager : StateBaseClass {

	// スクロールの向き
	public enum SCROLL_TYPE
	{
		/// <summary>
		/// Every value other than NONE is a distinct power of two, so IsOutScrollArea can OR them
		/// into the mOverFlg bitmask. NONE is 0 and can never be set or tested as a bit.
		/// </summary>
		NONE =  0,
		UP	 =  2,
		DOWN = 4,
		LEFT = 8,
		RIGHT = 16,
		NEAR = 32,
		FAR = 64,
	};

	// ----------------------------------------------------------------- 
	// 変数

	/// <summary>
	/// スクロール向き(縦)
	/// </summary>
	public SCROLL_TYPE mScrollTypeVertical = SCROLL_TYPE.NONE;

	/// <summary>
	/// スクロール向き(横)
	/// </summary>
	public SCROLL_TYPE mScrollTypeHorizon = SCROLL_TYPE.NONE;

	/// <summary>
	/// スクロール向き(奥行き)
	/// </summary>
	public SCROLL_TYPE mScrollTypeDepth = SCROLL_TYPE.NONE;

	/// <summary>
	///スクロールさせるオブジェクト
	/// </summary>
	public GameObject mScrollObj = null;

	/// <summary>
	///スクロールさせるオブジェクトの座標を一時格納
	/// </summary>
	private Vector3 mScrollObjPosBuf;

	/// <summary>
	/// スクロール限界座標格納用
	/// </summary>
	public GameObject mEndAnchor = null;

	/// <summary>
	/// スクロール初期地点座標格納用
	/// </summary>
	private Vector3 mStartPos;

	/// <summary>
	/// スクロールさせる限界距離
	/// </summary>
	private Vector3 mEndPos;

	/// <summary>
	/// スクロールスライド判定(制限解除)
	/// </summary>
	private float mSlideTime = 0f;
	/// <summary>
	/// When true, the slide timer and StateAutoScroll use Time.unscaledDeltaTime, so both keep
	/// running while Time.timeScale is 0. It is set through gsIsUnTimeScale.
	/// </summary>
	private bool isUnTimeScale = false;


	/// <summary>
	/// スクロールが有効になる有効-必要距離
	/// </summary>
	public Vector2 EFFECTIVE_NEED_LENGTH;
	

	/// <summary>
	///再計算用座標
	/// </summary>
	private Vector3[] CalcPos;

	/// <summary>
	///指を離してもスクロール移動するかのデバッグ用フラグ
	///</summary>
	public bool AUTO_SCROLL_FLG = false;

	/// <summary>
	///自動スクロールスピード
	///</summary>
	public float AUTO_SCROLL_SPEED = 0f;

	/// <summary>
	///自動スクロール停止速度
	///</summary>
	private float AUTO_SCROLL_CHECK_SPEED = 30f;

	/// <summary>
	/// オブジェクトを判定するのに必要なスクロール距離
	/// </summary>
	public float AUTO_SCROLL_NEED_LENGTH = 0f;


	/// <summary>
	/// 自動スクロールフラグ
	///</summary>
	private bool mAutoScrollFlg = false;

	/// <summary>
	/// スクロール位置を次の所に遷移させる、アンカー群 
	///</summary>
	public Vector3[] mAutoScrollAnchor;

	/// <summary>
	///cloneアンカー群
	///</summary>
	private Vector3[] mAutoScrollAnchorBuf;

	/// <summary>
	///自動スクロール目標座標
	/// </summary>
	private Vector3 mAutoScrollPos;

	/// <summary>
	///自動スクロール停止距離
	///</summary>
	private float STOP_SCROLL_CHECK_LENGTH = 1f;


	/// <summary>
	/// スクロールで行ける長さ
	///</summary>
	public Vector3 SCROLL_OVER_LENGTH;

	/// <summary>
	/// スクロールで行ける長さを格納 
	///</summary>
	private Vector3 mScrollOverLength;


	/// <summary>
	/// スクロールさせるタッチフラグ
	///</summary>
	protected bool mTouchFlg;

	/// <summary>
	/// スクロール加速度
	///</summary>
	private Vector3 mAccele;

	/// <summary>
	/// 最大加速度
	///</summary>
	[SerializeField,Header("最大加速度")]
	private float MAX_ACCEL = 100f;

	/// <summary>
	/// スクロールを行うフレーム毎のフラグ
	/// </summary>
	private static bool mAllDisableFlg = false;
	/// <summary>
	/// Stops StateScrollCheck for this instance only. The static mAllDisableFlg above does the same
	/// for every ScrollManager at once.
	/// </summary>
	private bool mDisableFlg;
	/// <summary>
	/// Set once a drag passes EFFECTIVE_NEED_LENGTH. It is cleared when StateAutoScroll arrives or
	/// at the first inertia stop. While it is false, the pointer delta never reaches mAccele.
	/// </summary>
	private bool mScrollFlg;

	/// <summary>
	/// 反応させたい場所の中心座標
	///</summary>
	public Vector2 mEffectAreaCenter;
	/// <summary>
	/// Rebuilt from this component's own transform, not mScrollObj, plus mEffectAreaCenter. The
	/// touch area therefore stays with this object even when a different object is scrolled.
	/// </summary>
	private Vector3 mEffectAreaCenterBuf;

	/// <summary>
	/// 反応させたい場所の幅
	///</summary>
	public Vector2 mEffectAreaSize;
	/// <summary>
	/// The z size is forced to 0, so the touch test and the gizmo both use a flat rectangle.
	/// </summary>
	private Vector3 mEffectAreaSizeBuf;

	///デバッグ用の可視化する判定の色
	private Color mGizmosColor = new Color( 0.45f, 0.75f, 0.45f, 0.25f );
	private Color mGizmosWireColor = new Color( 0.55f, 0.95f, 0.55f, 1.0f );

	/// <summary>
	/// 範囲外フラグ
	///</summary>
	private int mOverFlg;

	/// <summary>
	///今どの位置にあるか
	///</summary>
	[SerializeField]
	private int mNowAnchorNo;

	/// <summary>
	///スクロールボタン無効距離
	///</summary>
	[Header("ボタン無効スクロール距離")]
	public readonly float BUTTON_INVALID_LENGTH = 50f;

	/// <summary>
	/// World position of mScrollObj at touch down. GetScrollLength, IsButtonInvalid and IsDidScroll
	/// all measure from it.
	/// </summary>
	private Vector3 mTouchDownObjPos;

	/// <summary>
	/// Seconds of coasting allowed after release when AUTO_SCROLL_FLG is set. A value of 0 or less
	/// stops the velocity at once on release.
	/// </summary>
	[SerializeField,Header("滑る時間")]
	private float AUTO_SLIDE_TIME = 3f;

	/// <summary>
	/// Affects only the editor gizmo in OnDrawGizmos; the touch test ignores it.
	/// </summary>
	[SerializeField]
	private bool SHOW_TOUCH_AREA = true;

	/// <summary>
	/// 慣性を発動
	/// </summary>
	private bool firstInertia = false;
	/// <summary>
	/// True for a single StateScrollCheck pass, when coasting first falls below speed 1, because
	/// each pass starts by clearing it. firstInertia stops it from firing twice in one scroll.
	/// </summary>
	public bool Inertia = false;

	/// <summary>
	/// Read-only view of the current per-pass velocity.
	/// </summary>
	public Vector3 Mag { get { return mAccele; } }

	[SerializeField, Header("繰り返しスクロールを有効")]
	private bool isRepeatScroll = false;

	/// <summary>
	/// Prefab that Init clones three times, as children of mScrollObj, when isRepeatScroll is set.
	/// </summary>
	[SerializeField,Header("繰り返すオブジェクト")]
	private GameObject repeatObject;

	/// <summary>
	/// Local x spacing between the three panels. Init places them at -repeatInterval, 0 and
	/// +repeatInterval.
	/// </summary>
	[Header("繰り返しの間隔")]
	[SerializeField]
	private float repeatInterval = 0f;	

	/// <summary>
	/// Slots ordered by x: [0] sits one interval before the centre, [1] at the centre and [2] one
	/// interval after. ReplaceRepeatObj rotates the references rather than renaming the objects.
	/// </summary>
	GameObject[] saveRepeatObj = new GameObject[3];

	/// <summary>
	/// Multicast delegate run after Init creates the panels and after every panel swap. Set
	/// replaces the list, Add appends to it and Reset clears it.
	/// </summary>
	Action callBackReplaceRepeatObj = null;

	// 繰り返しスクロールの方向
	private enum RepeatScrollDir
	{
		/// <summary>
		/// Only LEFT and RIGHT change the panels. TOP and DOWN are never produced in this class,
		/// and NONE makes ReplaceRepeatObj return at once.
		/// </summary>
		TOP = 0,
		DOWN,
		RIGHT,
		LEFT,
		NONE,
	};

	/// <summary>
	/// Actionを登録する。
	/// </summary>
	public void SetCallBackReplaceRepeatObj( Action _callBack )
	{
		callBackReplaceRepeatObj = _callBack;
	}
	/// <summary>
	/// Actionを追加する。
	/// </summary>
	public void AddCallBackReplaceRepeatObj( Action _callBack )
	{
		callBackReplaceRepeatObj += _callBack;
	}
	/// <summary>
	/// Actionをリセットする。
	/// </summary>
	public void ResetCallBackReplaceRepeatObj()
	{
		callBackReplaceRepeatObj = null;
	}

	// ----------------------------------------------------------------- 
	// 関数


	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		// 初期化
		base.Init();



		// mScrollObj must be set before Init to scroll another object, because everything below
		// reads from it.
		if (mScrollObj == null)
		{
			// 子クラスで初期化時にスクロール管理クラスを継承したオブジェクトを取得するように。
			mScrollObj = this.gameObject;
		}
		// The position at Init becomes one end of the range used by CheckScrollArea and
		// IsOutScrollArea, so the target must already sit at its start when Init runs.
		mStartPos = mScrollObj.transform.localPosition;


		// mEndAnchor may be null here. However, the clamping and bound checks read it directly for
		// every axis whose type is not NONE.
		if (mEndAnchor != null)
		{
			mEndPos = mEndAnchor.transform.localPosition;
		}

		mTouchFlg = false;
		mAutoScrollFlg = false;
		mDisableFlg = false;
		mScrollFlg = false;
		// StateScrollCheck becomes the current state of the base-class state machine.
		SetState( StateScrollCheck );
		// The buffer must match the anchor count because CheckClosestObj fills it index by index.
		// Each SetAutoScrollAnchor overload resizes it again.
		mAutoScrollAnchorBuf = new Vector3[mAutoScrollAnchor.Length];
		mOverFlg = 0;
		// Starting at anchor 0 is why Init hides panel [0] below: nothing comes before the first
		// anchor.
		mNowAnchorNo = 0;

		mTouchDownObjPos = mScrollObj.transform.position;

		if( isRepeatScroll == true )
		{
			for( int i = 0; i < saveRepeatObj.Length; i++ )
			{	
				// オブジェクトを生成する
				saveRepeatObj[i] = Instantiate( repeatObject,mScrollObj.transform );
				saveRepeatObj[i].transform.localPosition = new Vector3( 0, 0, -10f );
				// Panels sit at local z -10 and x = i*repeatInterval - repeatInterval. With an
				// interval of 640, that gives -640, 0 and 640.
				saveRepeatObj[i].transform.SetLocalPositionX(i*repeatInterval - repeatInterval );
				// Names are the slot index at creation. After a swap, a panel's name no longer
				// matches its slot.
				saveRepeatObj[i].name = i.ToString();
			}
			
			saveRepeatObj[0].SetActive(false);
			
			// Handlers must be registered before Init to receive this call for the initial layout.
			if( callBackReplaceRepeatObj != null )
				callBackReplaceRepeatObj.Invoke();
		}


	}

	/// <summary>
	/// スクロール判定
	/// </summary>
	public void StateScrollCheck()
	{
		// Returning here skips everything, including the slide timer and velocity decay, so a
		// disabled scroller freezes mid-coast. StateAutoScroll has no such check, so an auto
		// scroll that is already running still completes.
		if (mDisableFlg || mAllDisableFlg)
		{
			return;
		}
		
		Inertia = false;
		
		// スクロールの当たり判定
		if (TouchManager.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN))
		{
			// Refreshed on every pass where TouchManager reports DOWN, and before the area test.
			// The distance helpers therefore measure from here even for touches outside the area.
			mTouchDownObjPos = mScrollObj.transform.position;

			// The area is tested only while no touch is held, so a captured drag keeps control
			// even if the finger leaves the area.
			if (!mTouchFlg)
			{
				mEffectAreaCenterBuf.x = this.transform.position.x + mEffectAreaCenter.x;
				mEffectAreaCenterBuf.y = this.transform.position.y + mEffectAreaCenter.y;
				mEffectAreaCenterBuf.z = this.transform.position.z;
				mEffectAreaSizeBuf.x = mEffectAreaSize.x;
				mEffectAreaSizeBuf.y = mEffectAreaSize.y;
				mEffectAreaSizeBuf.z = 0f;

				if (TouchManager.Instance.CheckTouchInArea(mEffectAreaCenterBuf, mEffectAreaSizeBuf))
				{
					mTouchFlg = true;
				}
			}	   
		}

		// A drag becomes a scroll once both components of the movement reach
		// EFFECTIVE_NEED_LENGTH. With (10, 0), a move of (12, 3) starts it and a move of (8, 30)
		// does not.
		if (TouchManager.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.MOVE) && mTouchFlg && !mScrollFlg)
		{
			Vector2 move = TouchManager.Instance.MoveVec2Length();

			if ((move.x >= EFFECTIVE_NEED_LENGTH.x) && (TouchManager.Instance.MoveVec2Length().y >= EFFECTIVE_NEED_LENGTH.y))
			{
				mScrollFlg = true;
				firstInertia = false;
				// Local position at scroll start. CheckClosestObj measures how far the target has
				// travelled from here.
				mScrollObjPosBuf = mScrollObj.transform.localPosition;
			}
		}
	  
		// タッチを離した
		if (TouchManager.Instance.CheckTouchUp())
		{
			// With AUTO_SCROLL_FLG set, release arms anchor snapping and starts the coast timer.
			// Without it, the target simply coasts on mAccele.
			if (AUTO_SCROLL_FLG)
			{
				mAutoScrollFlg = true;
				
				if( AUTO_SLIDE_TIME <= 0f )
				{
					mAccele*=0;
				}else
				{
					mSlideTime = AUTO_SLIDE_TIME;
				}
			}
			mTouchFlg = false;
		}
		
		// The timer keeps counting down past zero on every pass, but it only matters while
		// mAutoScrollFlg is set.
		if( isUnTimeScale == true )
		{
			mSlideTime -= Time.unscaledDeltaTime;
		}else
		{
			mSlideTime -= Time.deltaTime;
		}
		
		if( mAutoScrollFlg == true )
		{
			if( (mSlideTime <= 0f) )
			{
				// Zeroing the velocity once the coast time runs out lets the anchor snap below
				// begin on the same pass.
				mAccele*=0;
			}
		}

		// While dragging, each scrolling axis takes this pass's pointer delta, clamped to
		// ±MAX_ACCEL. With MAX_ACCEL at 100, a delta of 140 becomes 100 and -140 becomes -100.
		// Axes left at NONE keep their previous value.
		if (mTouchFlg && mScrollFlg)
		{
			// 一定量指が動くとスクロールを開始
			if (mScrollTypeVertical == SCROLL_TYPE.UP || mScrollTypeVertical == SCROLL_TYPE.DOWN)
			{
				mAccele.y = TouchManager.Instance.GetMouseDeltaPos().y;

				if (mAccele.y > MAX_ACCEL)
				{
					mAccele.y = MAX_ACCEL;
				}
				else if (mAccele.y < -MAX_ACCEL)
				{
					mAccele.y = -MAX_ACCEL;
				}
			}

			if (mScrollTypeHorizon == SCROLL_TYPE.LEFT || mScrollTypeHorizon == SCROLL_TYPE.RIGHT)
			{
				mAccele.x = TouchManager.Instance.GetMouseDeltaPos().x;

				if (mAccele.x > MAX_ACCEL)
				{
					mAccele.x = MAX_ACCEL;
				}
				else if (mAccele.x < -MAX_ACCEL)
				{
					mAccele.x = -MAX_ACCEL;
				}
			}
			if (mScrollTypeDepth == SCROLL_TYPE.FAR || mScrollTypeDepth == SCROLL_TYPE.NEAR)
			{
				// Depth scrolling is driven by vertical pointer motion.
				mAccele.z = TouchManager.Instance.GetMouseDeltaPos().y;
				if (mAccele.z > MAX_ACCEL)
				{
					mAccele.z = MAX_ACCEL;
				}
				else if (mAccele.z < -MAX_ACCEL)
				{
					mAccele.z = -MAX_ACCEL;
				}
			}
		}
		
		// 徐々に加速度低下
		mAccele *= 0.9f;
		// The 0.9 factor above applies on every pass, dragging included. A release speed of 50
		// shrinks to 45, then 40.5, and drops under 1 after 38 passes. Translate moves the target
		// along its own local axes.
		mScrollObj.transform.Translate(mAccele);

		// スクロールを限界値に留める
		mScrollObj.transform.localPosition = CheckScrollArea(true);
		
		// The position was just clamped to the range widened by SCROLL_OVER_LENGTH. This stricter
		// check, with no margin and inclusive bounds, zeroes the velocity at or past either end.
		// While dragging, the next pass reloads mAccele from the pointer, so this only stops
		// coasting.
		if(IsOutScrollArea())
		{
			mAccele*=0;
		}

		if (!mTouchFlg && mScrollFlg)
		{
			if (mAutoScrollFlg)
			{
				// Snapping waits until the speed is at most 30 and compares only the x coordinate
				// with the current anchor.
				if (TouchManager.Instance.Length(Vector3.zero, mAccele) <= AUTO_SCROLL_CHECK_SPEED)
				{
					// Within AUTO_SCROLL_NEED_LENGTH of the current anchor, the target settles
					// back there. Otherwise it steps one anchor toward its side, clamped to the
					// array. For example, with anchors at x 0, -300 and -600, current anchor 0 and
					// need 100, x -150 goes to anchor 1 and x -50 returns to anchor 0.
					if (Mathf.Abs(mScrollObj.transform.localPosition.x - mAutoScrollAnchor[mNowAnchorNo].x) <= AUTO_SCROLL_NEED_LENGTH)
					{
						this.ForcingMove(mNowAnchorNo);
					}
					else
					{
						if (mScrollObj.transform.localPosition.x < mAutoScrollAnchor[mNowAnchorNo].x)
						{
							this.ForcingMove(Mathf.Max(0, Mathf.Min(mNowAnchorNo + 1, mAutoScrollAnchor.Length - 1)));
							
							
						}
						else
						{
							this.ForcingMove(Mathf.Min(mAutoScrollAnchor.Length - 1, Mathf.Max(mNowAnchorNo - 1, 0)));
						}
					}
				}
			}
			else
			{
				// With no over-scroll margin, the clamp above already keeps the position inside
				// the range, so the pull-back is skipped.
				if(SCROLL_OVER_LENGTH.magnitude  > 0f )
				{
					// Below speed 3, a tenth of AUTO_SCROLL_CHECK_SPEED, the target eases to the
					// position clamped without margin. Inside the range, that is the current
					// position, so StateAutoScroll ends on its first pass.
					if (TouchManager.Instance.Length(Vector3.zero, mAccele) <= AUTO_SCROLL_CHECK_SPEED*0.1f)
					{
						mAutoScrollPos = CheckScrollArea(false);
						SetState(StateAutoScroll);
					}
				}
				
				// Runs whatever the branch above did, so it can fire on the same pass that enters
				// StateAutoScroll.
				if (!firstInertia && (mAccele.magnitude < 1.0f) && !mTouchFlg)
				{
					Inertia = firstInertia = true;
					mScrollFlg = false;
					mAccele *= 0;
				}
			}
		}

	}


	/// <summary>
	/// 自動スクロール
	/// </summary>
	public void StateAutoScroll()
	{
		// Axes that do not scroll keep their current coordinates, so easing only changes the axes
		// that scroll.
		if (mScrollTypeVertical == SCROLL_TYPE.UP || mScrollTypeVertical == SCROLL_TYPE.DOWN)
		{
			mAutoScrollPos.x = mScrollObj.transform.localPosition.x;
			mAutoScrollPos.z = mScrollObj.transform.localPosition.z;
		}
		if (mScrollTypeHorizon == SCROLL_TYPE.LEFT || mScrollTypeHorizon == SCROLL_TYPE.RIGHT)
		{
			mAutoScrollPos.y = mScrollObj.transform.localPosition.y;
			mAutoScrollPos.z = mScrollObj.transform.localPosition.z;
		}
		if (mScrollTypeDepth == SCROLL_TYPE.FAR || mScrollTypeDepth == SCROLL_TYPE.NEAR)
		{
			mAutoScrollPos.x = mScrollObj.transform.localPosition.x;
			mAutoScrollPos.y = mScrollObj.transform.localPosition.y;
		}

		// Each pass closes a fraction of the remaining gap equal to AUTO_SCROLL_SPEED times delta
		// time. With speed 10 and 0.016 s, a 100-unit gap becomes 84, then 70.6. At speed 0 the
		// target never moves.
		if( isUnTimeScale == true )
		{
			mScrollObj.transform.localPosition = mScrollObj.transform.localPosition + (mAutoScrollPos - mScrollObj.transform.localPosition) * AUTO_SCROLL_SPEED * Time.unscaledDeltaTime;
		}else
		{
			mScrollObj.transform.localPosition = mScrollObj.transform.localPosition + (mAutoScrollPos - mScrollObj.transform.localPosition) * AUTO_SCROLL_SPEED * DELTA_TIME;	
		}

		// Once within 1 unit, the target snaps exactly onto the goal, and control returns to
		// StateScrollCheck with the scroll and velocity cleared.
		if (TouchManager.Instance.Length(mScrollObj.transform.localPosition, mAutoScrollPos) <= STOP_SCROLL_CHECK_LENGTH)
		{
			mScrollObj.transform.localPosition = mAutoScrollPos;
			mAutoScrollFlg = false;
			SetState(StateScrollCheck);
			mScrollFlg = false;
			mAccele *= 0;
		}
	}
	
	/// <summary>
	/// スクロールの減速条件に引っかかっているかの判定
	/// </summary>
	bool IsOutScrollArea()
	{
		// Rebuilt from zero on each call, so the bits describe only the latest position.
		mOverFlg = 0;
		
		TouchManager.Instance.mCalcVector3 = mScrollObj.transform.localPosition;
	
		// Reaching the end sets the bit opposite to the scroll type, and reaching the start sets
		// the scroll type's own bit. For UP, the end sets DOWN and the start sets UP. Comparisons
		// are inclusive, so right after Init the start bit is already set.
		if (mScrollTypeVertical == SCROLL_TYPE.UP)
		{
			if (mScrollObj.transform.localPosition.y >= mEndAnchor.transform.localPosition.y)
			{
				mOverFlg |= (int)SCROLL_TYPE.DOWN;
			}
			else if (mScrollObj.transform.localPosition.y <= mStartPos.y)
			{
				mOverFlg |= (int)SCROLL_TYPE.UP;
			}
		}
		else if (mScrollTypeVertical == SCROLL_TYPE.DOWN)
		{
			if (mScrollObj.transform.localPosition.y <= mEndAnchor.transform.localPosition.y)
			{
				mOverFlg |= (int)SCROLL_TYPE.UP;
			}
			else if (mScrollObj.transform.localPosition.y >= mStartPos.y)
			{
				mOverFlg |= (int)SCROLL_TYPE.DOWN;
			}
		}

		if (mScrollTypeHorizon == SCROLL_TYPE.LEFT)
		{
			if (mScrollObj.transform.localPosition.x <= mEndAnchor.transform.localPosition.x)
			{
				mOverFlg |= (int)SCROLL_TYPE.RIGHT;
			}
			else if (mScrollObj.transform.localPosition.x >= mStartPos.x)
			{
				mOverFlg |= (int)SCROLL_TYPE.LEFT;
			}
		}
		else if (mScrollTypeHorizon == SCROLL_TYPE.RIGHT)
		{
			if (mScrollObj.transform.localPosition.x >= mEndAnchor.transform.localPosition.x)
			{
				mOverFlg |= (int)SCROLL_TYPE.LEFT;
			}
			else if (mScrollObj.transform.localPosition.x <= mStartPos.x)
			{
				mOverFlg |= (int)SCROLL_TYPE.RIGHT;
			}
		}

		if (mScrollTypeDepth == SCROLL_TYPE.FAR)
		{
			if (mScrollObj.transform.localPosition.z >= mEndAnchor.transform.localPosition.z)
			{
				mOverFlg |= (int)SCROLL_TYPE.NEAR;
			}
			else if (mScrollObj.transform.localPosition.z <= mStartPos.z)
			{
				mOverFlg |= (int)SCROLL_TYPE.FAR;
			}
		}
		else if (mScrollTypeDepth == SCROLL_TYPE.NEAR)
		{
			if (mScrollObj.transform.localPosition.z <= mEndAnchor.transform.localPosition.z)
			{
				mOverFlg |= (int)SCROLL_TYPE.FAR;
			}
			else if (mScrollObj.transform.localPosition.z >= mStartPos.z)
			{
				mOverFlg |= (int)SCROLL_TYPE.NEAR;
			}
		}
		
		return mOverFlg != 0;
	}

	/// <summary>
	/// スクロールの座標を計算
	/// </summary>
	/// <param name="_overFlg">true: はみ出し量を許容する</param>
	Vector3 CheckScrollArea(bool _overFlg = false)
	{
		// The margin is copied into mScrollOverLength, which serves only as scratch for this call.
		if (_overFlg)
		{
			mScrollOverLength = SCROLL_OVER_LENGTH;
		}
		else
		{
			mScrollOverLength.x = 0f;
			mScrollOverLength.y = 0f;
			mScrollOverLength.z = 0f;
		}
		// The result starts as a copy of the position, so unclamped axes keep their values. It is
		// built in TouchManager's shared mCalcVector3, and because Vector3 is a struct, the caller
		// receives its own copy.
		TouchManager.Instance.mCalcVector3 = mScrollObj.transform.localPosition;

	  
		// Each scrolling axis is clamped into [start - margin, end + margin] for UP, RIGHT and
		// FAR, and into [end - margin, start + margin] for DOWN, LEFT and NEAR. For UP with start
		// 0, end 500 and margin 50, 560 becomes 550 and -80 becomes -50.
		if (mScrollTypeVertical == SCROLL_TYPE.UP)
		{
			if (mScrollObj.transform.localPosition.y > mEndAnchor.transform.localPosition.y + mScrollOverLength.y )
			{
				TouchManager.Instance.mCalcVector3.y = mEndAnchor.transform.localPosition.y + mScrollOverLength.y;
			}
			else if (mScrollObj.transform.localPosition.y < mStartPos.y - mScrollOverLength.y)
			{
				TouchManager.Instance.mCalcVector3.y = mStartPos.y - mScrollOverLength.y;
			}
		}
		else if (mScrollTypeVertical == SCROLL_TYPE.DOWN)
		{
			if (mScrollObj.transform.localPosition.y < mEndAnchor.transform.localPosition.y - mScrollOverLength.y )
			{
				TouchManager.Instance.mCalcVector3.y = mEndAnchor.transform.localPosition.y - mScrollOverLength.y;
			}
			else if (mScrollObj.transform.localPosition.y > mStartPos.y + mScrollOverLength.y)
			{
				TouchManager.Instance.mCalcVector3.y = mStartPos.y + mScrollOverLength.y;
			}
		}

		if (mScrollTypeHorizon == SCROLL_TYPE.LEFT)
		{
			if (mScrollObj.transform.localPosition.x < mEndAnchor.transform.localPosition.x - mScrollOverLength.x )
			{
				TouchManager.Instance.mCalcVector3.x = mEndAnchor.transform.localPosition.x - mScrollOverLength.x;
			}
			else if (mScrollObj.transform.localPosition.x > mStartPos.x + mScrollOverLength.x)
			{
				TouchManager.Instance.mCalcVector3.x = mStartPos.x + mScrollOverLength.x;
			}
		}
		else if (mScrollTypeHorizon == SCROLL_TYPE.RIGHT)
		{
			if (mScrollObj.transform.localPosition.x > mEndAnchor.transform.localPosition.x + mScrollOverLength.x )
			{
				TouchManager.Instance.mCalcVector3.x = mEndAnchor.transform.localPosition.x + mScrollOverLength.x;
			}
			else if (mScrollObj.transform.localPosition.x < mStartPos.x - mScrollOverLength.x)
			{
				TouchManager.Instance.mCalcVector3.x = mStartPos.x - mScrollOverLength.x;
			}
		}

		if (mScrollTypeDepth == SCROLL_TYPE.FAR)
		{
			if (mScrollObj.transform.localPosition.z > mEndAnchor.transform.localPosition.z + mScrollOverLength.z )
			{
				TouchManager.Instance.mCalcVector3.z = mEndAnchor.transform.localPosition.z + mScrollOverLength.z;
			}
			else if (mScrollObj.transform.localPosition.z < mStartPos.z - mScrollOverLength.z)
			{
				TouchManager.Instance.mCalcVector3.z = mStartPos.z - mScrollOverLength.z;
			}
		}
		else if (mScrollTypeDepth == SCROLL_TYPE.NEAR)
		{
			if (mScrollObj.transform.localPosition.z < mEndAnchor.transform.localPosition.z - mScrollOverLength.z )
			{
				TouchManager.Instance.mCalcVector3.z = mEndAnchor.transform.localPosition.z - mScrollOverLength.z;
			}
			else if (mScrollObj.transform.localPosition.z > mStartPos.z + mScrollOverLength.z)
			{
				TouchManager.Instance.mCalcVector3.z = mStartPos.z + mScrollOverLength.z;
			}
		}

		return TouchManager.Instance.mCalcVector3;
	}

	/// <summary>
	/// 終端位置を設定
	/// </summary>
	public void SetEndAnchor(Vector3 _pos)
	{
		// The bound checks read this anchor's live position on every pass, so a new end applies
		// immediately without calling Init again. mEndAnchor must be assigned.
		mEndAnchor.transform.localPosition = _pos;
	}
	
	/// <summary>
	/// 自動スクロール用のアンカー生成
	/// </summary>
	/// <param name="_checkObj">対象オブジェクト</param>
	public void SetAutoScrollAnchor(Transform[] _checkObj)
	{
		// Positions are copied at call time, so later moves of those transforms do not change the
		// anchors. mNowAnchorNo is left as it is.
		mAutoScrollAnchor = new Vector3[_checkObj.Length];
		mAutoScrollAnchorBuf = new Vector3[mAutoScrollAnchor.Length];
		for (int i = 0; i < mAutoScrollAnchor.Length; i++)
		{
			mAutoScrollAnchor[i] = _checkObj[i].localPosition;
		}
	}

	/// <summary>
	/// 自動スクロール用のアンカー生成
	/// </summary>
	/// <param name="_checkPos">対象座標</param>
	public void SetAutoScrollAnchor(Vector3[] _checkPos)
	{
		mAutoScrollAnchor = new Vector3[_checkPos.Length];
		mAutoScrollAnchorBuf = new Vector3[mAutoScrollAnchor.Length];
		for (int i = 0; i < mAutoScrollAnchor.Length; i++)
		{
			mAutoScrollAnchor[i] = _checkPos[i];
		}
	}

	/// <summary>
	/// 自動スクロール用のアンカー生成
	/// </summary>
	/// <param name="_checkPos">対象座標</param>
	/// <param name="_num">アンカー数</param>
	public void SetAutoScrollAnchor(Vector3[] _checkPos, int _num)
	{
		// Copies only the first _num entries, so _checkPos must hold at least that many.
		mAutoScrollAnchor = new Vector3[_num];
		mAutoScrollAnchorBuf = new Vector3[_num];
		for (int i = 0; i < mAutoScrollAnchor.Length; i++)
		{
			mAutoScrollAnchor[i] = _checkPos[i];
		}
	}

	/// <summary>
	/// 自動スクロールアンカー取得
	/// </summary>
	public Vector3[] GetAutoScrollAnchor()
	{
		// Returns the live array, so edits made through it directly change snapping, ForcingMove
		// and DirectMove.
		return mAutoScrollAnchor;
	}

	/// <summary>
	/// 添え字指定で自動スクロールの座標取得
	/// </summary>
	public Vector3 GetAutoScrollAnchor(int _no)
	{
		return mAutoScrollAnchor[_no];
	}
	 

	/// <summary>
	/// 一番近いスクロール位置取得
	/// </summary>
	public Vector3 CheckClosestObj()
	{
		// 一度アンカーをバックアップとして引っ張ってくる
		int minNo = 0;
		// On this first pass, minNo becomes the anchor nearest the target, and ties go to the
		// later index because of >=. The final return needs at least one anchor.
		for (int i = 0; i < mAutoScrollAnchor.Length; i++)
		{
			if (TouchManager.Instance.Length(mAutoScrollAnchor[minNo], mScrollObj.transform.localPosition) >= TouchManager.Instance.Length(mAutoScrollAnchor[i], mScrollObj.transform.localPosition))
			{
				minNo = i;
			}

			// The buffer holds each anchor with its non-scrolling axes replaced by the current
			// position. Those axes therefore add nothing to the distance and direction tests
			// below.
			mAutoScrollAnchorBuf [i] = mAutoScrollAnchor[i];
			if (mScrollTypeVertical == SCROLL_TYPE.NONE)
			{
				mAutoScrollAnchorBuf [i].y = mScrollObj.transform.localPosition.y;
			}
			if (mScrollTypeHorizon == SCROLL_TYPE.NONE)
			{
				mAutoScrollAnchorBuf [i].x = mScrollObj.transform.localPosition.x;
			}
			if (mScrollTypeDepth == SCROLL_TYPE.NONE)
			{
				mAutoScrollAnchorBuf [i].z = mScrollObj.transform.localPosition.z;
			}
		}
		
		// 指を離していなければ.十分な速さが無いと計算しない
		if(TouchManager.Instance.Length(mScrollObjPosBuf,mScrollObj.transform.localPosition)>=TouchManager.Instance.Length(TouchManager.Instance.MoveDir()) )
		{
			// The direction refinement runs only if two conditions hold: the target has moved from
			// mScrollObjPosBuf at least the length of MoveDir(), and the drag along a scrolling
			// axis reaches AUTO_SCROLL_NEED_LENGTH. Otherwise, the first-pass nearest anchor is
			// kept.
			if((mScrollTypeHorizon != SCROLL_TYPE.NONE && TouchManager.Instance.MoveVec2Length().x>=AUTO_SCROLL_NEED_LENGTH)
			   ||(mScrollTypeVertical != SCROLL_TYPE.NONE && TouchManager.Instance.MoveVec2Length().y>= AUTO_SCROLL_NEED_LENGTH) )
			{
				//一度配列をソートして現在座標からの近さ順にする.
				for (int i = 0; i < mAutoScrollAnchorBuf.Length; i++)
				{
					// Bubble sort puts the farthest entries first and the nearest last. Afterwards
					// the buffer indices no longer line up with mAutoScrollAnchor, which is why
					// the final lookup matches by value.
					for (int j=0;j<mAutoScrollAnchorBuf.Length-1;j++)
					{
						if ( TouchManager.Instance.Length(mAutoScrollAnchorBuf [j], mScrollObj.transform.localPosition) < TouchManager.Instance.Length(mAutoScrollAnchorBuf [j+1], mScrollObj.transform.localPosition) )
						{
							// mCalcVector3 is borrowed as the swap temporary.
							TouchManager.Instance.mCalcVector3 = mAutoScrollAnchorBuf[j];
							mAutoScrollAnchorBuf [j] = mAutoScrollAnchorBuf[j+1];
							mAutoScrollAnchorBuf [j+1] = TouchManager.Instance.mCalcVector3;
						}
					}
				}
				


				// The reversed MoveDir is compared, through TouchManager.Length, with each entry's
				// DirVec3 against the current position, and ties go to the later, nearer entry.
				// minNo still starts from the first-pass index, which now points into the sorted
				// buffer.
				TouchManager.Instance.mCalcVector3 = -TouchManager.Instance.MoveDir();
				// 指の動いている方向に応じて比較する対象を限定する
				for (int i = 0; i < mAutoScrollAnchorBuf.Length; i++)
				{
					if (TouchManager.Instance.Length(TouchManager.Instance.mCalcVector3, TouchManager.Instance.DirVec3(mAutoScrollAnchorBuf [i], mScrollObj.transform.localPosition)) <= TouchManager.Instance.Length(TouchManager.Instance.mCalcVector3, TouchManager.Instance.DirVec3(mAutoScrollAnchorBuf [minNo], mScrollObj.transform.localPosition)))
					{
						minNo = i;
					}
				}
			}
		}

	
		// Maps the chosen entry back to an anchor index by Vector3 equality, so that anchor's
		// non-scrolling axes must also match the current position. With duplicate anchor
		// positions, several indices can match, and each one runs this block.
		for (int i = 0; i < mAutoScrollAnchor.Length; i++)
		{
			if (mAutoScrollAnchor[i] == mAutoScrollAnchorBuf [minNo] && mNowAnchorNo != i)
			{
				int saveNo = mNowAnchorNo;
				
				mNowAnchorNo = i;
				Debug.Log("Progress");
				// 移動した座標が設定した値を上回った場合のタイミングで差し替えを行う
				if (TouchManager.Instance.MoveDir().x > 0)
				{
					// A single call may move the current anchor by at most one step in the drag
					// direction; the panels are swapped for that clamped anchor.
					if( mNowAnchorNo < saveNo - 1)
					{
						mNowAnchorNo = saveNo - 1;
					}
					
					// Dragging toward +x swaps the panels LEFT, and dragging toward -x swaps them
					// RIGHT. With a zero x direction, the index changes but no swap happens.
					ReplaceRepeatObj(RepeatScrollDir.LEFT);
				}
				else if (TouchManager.Instance.MoveDir().x < 0)
				{
					if( mNowAnchorNo > saveNo + 1)
					{
						mNowAnchorNo = saveNo + 1;
					}
					
					ReplaceRepeatObj(RepeatScrollDir.RIGHT);
				}
			}
		}
		
		// Returns the chosen buffer position; it is not re-derived from the clamped mNowAnchorNo.
		return mAutoScrollAnchorBuf[minNo];
	}

	/// <summary>
	/// 好きな位置にスクロールさせる
	/// </summary>
	/// <param name="_pos">スクロールさせる位置</param>
	public void ForcingMove(Vector3 _pos)
	{
		// Unlike the index overload, this leaves mNowAnchorNo and the repeat panels untouched.
		mAutoScrollPos = _pos;
		SetState(StateAutoScroll);

	}

	/// <summary>
	/// アンカー指定して強制スクロールさせる
	/// </summary>
	/// <param name="_anchorNo">スクロールさせるアンカー指定</param>
	public void ForcingMove(int _anchorNo)
	{
		// Direction comes only from comparing indices: a lower target index is LEFT, a higher one
		// RIGHT, and the same index NONE, which skips the swap.
		RepeatScrollDir dir = RepeatScrollDir.NONE;
		// とりあえず繰り返しスクロールを左右に動くことしか考えてないのでその方向性
		if( mNowAnchorNo != _anchorNo )
		{
			if( mNowAnchorNo > _anchorNo )
			{
				dir = RepeatScrollDir.LEFT;
			}else
			{
				dir = RepeatScrollDir.RIGHT;
			}
		}
		
		// Takes the anchor's full coordinates, and StateAutoScroll then replaces its non-scrolling
		// axes with the current ones. _anchorNo must be a valid index.
		mAutoScrollPos = mAutoScrollAnchor[_anchorNo];
		// Updated before ReplaceRepeatObj so that its end-of-range checks see the new index.
		mNowAnchorNo = _anchorNo;
		SetState(StateAutoScroll);

		// 繰り返しするならオブジェクト入れ替え
		if( isRepeatScroll == true )
		{
			ReplaceRepeatObj(dir);
		}
	}

	/// <summary>
	/// アンカー指定して即座に移動させる
	/// </summary>
	/// <param name="_anchorNo">移動させるアンカー指定</param>
	public void DirectMove(int _anchorNo)
	{
		// Jumps at once, without a state change or a panel swap. If StateAutoScroll is running,
		// its target now equals the position, so it ends on its next pass.
		mAutoScrollPos = mAutoScrollAnchor[_anchorNo];
		mNowAnchorNo = _anchorNo;
		
		mScrollObj.transform.localPosition = mAutoScrollPos;
	}


	/// <summary>
	/// 指定した分座標移動
	/// </summary>
	/// <param name="_add"></param>
	public void AddPos(Vector3 _add)
	{
		// These position helpers write through transform extension methods without clamping. The
		// next StateScrollCheck pass clamps the result unless scrolling is disabled.
		mScrollObj.transform.AddLocalPosition( _add.x , _add.y , _add.z );
	}

	/// <summary>
	/// 指定座標をセット(X)
	/// </summary>
	public void SetPosX(float _value)
	{
		mScrollObj.transform.SetLocalPositionX( _value );
	}

	/// <summary>
	/// 指定座標をセット(Y)
	/// </summary>
	public void SetPosY(float _value)
	{
		mScrollObj.transform.SetLocalPositionY( _value );
	}

	/// <summary>
	/// 指定座標をセット(Z)
	/// </summary>
	public void SetPosZ(float _value)
	{
		mScrollObj.transform.SetLocalPositionZ( _value );
	}

	/// <summary>
	/// 指定した値に挿げ替える
	/// </summary>
	public void SetPos(float _x, float _y, float _z)
	{
		mScrollObj.transform.localPosition = new Vector3( _x , _y , _z );
	}

	/// <summary>
	/// 指定した分座標移動(X)
	/// </summary>
	public void AddPosX(float _value)
	{
		mScrollObj.transform.AddLocalPositionX( _value );
	}

	/// <summary>
	/// 指定した分座標移動(Y)
	/// </summary>
	public void AddPosY(float _value)
	{
		mScrollObj.transform.AddLocalPositionY( _value );
	}

	/// <summary>
	/// 指定した分座標移動(Z)
	/// </summary>
	public void AddPosZ(float _value)
	{
		mScrollObj.transform.AddLocalPositionZ( _value );
	}

	/// <summary>
	/// 指定した分座標移動
	/// </summary>
	public void AddPos(float _addX, float _addY, float _addZ)
	{
		mScrollObj.transform.AddLocalPosition( _addX , _addY , _addZ );
	}

	/// <summary>
	/// スクローラブルにするかしないか
	/// </summary>
	/// <param name="_flg">true: 動けない, false: 動ける</param>
	public void SetDisableFlg(bool _flg)
	{
		mDisableFlg = _flg;
	}
	/// <summary>
	/// Static, so one call affects every ScrollManager; each instance's own flag still applies on
	/// top.
	/// </summary>
	public static void SetAllDisableFlg(bool _flg)
	{
		mAllDisableFlg = _flg;
	}
	
	/// <summary>
	/// ScrollFlgをスクリプトから調べる
	/// </summary>
	public bool GetScrollFlg()
	{
		return mScrollFlg;
	}

	/// <summary>
	///スクロールが向こう側にかかったかのフラグをスクリプトから調べる
	///</summary>
	public bool IsOverScroll(SCROLL_TYPE _flg)
	{
		// Tests bits from the last IsOutScrollArea call. With mScrollTypeVertical set to UP,
		// IsOverScroll(SCROLL_TYPE.UP) is true at or below the start. Passing NONE always returns
		// false.
		return ((mOverFlg & (int)_flg) != 0) ;
	}
   
	public int GetOverScrollFlg()
	{
		// Raw mask. For example, a vertical UP scroll at its end and a horizontal LEFT scroll at
		// its start give 4 | 8 = 12.
		return mOverFlg;
	}

	/// <summary>
	/// 今スクロールがどのアンカーにいるかを取得する。
	/// </summary>
	/// <returns>アンカーNo</returns>
	public int GetNowAnchorNo()
	{
		return mNowAnchorNo;
	}

	/// <summary>
	/// Draws the touch area in the editor, computed the same way as in StateScrollCheck. It
	/// overwrites the shared buffers, which StateScrollCheck rebuilds before each use.
	/// </summary>
	void OnDrawGizmos()
	{
		if (SHOW_TOUCH_AREA)
		{
			mEffectAreaCenterBuf.x = this.transform.position.x + mEffectAreaCenter.x;
			mEffectAreaCenterBuf.y = this.transform.position.y + mEffectAreaCenter.y;
			mEffectAreaCenterBuf.z = this.transform.position.z;
			mEffectAreaSizeBuf.x = mEffectAreaSize.x;
			mEffectAreaSizeBuf.y = mEffectAreaSize.y;
			mEffectAreaSizeBuf.z = 0f;
			Gizmos.color = mGizmosColor;
			Gizmos.DrawCube(mEffectAreaCenterBuf, mEffectAreaSizeBuf);

			Gizmos.color = mGizmosWireColor;
			Gizmos.DrawWireCube(mEffectAreaCenterBuf, mEffectAreaSizeBuf);
		}
	}

	/// <summary>
	/// どれくらい指がスクロールしたかを取得する
	/// </summary>
	public float GetScrollLength()
	{
		// World-space distance from where the target was on the last touch-down pass.
		return TouchManager.Instance.Length(mTouchDownObjPos, mScrollObj.transform.position);
	}

	/// <summary>
	/// ボタンを無効にする距離までスクロールしたかどうか
	/// </summary>
	/// <returns><c>true</c>, if button invalid was ised, <c>false</c> otherwise.</returns>
	public bool IsButtonInvalid()
	{
		// BUTTON_INVALID_LENGTH is readonly, so this threshold stays 50 unless it is changed in
		// code.
		return TouchManager.Instance.Length(mTouchDownObjPos, mScrollObj.transform.position) >= BUTTON_INVALID_LENGTH;
	}
	
	/// <summary>
	/// スクロールしたかどうか
	/// </summary>
	public bool IsDidScroll()
	{
		// Same measure with a fixed 30-unit threshold, so it turns true before IsButtonInvalid
		// does.
		return TouchManager.Instance.Length(mTouchDownObjPos, mScrollObj.transform.position) >= 30f;
	}

	public bool gsIsUnTimeScale{ get{ return isUnTimeScale;} set{ isUnTimeScale = value;}}
	
	void ReplaceRepeatObj( RepeatScrollDir _dir )
	{
		if( isRepeatScroll == false || _dir == RepeatScrollDir.NONE  ) return;
			
		// オブジェクトをバックアップして入れ替え
		GameObject[] boxObj = new GameObject[3];
		// The copy keeps the old order while the slots are rewritten.
		boxObj[0] = saveRepeatObj[0];
		boxObj[1] = saveRepeatObj[1];
		boxObj[2] = saveRepeatObj[2];
		
		// All three panels are reactivated first, so a panel hidden at an end reappears after any
		// swap.
		for( int i = 0; i < saveRepeatObj.Length; i++ )
		{
			saveRepeatObj[i].SetActive(true);
		}
		
		// LEFT moves the rightmost panel three intervals left so it becomes the new leftmost. With
		// interval 640, panels at -640, 0 and 640 become -1280, -640 and 0. At anchor 0 or below,
		// the new left panel is hidden.
		if( _dir == RepeatScrollDir.LEFT )
		{
			
			// 3番を手前に持ってくる
			saveRepeatObj[2].transform.AddLocalPositionX(repeatInterval * 3f * -1f);
			saveRepeatObj[0] = boxObj[2];
			saveRepeatObj[1] = boxObj[0];
			saveRepeatObj[2] = boxObj[1];
			
			if( mNowAnchorNo <= 0 )
			{
				saveRepeatObj[0].SetActive(false);
			}
		}else
		if( _dir == RepeatScrollDir.RIGHT )
		{
			// 1番を奥に持っていく
			saveRepeatObj[0].transform.AddLocalPositionX(repeatInterval * 3f);
			// RIGHT mirrors this: the leftmost panel moves three intervals right, from -640 to
			// 1280, so the slots hold 0, 640 and 1280. At the last anchor, the new right panel is
			// hidden.
			saveRepeatObj[0] = boxObj[1];
			saveRepeatObj[1] = boxObj[2];
			saveRepeatObj[2] = boxObj[0];
			
			if( mNowAnchorNo >= mAutoScrollAnchor.Length - 1 )
			{
				saveRepeatObj[2].SetActive(false);
			}
		}
		
		if( callBackReplaceRepeatObj != null )
			callBackReplaceRepeatObj.Invoke();
	}
	
	public GameObject[] GetRepeatObj()
	{
		// Returns the live slot array, whose order changes on every swap.
		return saveRepeatObj;
	}
}
