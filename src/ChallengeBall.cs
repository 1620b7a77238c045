/*
 * Moves a table-tennis ball through states held by StateBaseClass. STATE_STANDBY and
 * STATE_SERVE_STANDBY park it, kinematic, at a stored position; STATE_STOP_CHECK launches it with
 * a velocity and watches until it slows or times out; floor contact then moves it to the drop
 * state. OnCollisionEnter keeps the serve, rally, bounce and hit counters that other code reads
 * through the getters, and it plays effects and a bounce sound. Each frame, Update rescales the
 * ball by height, keeps its table shadow at the table edge, moves a floor shadow and sets the
 * outline colour. Init must run before serve standby or BallInvisible, which use the renderer and
 * collider it caches.
 */
using UnityEngine;

public class ChallengeBall : StateBaseClass
{
    /// <summary>
    /// Speed limit for the stop states; angular speed is compared against half of it, 0.25.
    /// </summary>
    private readonly float STOP_SPEED = 0.5f;

    /// <summary>
    /// Half-extents of the table in local x and z, used by Update to clamp the shadow and decide
    /// where the floor shadow shows; for example, a ball at local x 2.5 is past the 2.37 edge.
    /// </summary>
    private readonly float SHADOW_DESK_WIDTH = 2.37f;           //テーブル幅
    private readonly float SHADOW_DESK_HEIGHT = 3.35f;	        //テーブル高さ
	
	[Header("影レンダラ")]
	[SerializeField]private Renderer rendererShadow;	        //影レンダラ
	[Header("床影レンダラ")]
	[SerializeField]private Renderer rendererFloorShadow;	    //床影レンダラ
	[Header("軌跡")]
    [SerializeField]private TrailRenderer trailRenderer;	    //軌跡
	private Material mat;

	[Header("バウンド位置用板ポリ")]
	[SerializeField]
	private Transform boundPoint;		//バウンド位置用板ポリ
	/// <summary>
	/// boundCnt rises on Desk contacts and hitCnt on every contact, both only once isServeBall is
	/// false; STATE_STOP_CHECK and serve standby reset both.
	/// </summary>
	private int boundCnt = 0;			//バウンドカウント
	private int hitCnt = 0;			    //ヒットカウント
    /// <summary>
    /// rallyCnt rises each time Desk or RallyObject contacts switch between the two halves of the
    /// table; isRally records which half was counted last.
    /// </summary>
    private int rallyCnt = 0;           //ラリーカウント
	private bool isRally = false;       //ラリー中かどうか
    private bool isCheckServe = false;  //サーブ成功判定を行ったかどうか
    private bool isDirectStop = false;	//すぐに止まるかどうか
	/// <summary>
	/// isServeBall is set by serve standby and cleared by the first collision on the receiver's
	/// half; isServeBind is set by any collision while it is still set.
	/// </summary>
	private bool isServeBall = false;	//サーブ用のボールかどうか
	private bool isServeBind = false;	//サーブ打ち返したかどうか
	/// <summary>
	/// isTossBall comes from STATE_STOP_CHECK and is cleared at the end of every collision, so it
	/// lasts only until the first contact.
	/// </summary>
	private bool isTossBall = false;	//トスで出したボールかどうか

    public bool IsServeBall(){ return isServeBall; }
	public bool IsServeBind(){ return isServeBind; }
	public bool IsTossBall(){ return isTossBall;}
    
    /// <summary>
    /// Index 0 plays on hits against anything other than Desk or Floor, and index 1 on strong desk
    /// bounces, so both entries must exist.
    /// </summary>
    [Header("衝突エフェクト")]
	[SerializeField]
	private ParticleSystem[] hitEffect;

	private GameObject cloneBall;
	private MeshRenderer renderer;				//メッシュレンダラ
	private SphereCollider collider;			//コライダー
	private bool isDrop = false;				//ドロップ判定
	/// <summary>
	/// Seconds a non-toss ball has spent in the stop check, compared with the stage's
	/// stopTimeLimit.
	/// </summary>
	private float stopTimeLimit = 0f;			//停止までの時間制限
	[Header("リジッドボディ")]
	[SerializeField]
	private Rigidbody rigid;					//リジッドボディ
	public Rigidbody Rigid{
		get{ return rigid; }
	}
    /// <summary>
    /// Set by STATE_STANDBY and reused by serve standby, so STATE_STANDBY must be called first, or
    /// the ball is moved to the zero vector.
    /// </summary>
    private Vector3 standbyPos;                 //待機位置

