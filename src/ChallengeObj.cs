/*
 * Drives a physics stage object as a StateBaseClass state machine. Init must run first: it fetches
 * the Rigidbody, applies the optional centre of mass and enters StateStopCheck. StateStopCheck
 * watches speed and a play timer and moves to StateStop once the object is slow or the time limit
 * runs out. StateStop goes back to checking when the object moves again or when the ball is ready
 * to serve. Floor contact moves it into StateDrop. Contacts with ball, object or target, plus
 * tipping over, set Scene_Challenge.isStageOnceFailed according to the inspector flags.
 */
using UnityEngine;

/// <summary>
/// ステージオブジェクト
/// </summary>
public class ChallengeObj : StateBaseClass {

	/// <summary>
	/// 強制停止時間
	/// </summary>
	[SerializeField, Header("強制停止時間")]
	private float STOP_LIMIT_TIME = 4f;
	/// <summary>
	/// 倒れたと判定する角度
	/// </summary>
	[SerializeField, Header("倒れたと判定する角度")]
	private Vector3 FALL_CHECK_ROT = new Vector3(45f,0f,45f);
	/// <summary>
	/// 加算値
	/// </summary>
	[SerializeField, Header("加算値")]
	private int ADD_VALUE = 1;

    /// <summary>
    /// 落下NG
    /// </summary>
    [SerializeField, Header("落下NG")]
    public bool IS_DROP_NG;

	/// <summary>
	/// ボール接触NG
	/// </summary>
	[Header("ボール接触NG")]
	[SerializeField]
	private bool IS_BALL_HIT_NG;
	/// <summary>
	/// オブジェクト接触NG
	/// </summary>
	[SerializeField, Header("オブジェクト接触NG")]
	private bool IS_OBJ_HIT_NG;
	/// <summary>
	/// 転倒NG
	/// </summary>
	[SerializeField, Header("転倒NG")]
	private bool IS_FALL_NG;
	/// <summary>
	/// 初期回転値
	/// </summary>
	private Vector3 defRot;

    /// <summary>
    /// ゲーム開始から移動する
    /// </summary>
    [SerializeField, Header("ゲームが開始してから移動する")]
    private bool IS_MOVING_ONCE_GAME_START;
    /// <summary>
    /// ゲーム開始から移動したか
    /// </summary>
    private bool IsMovingOnceGameStart;

	/// <summary>
	/// リジットボディ
	/// </summary>
	private Rigidbody rigid;

	/// <summary>
	/// 重心移動アンカー
	/// </summary>
	[SerializeField, Header("重心")]
	private Transform centerOfMassAnchor;

	/// <summary>
	/// 停止制限時間
	/// </summary>
	private float stopLimitTime;
	/// <summary>
	/// 停止制限時間起動中
	/// </summary>
	private bool isStopLimitTime;
    /// <summary>
    /// 直接停止
    /// </summary>
    private bool isDirectStop;
    /// <summary>
    /// 停止とする速度
    /// </summary>
    private readonly float STOP_SPEED = 0.1f;
    /// <summary>
    /// 落下
    /// </summary>
    private bool isDrop;
    /// <summary>
    /// ボール接触
    /// </summary>
    private bool isBallHit;
	/// <summary>
	/// ボール接触リセット
	/// </summary>
	public void ResetBallHit() {
		// Clears the flag that OnCollisionEnter sets when the ball touches this object and
		// ball-hit NG is off.
		isBallHit = false;
	}
	/// <summary>
	/// リジットボディを返す
	/// </summary>
	public Rigidbody Rigid {
		get{ return rigid; }
	}

	// ===========================================================

	public override void Init () {
		base.Init();
		rigid = GetComponent<Rigidbody> ();
		if(centerOfMassAnchor != null){
			// The anchor's localPosition is used directly as the body-space centre of mass.
			rigid.centerOfMass = centerOfMassAnchor.localPosition;
		}
		// The upright reference rotation is recorded here, before any physics moves the object.
		defRot = transform.GetNegativeNumberRotation ();
		STATE_STOP_CHECK ();
	}
		
