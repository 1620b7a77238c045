/*
 * Runs a per-object state machine. SetState stores an optional one-shot init function, a state
 * function and a start delay, and Update runs them each frame unless the shared pause level is
 * GAME or higher. OnEnable resets everything through the virtual Init.
 */
using UnityEngine;

/// <summary>
/// 状態関数を切り替えて動かす基底クラス。ポーズレベルは全インスタンス共通。
/// </summary>
public class StateBaseClass : MonoBehaviourExtension
{
	public enum PAUSE_LEVEL
	{
		NONE,
		GAME,
		ALL,
	}

	public delegate void StateFunc();

	private static PAUSE_LEVEL mPauseLevel = PAUSE_LEVEL.NONE;
	/// <summary>ポーズ前の時間の速さ</summary>
	private static float mTimeScale = 1f;

	private StateFunc mStateInit;
	private StateFunc mState;
	/// <summary>状態開始からの経過時間</summary>
	protected float mStateTime;
	/// <summary>状態を開始するまでの待ち時間</summary>
	protected float mIntervalTime;

	/// <summary>
	/// ポーズレベルを設定する。GAME以上の間は時間を止め、解除で止める前の速さに戻す。
	/// </summary>
	public static void SetPauseFlg(PAUSE_LEVEL _level)
	{
		// Only crossing the GAME boundary touches timeScale. With timeScale 0.5, going from NONE
		// to GAME saves 0.5 and sets 0, GAME to ALL changes nothing, and ALL to NONE restores 0.5.
		if (_level >= PAUSE_LEVEL.GAME && mPauseLevel < PAUSE_LEVEL.GAME)
		{
			mTimeScale = Time.timeScale;
			Time.timeScale = 0f;
		}
		else if (_level < PAUSE_LEVEL.GAME && mPauseLevel >= PAUSE_LEVEL.GAME)
		{
			Time.timeScale = mTimeScale;
		}
		mPauseLevel = _level;
	}

	public static bool CheckPauseFlg(PAUSE_LEVEL _level)
	{
		return mPauseLevel >= _level;
	}

	/// <summary>ポーズ中は0になるフレーム時間</summary>
	protected float DELTA_TIME
	{
		get { return CheckPauseFlg(PAUSE_LEVEL.GAME) ? 0f : Time.deltaTime; }
	}

	/// <summary>
	/// 有効になるたびに初期化する
	/// </summary>
	protected void OnEnable()
	{
		Init();
	}

	public virtual void Init()
	{
		mStateInit = null;
		mState = null;
		mStateTime = 0f;
		mIntervalTime = 0f;
	}

	/// <summary>
	/// 初期化関数と状態関数を登録する。初期化関数は待ち時間の後に一度だけ呼ばれる。
	/// </summary>
	public void SetState(StateFunc _init, StateFunc _state, float _interval = 0f)
	{
		mStateInit = _init;
		mState = _state;
		mStateTime = 0f;
		mIntervalTime = _interval;
	}

	/// <summary>
	/// 状態関数を登録する。_isExec なら登録したその場で一度実行する。
	/// </summary>
	public void SetState(StateFunc _state, float _interval = 0f, bool _isExec = false)
	{
		SetState(null, _state, _interval);
		// Runs at once only when there is no delay; with a delay the state first runs from Update.
		if (_isExec && _state != null && mIntervalTime <= 0f)
		{
			_state();
		}
	}

	public bool IsState(StateFunc _state)
	{
		return mState == _state;
	}

	protected void Update()
	{
		if (CheckPauseFlg(PAUSE_LEVEL.GAME))
		{
			return;
		}
		if (mIntervalTime > 0f)
		{
			// The delay uses scaled time and takes up the whole frame. With 0.05 s and 0.02 s
			// frames it counts down for three frames, and the state first runs on the fourth.
			mIntervalTime -= Time.deltaTime;
			return;
		}
		if (mStateInit != null)
		{
			StateFunc init = mStateInit;
			// Cleared before the call, so an init that calls SetState with a new init keeps that
			// one.
			mStateInit = null;
			init();
		}
		if (mState != null)
		{
			mState();
			// Added after the call, so mStateTime is 0 during the first run.
			mStateTime += Time.deltaTime;
		}
	}
}