	/*----------------------------------*/
	/* 初期処理 */
	/*----------------------------------*/
	public override void Init(){
		//継承元の処理
		base.Init();
		
		//レンダラの取得
		renderer = GetComponent<MeshRenderer>();
		//コライダーの取得
		collider = GetComponent<SphereCollider>();
		//テクスチャの取得
		mat = GetComponent<MeshRenderer>().material;
	}

	/*----------------------------------*/
	/* 待機 */
	/*----------------------------------*/
	public void STATE_STANDBY(Vector3 _standbyPos){
	    // 待機位置の設定
	    standbyPos = _standbyPos;
		// 状態の設定
		SetState(StateStandbyInit, StateStandby);
	}
	
	/// <summary>
	/// Freezes the ball: kinematic, gravity off, velocities zeroed, then moved to standbyPos; a
	/// trail time of 0 hides the trail.
	/// </summary>
	private void StateStandbyInit(){
		//軌跡の消去
		trailRenderer.time = 0f;

		//各ステータス変更
		rigid.isKinematic = true;
		rigid.useGravity    = false;
		rigid.velocity = Vector3.zero;
        rigid.angularVelocity		= Vector3.zero;	//回転速度

        //位置の初期化
        transform.position = standbyPos;
	}

	private void StateStandby(){
	}

	public bool IsStandby(){return IsState(StateStandby);}


	/*----------------------------------*/
	/* サーブ待機 */
	/*----------------------------------*/
	public void STATE_SERVE_STANDBY(){
		//状態の設定
		SetState(StateServeStandbyInit, StateServeStandby);
	}

	/// <summary>
	/// Besides freezing the ball, clears the bound, hit and rally counters and the serve flags,
	/// marks this as the serve ball, and makes it visible and solid again, undoing BallInvisible.
	/// </summary>
	private void StateServeStandbyInit(){
		//軌跡の消去
		trailRenderer.time = 0f;

		//各ステータス変更
		rigid.isKinematic = true;
		rigid.useGravity    = false;
		rigid.velocity = Vector3.zero;
		rigid.angularVelocity		= Vector3.zero;	//回転速度
		transform.position = standbyPos;

		//バウンドカウントのリセット
		ResetBoundCnt();
		//ヒットカウントのリセット
		ResetHitCnt();

        //ラリーカウントのリセット
        ResetRallyCnt();
		isServeBall = true;
		isServeBind = false;
		isTossBall = false;
        isRally = false;
		renderer.enabled = true;
		collider.isTrigger = false;
	}

    /* ボールのクローンを作成 */
    public void CloneBall()
	{
		// The copy takes the ball's current position with no rotation and keeps every component
		// except ChallengeBall, so none of this class's logic runs on it; cloneBall holds only the
		// latest copy.
		cloneBall = Instantiate(this.gameObject, transform.position, Quaternion.identity) as GameObject;
		Destroy(cloneBall.GetComponent<ChallengeBall>());
		cloneBall.tag = "BallClone";
		cloneBall.transform.parent = transform.parent;
        // When the stage asks for it, the copy's Rigidbody is put to sleep so it stops simulating
        // until woken.
        if(SingletonCustom<ChallengeStageManager>.Instance.GetStage().isSleepCloneBall) 
            cloneBall.GetComponent<Rigidbody>().Sleep();    //表示していないのでSleepして負荷軽減
	}

	private void StateServeStandby(){}

    public bool IsServeStandby(){return IsState(StateServeStandby);}
	
    /*----------------------*/
	/* 停滞判定 */
	/*----------------------*/
	public void STATE_STOP_CHECK(Vector3 _serveVec, bool _isToss = false){
		//軌跡の再生
		trailRenderer.time = 0.75f;
		
		//各ステータス変更
		rigid.isKinematic = false;
		rigid.useGravity    = true;

		//トスで出したボールかどうかの設定
		isTossBall = _isToss;
		// The velocity is applied after kinematic mode is turned off, so physics moves the ball
		// with it; rallyCnt is kept across launches.
		rigid.velocity = _serveVec;

		ResetBoundCnt();
		ResetHitCnt();
        // Restarting the timer and clearing isDirectStop means an earlier SetIsDirectStop call
        // does not carry into this launch.
        stopTimeLimit = 0f;
		isDirectStop = false;

		SetState(StateStopCheck, 0f, false);
	}
	