	// ===========================================================

	/// <summary>
	/// 停止状態チェックステート
	/// </summary>
	public void STATE_STOP_CHECK(){
		SetState (StateStopCheck, 0f, false);
	}

	/// <summary>
	/// 停止状態チェックステート
	/// </summary>
	private void StateStopCheck(){
        // A one-time release of a kinematic object once the game starts. StateStop repeats the
        // same check, so the release happens whichever state is current.
        if(IS_MOVING_ONCE_GAME_START && !IsMovingOnceGameStart && Scene_Challenge.isGameStart){
            IsMovingOnceGameStart = true;
            rigid.isKinematic = false;
            rigid.useGravity = true;
        }
		// 停止制限時間確認
		if(SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsServeStandby() ||
			SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStandby()){
			// While the ball waits to serve or stands by, the timer stays at zero and the
			// forced-stop mark is cleared, so the limit only counts time in play.
			isDirectStop = false;
			stopLimitTime = 0f;
		}else if(stopLimitTime >= STOP_LIMIT_TIME){
			// After STOP_LIMIT_TIME seconds of play (4 by default) the object is forced into
			// StateStop and marked as a direct stop, so movement alone cannot wake it.
			isDirectStop = true;
            SetState(StateStopInit, StateStop, 0f);
		}else{
			stopLimitTime += Time.deltaTime;
		}
		// 速度が下回ったら停止状態へ
		if(rigid.isKinematic || CalcManager.Length(CalcManager.mVector3Zero, rigid.velocity) <= STOP_SPEED && 
            CalcManager.Length(CalcManager.mVector3Zero, rigid.angularVelocity) <= STOP_SPEED * 0.5f){
			// && binds tighter than ||, so a kinematic body always counts as stopped. Otherwise
			// linear speed must be at most 0.1 and angular speed at most 0.05.
			SetState (StateStopInit, StateStop, 0f);
		}

        // 転倒NG
        if (IS_FALL_NG && IsFall()){
            // Fall NG is only tested while in StateStopCheck, once per frame.
            Scene_Challenge.isStageOnceFailed = true;
        }
	}

	/// <summary>
	/// ストップ状態か？
	/// </summary>
	/// <returns>ストップ状態か？</returns>
	public bool IsStopCheck(){
		// True while the object is still being watched for motion, not once it has stopped.
		return IsState (StateStopCheck);
	}


	/// <summary>
	/// 停止状態入り
	/// </summary>
	private void StateStopInit(){

	}

	/// <summary>
	/// 停止状態
	/// </summary>
	private void StateStop(){

        if (IS_MOVING_ONCE_GAME_START && !IsMovingOnceGameStart && Scene_Challenge.isGameStart){
            IsMovingOnceGameStart = true;
            rigid.isKinematic = false;
            rigid.useGravity = true;
        }

        // 強制停止以上ならば確認ステートへ
        if (stopLimitTime >= STOP_LIMIT_TIME){

			// After a forced stop the object stays stopped until the ball reaches serve standby.
			// That resets the timer and resumes checking for the next shot.
			if(SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsServeStandby()){
				stopLimitTime = 0f;
				isDirectStop = false;
				SetState (StateStopCheck, 0f, false);
			}
			return;
		}
		// 速度が上回ったら動く状態へ
        if (CalcManager.Length (CalcManager.mVector3Zero, rigid.velocity) > STOP_SPEED || 
            CalcManager.Length(CalcManager.mVector3Zero, rigid.angularVelocity) > STOP_SPEED * 0.5f)
        {

            // 強制ストップをしていなかったら
			if(!isDirectStop && !rigid.isKinematic){
				// Only a natural stop wakes up here; forced-stopped or kinematic objects stay in
				// StateStop even while they move.
				SetState (StateStopCheck, 0f, false);
			}

		}

	}

