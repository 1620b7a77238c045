/*
 * Runs a physics ball through standby, serve standby, stop check, stop and drop states, as
 * ChallengeBall does, with serve, rally and hit tracking in OnCollisionEnter. It plays no effects
 * or sounds and changes neither scale nor outline. Each frame, Update only places the table and
 * floor shadows and matches their visibility to the ball renderer. STATE_STANDBY must run before
 * serve standby, which returns the ball to the stored position, and Init must run before serve
 * standby or BallInvisible, which use the renderer and collider it caches.
 */
using UnityEngine;

public class DoragonShadow : StateBaseClass
{
    /// <summary>
    /// Speed limit for the stop states; angular speed is compared against half of it, 0.25.
    /// </summary>
    private readonly float STOP_SPEED = 0.5f;

    /// <summary>
    /// Half-extents of the table in local x and z, which Update uses to clamp the shadow and to
    /// decide when the floor shadow follows the ball.
    /// </summary>
    private readonly float SHADOW_DESK_WIDTH = 2.37f;	        //テーブル幅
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
	private int boundCnt = 0;			//バウンドカウント
	/// <summary>
	/// hitCnt rises on every collision once isServeBall is false; STATE_STOP_CHECK and serve
	/// standby reset it.
	/// </summary>
	private int hitCnt = 0;			    //ヒットカウント
    /// <summary>
    /// rallyCnt rises each time Desk or RallyObject contacts switch between table halves; isRally
    /// records which half was counted last.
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
	/// Set by STATE_STOP_CHECK and cleared at the end of every collision, so it lasts only until
	/// the first contact.
	/// </summary>
	private bool isTossBall = false;	//トスで出したボールかどうか

    public bool IsServeBall(){ return isServeBall; }
	public bool IsServeBind(){ return isServeBind; }
	public bool IsTossBall(){ return isTossBall;}
    
    [Header("衝突エフェクト")]
	[SerializeField]
	private ParticleSystem[] hitEffect;

	private GameObject cloneBall;
	private MeshRenderer renderer;				//メッシュレンダラ
	private SphereCollider collider;			//コライダー
	private bool isDrop = false;				//ドロップ判定
	private float stopTimeLimit = 0f;			//停止までの時間制限
	[Header("リジッドボディ")]
	[SerializeField]
	private Rigidbody rigid;					//リジッドボディ
	public Rigidbody Rigid{
		get{ return rigid; }
	}
    /// <summary>
    /// Set by STATE_STANDBY and reused by serve standby, so the ball goes to the zero vector if
    /// STATE_STANDBY was never called.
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
	/// Also clears the bound, hit and rally counters and the serve flags, marks this as the serve
	/// ball, and makes it visible and solid again.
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
		// The copy takes the current position with no rotation, gets the BallClone tag and the
		// same parent; cloneBall holds only the latest copy.
		cloneBall = Instantiate(this.gameObject, transform.position, Quaternion.identity) as GameObject;
		Destroy(cloneBall.GetComponent<ChallengeBall>());
		cloneBall.tag = "BallClone";
		cloneBall.transform.parent = transform.parent;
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

			// For example, speed 0.4 with angular speed 0.2 is within both limits and moves to
			// StateStop; angular speed 0.3 keeps checking.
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
		// If the ball speeds up again it returns to checking, unless the stop was forced, in which
		// case it stays stopped.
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
			// to rallyCnt. For racket 0, z 1.2 gives true and count 1, then z -0.8 gives false and
			// count 2.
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

		// Cleared last, so the toss exemption from stop checks ends at the first contact of any
		// kind.
		isTossBall = false;
	}

	/*-------------------------------*/
	/* 透明化 */
	/*-------------------------------*/
	public void SetAlpha(bool _is_enable){
		//テクスチャがなかったら
		if(mat == null)mat = GetComponent<MeshRenderer>().material;
	}
	
	/* バウンドカウント */
	public int GetBoundCnt(){return boundCnt;}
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

		/*----------------------------------------*/
		float _x;
		float _z;
		/*----------------------------------------*/
		
        /* 卓球台の端に影を合わせる */
        
        //プレイヤー側
        if(transform.localPosition.x > 0){
			// Inside the table the offset is 0 and the shadow sits under the ball; past an edge it
			// is pulled back by up to 1 unit, so x 2.5 puts it at 2.37 and x 4 at 3.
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
		// Below, the floor shadow follows the ball's x and z only outside the table bounds;
		// otherwise it is parked at the local origin.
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
            rendererFloorShadow.transform.SetLocalPositionX(0f);
            rendererFloorShadow.transform.SetLocalPositionZ(0f);
        }

        //プレイヤー側
        if (transform.localPosition.x > 0)
        {
            // Edge distances scaled by 5 set the shadow texture offset, reaching the full 1 at 0.2
            // past an edge; for example, x 2.47 gives -0.5.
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
        

        //描画状態
		rendererFloorShadow.enabled = rendererShadow.enabled = renderer.enabled;
        
		//ボールがそれぞれの影より下にあるときは非表示に
		if(rendererShadow.enabled)	rendererShadow.enabled = transform.position.y >= rendererShadow.transform.position.y? true: false;
		// Both shadows follow the ball renderer's visibility, and each is hidden while the ball is
		// below it in world height.
		if(rendererFloorShadow.enabled)	rendererFloorShadow.enabled    = transform.position.y >= rendererFloorShadow.transform.position.y? true: false;
    }

}