	private void StateStopCheck(){
		// A toss ball is neither timed nor stop-tested until its first collision clears
		// isTossBall.
		if(!isTossBall){
			//タイムアップしたら
			if(stopTimeLimit >= SingletonCustom<ChallengeStageManager>.Instance.GetStage().stopTimeLimit){
				isDirectStop = true;
			}else{
				stopTimeLimit += Time.deltaTime;
			}

			// Speed is taken as CalcManager.Length from the zero vector. For example, speed 0.4
			// with angular speed 0.2 is within both limits (0.5 and 0.25) and moves to StateStop;
			// angular speed 0.3 keeps checking.
			if((CalcManager.Length(CalcManager.mVector3Zero, rigid.velocity) <= STOP_SPEED &&
	    		CalcManager.Length(CalcManager.mVector3Zero, rigid.angularVelocity) <= STOP_SPEED * 0.5f ) || isDirectStop){
	        		SetState(StateStopInit, StateStop, 0f);
    		}
		}
	}

	public bool IsStopCheck(){return IsState(StateStopCheck);}
    
	private void StateStopInit(){
	}

	private void StateStop(){
		// If the ball speeds up again it returns to checking, unless the stop was forced by
		// time-out or SetIsDirectStop, in which case it stays stopped.
		if(CalcManager.Length(CalcManager.mVector3Zero, rigid.velocity) > STOP_SPEED ||
		   CalcManager.Length(CalcManager.mVector3Zero, rigid.angularVelocity) > STOP_SPEED * 0.5f){
		   //直接止めてよろしくない時
		   if(!isDirectStop)SetState(StateStopCheck, 0f, false);
		}
	}

	public bool IsStop(){return IsState(StateStop);}
	
	/*-------------------------------*/
	/* 直接停滞判定ボールにするか  */
	/*-------------------------------*/
	public void SetIsDirectStop(bool _flg){
		//受けっとた値を代入
		isDirectStop = _flg;
	}
	
	/*-------------------------------*/
	/* 衝突判定 */
	/*-------------------------------*/
	private void StateDrop(){}

    public bool IsDrop(){return IsState(StateDrop);}

	/* トリガー衝突判定 */
	private void OnTriggerEnter(Collider col){
		//フロアにあたた場合
		if(col.gameObject.tag == "Floor"){
			// Only a launched ball that is being checked or is stopped can enter the drop state;
			// this trigger path applies while BallInvisible has made the collider a trigger.
			if(IsStopCheck() || IsStop()){
				if(!IsDrop())SetState(StateDrop, 0f, false);
			}
		}
	}

	/* コリジョン衝突判定 */
	private void OnCollisionEnter(Collision col){
		if(isServeBall){
			// The serve flag is lowered by the first collision on the half away from the server:
			// positive local z for racket 0, negative for racket 1.
			switch(SingletonCustom<ChallengePlayerManager>.Instance.ServeRacketNo){
				case 0:
					if(transform.localPosition.z > 0){
						isServeBall = false;
						Debug.Log("サーブボールフラグを下ろす");
					}
					break;
				
				case 1:
					if(transform.localPosition.z < 0){
						isServeBall = false;
						Debug.Log("サーブボールフラグを下ろす");
					}
					break;
			}
		}

		//デスクのラリーオブジェクトにぶつかったら
		if(col.gameObject.tag == "Desk" || col.gameObject.tag == "RallyObject")
		{
			// Each contact on the other half from the last counted one flips isRally and adds one
			// to rallyCnt; repeated contacts on the same half change nothing. For racket 0, z 1.2
			// gives true and count 1, then z -0.8 gives false and count 2.
			switch (SingletonCustom<ChallengePlayerManager>.Instance.ServeRacketNo)
			{
				//サーブ(プレイヤー)側に応じて設定
				case 0:
					//ラリーフラグがfalseの場合
					if (isRally == false)
					{
						//位置によって設定
						if (transform.localPosition.z > 0)
						{
							isRally = true;
							rallyCnt++;
						}
					}
					else
					{
						//位置によって設定
						if (transform.localPosition.z < 0)
						{
							isRally = false;
							rallyCnt++;
						}
					}
					break;
				case 1:
					//ラリーフラグがfalseの場合
					if (isRally == false)
					{
						//位置によって設定
						if (transform.localPosition.z < 0)
						{
							isRally = true;
							rallyCnt++;
						}
					}
					else
					{
						//位置によって設定
						if (transform.localPosition.z > 0)
						{
							isRally = false;
							rallyCnt++;
						}
					}
					break;
			}
			
		}


        //ネットにあたった場合
        if(col.gameObject.tag == "Net"){
        }

        //デスクにあたった場合
        if(col.gameObject.tag == "Desk"){
			//サーブボールじゃない場合
			if(!isServeBall){
				// The serve flag is updated above, so the bounce that lowers it is already counted
				// here.
				boundCnt++;
			}
            //跳ね返った時はエフェクトする
            if(rigid.velocity.y >= 1.5f)
            {
                hitEffect[1].transform.position = col.contacts[0].point + Vector3.up * 0.1f;
                hitEffect[1].Play();
            }

            // 音再生
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_BOUND);
        }
        //アタックしたらエフェクト
        else if (col.gameObject.tag != "Floor"){
			//エフェクト再生
			PlayHitEffect(col.contacts[0].point);
		}
    