	/// <summary>
	/// ストップ状態か？
	/// </summary>
	/// <returns>ストップ状態か？</returns>
	public bool IsStop(){
		return IsState (StateStop);
	}


	/// <summary>
	/// 強制ストップをしているかどうかを決定する
	/// </summary>
	public void SetIsDirectStop(bool _flg){
		// Lets other code mark the object as force-stopped, which StateStop then honours.
		isDirectStop = _flg;
	}

    /// <summary>
    /// 強制表示非表示
    /// </summary>
    /// <param name="_drawing"></param>
    /// <param name="_collider"></param>
    public void SetInvisible(bool _drawing = true, bool _collider = false){
    }



	/// <summary>
	/// 落下状態
	/// </summary>
	private void StateDrop(){

	}

	/// <summary>
	/// 落下状態か？
	/// </summary>
	/// <returns>落下状態か？</returns>
	public bool IsDrop(){
		return IsState (StateDrop);
	}

	/// <summary>
	/// 転倒状態へ
	/// </summary>
	public bool IsFall(){
		
		// 設定角度を下回っていたら転倒状態
		if((transform.GetNegativeNumberRotation().x < FALL_CHECK_ROT.x ||
			transform.GetNegativeNumberRotation().x > 360 - FALL_CHECK_ROT.x) &&
			(transform.GetNegativeNumberRotation().z < FALL_CHECK_ROT.z || 
			transform.GetNegativeNumberRotation().z > 360 - FALL_CHECK_ROT.z)){
			// Upright means both x and z are within FALL_CHECK_ROT of zero. With the default of
			// 45, x=30 and z=350 count as upright, so the result falls back to IsDrop(). x=90
			// returns true. A dropped object therefore counts as fallen even when it is upright.
			return IsDrop ();
		}

		return true;
	}

	/// <summary>
	/// つけたした値を返す
	/// </summary>
	/// <returns>つけたした値を返す</returns>
	public int GetAddValue(){
		// Defaults to 1 and is configured per object in the inspector.
		return ADD_VALUE;
	}

	// ===========================================================

	/// <summary>
	/// 衝突したときのメソッド
	/// </summary>
	/// <param name="_col">Col.</param>
	private void OnTriggerEnter(Collider _col) {
		// The object can enter the drop state only from checking or stopped, so later floor
		// triggers do nothing. Drop NG is tested only on this trigger path.
		if(_col.gameObject.tag == "Floor"){
			if(IsStopCheck() || IsStop()){
                if (!IsDrop()){
                    SetState(StateDrop, 0f, false);
                    if (IS_DROP_NG){
                        Scene_Challenge.isStageOnceFailed = true;
                    }
                }
			}
		} 

	}

	/// <summary>
	/// 衝突したときのメソッド
	/// </summary>
	/// <param name="_col">Col.</param>
	private void OnCollisionEnter(Collision _col) {

		// A solid floor collision also moves the object into the drop state, but it does not check
		// IS_DROP_NG.
		if(_col.gameObject.tag == "Floor"){
			if(IsStopCheck() || IsStop()){
				if(!IsDrop()){
					Debug.Log("落下状態へ移行 : " + gameObject.name);
					SetState (StateDrop, 0f, false);
				}
			}
		}

		// The ball either fails the stage or just records the hit, depending on IS_BALL_HIT_NG. A
		// dropped object ignores the ball.
		if(_col.gameObject.tag == "Ball"){
			if(IsStopCheck() || IsStop()){
				if(!IsDrop()){
					if(IS_BALL_HIT_NG){
						Scene_Challenge.isStageOnceFailed = true;
					}else{
						isBallHit = true;
					}
				}
			}
		}

		// Only objects tagged Object or Target count, and only while this object is not dropped.
		if(IS_OBJ_HIT_NG){
			if( _col.gameObject.tag == "Object" || 
				_col.gameObject.tag == "Target"){

				if(IsStopCheck() || IsStop()){
					if(!IsDrop()){
						Scene_Challenge.isStageOnceFailed = true;
					}
				}
			}
		}
	}

}