        // Once the serve flag is down, every contact counts as a hit, the floor included; while it
        // is up, the contact marks isServeBind instead.
        if(!isServeBall){
			//ヒットカウントを加算
			hitCnt++;
		}else{
			isServeBind = true;
		}
		
		//床だったらドロップ状態へ
		if(col.gameObject.tag == "Floor"){
			if(IsStopCheck() || IsStop()){
				if(!IsDrop())SetState(StateDrop, 0f, false);
			}
		}

		// Cleared last, so the toss outline and the toss exemption from stop checks both end at
		// the first contact of any kind.
		isTossBall = false;
	}

	/*-------------------------------*/
	/* 透明化 */
	/*-------------------------------*/
	public void SetAlpha(bool _is_enable){
		//テクスチャがなかったら
		if(mat == null)mat = GetComponent<MeshRenderer>().material;				
		// The outline keeps this alpha afterward, because Update rewrites the outline colour using
		// the alpha it reads back.
		if(_is_enable){
			mat.SetColor("_Color", Color.white);
			mat.SetColor("_OutlineColor", Color.black);
		}else{
			mat.SetColor("_Color", new Color(1, 1, 1, 0.5f));
			mat.SetColor("_OutlineColor", new Color(0, 0, 0, 0.5f));
		}
	}
	
	/* バウンドカウント */
	public int GetBoundCnt(){return boundCnt;}
	// 加点用
	public void AddBoundCnt(int _value) { boundCnt += _value; }

    public void ResetBoundCnt(){boundCnt = 0;}

	/* ヒットカウント */
	public int GetHitCnt(){return hitCnt;}
	public void ResetHitCnt(){hitCnt = 0;}

	/* 停滞判定用経過時間 */
	public void ResetStopTimeLimit(){stopTimeLimit = 0f;}

	/* ラリーカウント */
	public int GetRallyCnt() { return rallyCnt; }
	public void ResetRallyCnt() { rallyCnt = 0; }
	public void AddRallyCnt() { rallyCnt++; }

	/* ヒットエフェクト再生 */
	public void PlayHitEffect(Vector3 _pos){
		// A hit while effect 0 is still playing is ignored rather than restarting it.
		if(!hitEffect[0].isPlaying){
			hitEffect[0].transform.position = _pos;
			hitEffect[0].Play();
		}
	}

    public bool IsRally() { return isRally; }

    /* 描画&当たり判定をOFF */
    public void BallInvisible(bool _drawing = true, bool _collider = false)
    {
        // 描画
        renderer.enabled = !_drawing;
		
        // 当たり判定
		collider.isTrigger = _collider;
    }

    void Update()
	{
		base.Update();

		/*-----------------------------------*/
		//変数宣言
		float _scale = 0f;
		float _y = 0f;
		float _x;
		float _z;
		/*-----------------------------------*/
		
		//高さによって大きさを変える
		_scale = Mathf.Clamp((7.35f / transform.localPosition.y), 0, 1);

        //サイズの倍率調整
        _y = 10f + Mathf.Clamp((1f - _scale) * 30f, 0f, 5f);

        // Scale is 10 at local height 7.35 or lower and grows to 15 at about 8.82 and above; at y
        // 8 the ratio is about 0.919, which gives 10 + 2.4 = 12.4.
        transform.SetLocalScale(_y, _y, _y);
		/*-----------------------------------*/
		
        /* 卓球台の端に影を合わせる */
        
        //プレイヤー側
        if(transform.localPosition.x > 0){
			// Inside the table the offset is 0 and the shadow sits under the ball; past an edge it
			// is pulled back by up to 1 unit. For example, x 2.5 gives -0.13 and a shadow at 2.37,
			// while x 4 gives -1 and a shadow at 3.
			_x = Mathf.Clamp((SHADOW_DESK_WIDTH - transform.localPosition.x), -1, 0);
		}else{
			_x = Mathf.Clamp((-SHADOW_DESK_WIDTH - transform.localPosition.x), 0, 1);
		}
		
		//対戦者側
		if(transform.localPosition.z > 0){
			_z = Mathf.Clamp((SHADOW_DESK_HEIGHT - transform.localPosition.z), -1, 0);
		}else{
			_z = Mathf.Clamp((-SHADOW_DESK_HEIGHT - transform.localPosition.z), 0, 1);
		}

		rendererShadow.transform.SetLocalPositionX(transform.localPosition.x + _x);
		// Below, the floor shadow follows the ball's x and z only when the ball is outside the
		// table bounds; otherwise it is parked at the local origin.
		rendererShadow.transform.SetLocalPositionZ(transform.localPosition.z + _z); 

        /* テーブルの範囲内外なら床にも影を表示する */
		if (transform.localPosition.x > SHADOW_DESK_WIDTH ||
			transform.localPosition.x < -SHADOW_DESK_WIDTH ||
			transform.localPosition.z > SHADOW_DESK_HEIGHT ||
			transform.localPosition.z < -SHADOW_DESK_HEIGHT){
			//テーブルの外
            rendererFloorShadow.transform.SetLocalPositionX(transform.localPosition.x);
            rendererFloorShadow.transform.SetLocalPositionZ(transform.localPosition.z);
        }else{
            //卓球台の中
            rendererFloorShadow.transform.SetLocalPositionX(0f);
            rendererFloorShadow.transform.SetLocalPositionZ(0f);
        }

        //プレイヤー側
        if (transform.localPosition.x > 0)
        {
            // The same edge distances, scaled by 5, shift the shadow texture and reach the full
            // offset of 1 at 0.2 past an edge; for example, x 2.47 gives -0.5.
            _x = Mathf.Clamp((SHADOW_DESK_WIDTH - transform.localPosition.x) * 5f, -1, 0);
        }
        else
        {
            _x = Mathf.Clamp((-SHADOW_DESK_WIDTH - transform.localPosition.x) * 5f, 0, 1);
        }

        //対戦者側
        if (transform.localPosition.z > 0)
        {
            _z = Mathf.Clamp((SHADOW_DESK_HEIGHT - transform.localPosition.z) * 5f, -1, 0);
        }
        else
        {
            _z = Mathf.Clamp((-SHADOW_DESK_HEIGHT - transform.localPosition.z) * 5f, 0, 1);
        }

        //テクスチャオフセット適用
        rendererShadow.material.SetTextureOffset("_MainTex", new Vector2(_x, _z));

        //テクスチャがなかったら
        if (mat == null)mat = GetComponent<MeshRenderer>().material;
        
        //トスの場合色を変える
        if (isTossBall)
        {
            // The outline turns red only for a toss that is falling, between y 7.3 and
            // Racket.BALL_HEIGHT_MAX; that is the moment to hit. Every other case resets it to the
            // thin black outline, at the transparency SetAlpha gave it.
            if (Racket.BALL_HEIGHT_MAX > transform.localPosition.y)
            {
                if (transform.localPosition.y > 7.3f && rigid.velocity.y < 0f)
                {
                    mat.SetFloat("_Outline", 0.7f);
                    mat.SetColor("_OutlineColor", Color.red);
                }
                else
                {
                    mat.SetFloat("_Outline", 0.2f);
                    mat.SetColor("_OutlineColor", new Color(0, 0, 0, mat.GetColor("_OutlineColor").a));
                }
            }
            else
            {
                mat.SetFloat("_Outline", 0.2f);
                mat.SetColor("_OutlineColor", new Color(0, 0, 0, mat.GetColor("_OutlineColor").a));
            }
            
            
        }
        else
        {
            mat.SetFloat("_Outline", 0.2f);
            mat.SetColor("_OutlineColor", new Color(0, 0, 0, mat.GetColor("_OutlineColor").a));
        
        }

        //描画状態
		rendererFloorShadow.enabled = rendererShadow.enabled = renderer.enabled;
        
		//ボールがそれぞれの影より下にあるときは非表示に
		if(rendererShadow.enabled)	rendererShadow.enabled = transform.position.y >= rendererShadow.transform.position.y? true: false;
		// Both shadows follow the ball renderer's visibility, so BallInvisible hides them too, and
		// each shadow is hidden while the ball is below it in world height.
		if(rendererFloorShadow.enabled)	rendererFloorShadow.enabled    = transform.position.y >= rendererFloorShadow.transform.position.y? true: false;
    }

}
