/*
 * Drives one table-tennis racket on top of the shared Racket base. It places the racket at a fixed
 * start position, sets up the CPU AI from the single-mode area or the network rival's tactics, and
 * installs the hit, serve, toss and fix-control callbacks that the base class invokes. Each frame,
 * Update refreshes the wait flag, runs the AI for CPU rackets and pins the ball to the serve spot
 * until the toss. FixedUpdate runs the base physics step and then the hit check. TargetBall must
 * be assigned through SetBall before SetServe or any installed callback runs, since they
 * dereference it.
 */
using UnityEngine;

public class MainRacket : Racket {

	/// <summary>
	/// Chosen in CreateRacket from the area table. The hit callback also reads it to decide whether
	/// a CPU racket's miss test is bypassed.
	/// </summary>
	CpuArtificialIntelligence.AiStrength aiStrength;
	readonly Vector3 POS_START_DEFAULT = new Vector3( 0f, 8.35f, -4.4f );  // 固定デフォルト位置

	/// <summary>
	/// Multiplier on HitCheckWidth for the miss test. It starts at 1.0 in Init and shrinks by 0.05
	/// after each normal return that is not a miss, while it is above 0.6.
	/// </summary>
	float missCheckScale = 1.0f;

	/// <summary>
	/// 対象のボール
	/// </summary>
	public Ball TargetBall { get; set; }

	/// <summary>
	/// モデルルート用のTransformプロパティ
	/// </summary>
	public Transform RootModel
	{
		get { return this.rootModel; }
	}

	/// <summary>
	/// 対象ボールの登録
	/// </summary>
	public void SetBall( Ball _ball )
	{
		this.TargetBall = _ball;
	}

	/// <summary>
	/// 位置をデフォルト位置に戻す
	/// </summary>
	public void ResetPosition()
	{
		this.transform.localPosition = POS_START_DEFAULT;
	}

	/// <summary>
	/// ラケット生成時の初期化
	/// </summary>
	public void CreateRacket()
	{
		// 基本の生成時初期化を行う
		base.CreateRacket();

		// 位置をリセット
		ResetPosition();

		// AI初期化
		if( this.cpuAi != null )
		{
			// The modulo keeps the index inside the table for any area number. Areas from the
			// table length on are overridden just below.
			this.aiStrength = GameDataParams.arraySingleAreaAiStrength[ SingletonCustom<MainGameManager>.Instance.SingleAreaNum % GameDataParams.arraySingleAreaAiStrength.Length ];

			// 攻撃力最大を超えた分は動かなくする
			if( SingletonCustom<MainGameManager>.Instance.SingleAreaNum >= GameDataParams.arraySingleAreaAiStrength.Length )
			{
				this.aiStrength = CpuArtificialIntelligence.AiStrength.GIVE_UP_NOW;
			}

			// Single mode uses the area strength and a boss or normal AI type. Network mode uses
			// COMMON strength with the rival's tactics cast to the tactics enum. Other modes leave
			// the AI uninitialized here.
			var gameMode = GameSaveData.GetSelectMainGameMode();
			switch( gameMode )
			{
				case GameSaveData.MainGameMode.SINGLE:
					cpuAi.Init( SingletonCustom<MainGameManager>.Instance.ArrayColDesk, this.aiStrength, (this.IsBoss == true) ? CpuArtificialIntelligence.AiType.BOSS : CpuArtificialIntelligence.AiType.NORMAL, CpuArtificialIntelligence.AiTacticsType.BALANCE );
					break;
				case GameSaveData.MainGameMode.NETWORK:
					cpuAi.Init( SingletonCustom<MainGameManager>.Instance.ArrayColDesk, CpuArtificialIntelligence.AiStrength.COMMON, CpuArtificialIntelligence.AiType.NETWORK, (CpuArtificialIntelligence.AiTacticsType)SingletonCustom<NiftyNetwork>.Instance.rivalData.tactics );
					break;
			}

		}

		// 回転させる
		if( this.playType == PlayType.Cpu )
		{
			if( GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.SINGLE )
			{
				// The delay is 2 s for a normal CPU and 3 s for a boss. The spin itself always
				// lasts 2 s, and the sound and appear effect below fire after the same delay, when
				// the spin starts.
				float time = ( this.IsBoss == false ) ? 2.0f : 3.0f;
				iTween.RotateAdd( this.rootModel.gameObject, iTween.Hash(
					iTween.PARAM_LIST.Y, 360.0f,
					iTween.PARAM_LIST.TIME, 2.0f,
					iTween.PARAM_LIST.IS_LOCAL, true,
					iTween.PARAM_LIST.DELAY, time
				) );

				WaitAfterExec( time, () => {
					// 効果音の再生
					SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SE_TRANSITION );
					GameObject obj = Instantiate( Resources.Load( "AppearEffect" ) ) as GameObject;
					obj.transform.parent = SingletonCustom<MainGameManager>.Instance.RootEffect;
					obj.transform.position = this.transform.position;
				} );
			}
		}
	}

	/// <summary>
	/// サービスを行う位置をセットする
	/// </summary>
	public void SetServe()
	{
		// Receiving is off while serving. The ball is hidden and placed at the serve spot on the
		// side given by the sign of the racket's facing: with forward.z negative it goes to
		// -POS_DEFAULT.z.
		this.IsReceiveEnable = false;
		this.IsServe = true;

		this.TargetBall.SetAlpha( false );

		this.TargetBall.transform.SetLocalPositionZ( Ball.POS_DEFAULT.z * Mathf.Sign( this.transform.forward.z ) );
		this.TargetBall.transform.SetLocalPositionX( this.ballServePos.x );
	}

	/// <summary>
	/// ラケットの初期化
	/// </summary>
	public void Init()
	{
		// 必須初期化処理を呼ぶ
		base.Init();

		this.IsReceiveEnable = false;
		this.IsToss = false;
		this.IsServe = false;
		this.IsWaitToss = true;

		// Each Init restores the full miss tolerance, undoing any narrowing from earlier rallies.
		this.missCheckScale = 1.0f;

		// 受けたボールを打ち返す処理
		this.hitMethod = () => {
			TargetBall.SetRacketHit( this.racketNo );

			// メインゲームマネージャのレシーブ通知を呼ぶ
			SingletonCustom<MainGameManager>.Instance.OnReceive( this.racketNo );

			// 素早く移動していた場合
			bool isCheckMove = false;
			// Quick movement means sideways speed above 1 in either direction, or vecPrevMove.y
			// times the facing sign above 1, so both sides test the same direction.
			if( Mathf.Abs( this.vecPrevMove.x ) > 1.0f || this.vecPrevMove.y * Mathf.Sign( this.transform.forward.z ) > 1.0f )
			{
				isCheckMove = true;
			}

			// スマッシュチェック
			if( ( this.TargetBall.IsSmashReady && isCheckMove || this.smashState == 1 ) && this.smashState != -1 )
			{
				// Reached when smashState is 1, or when the ball is smash-ready and the racket
				// moved quickly, but never when smashState is -1. For CPU rackets, Update sets
				// smashState from the AI. Indexing with 1 - racketNo assumes racketNo is 0 or 1.
				var objDesk = GameObject.Find( "fbx_Desk" );

				// ネット交点取得
				var targetPos = LineIntersect( new Vector2( this.TargetBall.transform.localPosition.x, this.TargetBall.transform.localPosition.z ), new Vector2( this.TargetBall.Rigid.velocity.x, this.TargetBall.Rigid.velocity.z ), new Vector2( objDesk.transform.localPosition.x + 100.0f * Mathf.Sign( this.transform.forward.z ), objDesk.transform.localPosition.z + SingletonCustom<MainGameManager>.Instance.ArrayColDesk[ 1 - racketNo ].center.z + SingletonCustom<MainGameManager>.Instance.ArrayColDesk[ 1 - racketNo ].size.z * 0.5f * Mathf.Sign( this.transform.forward.z ) ), new Vector2( -1000.0f * Mathf.Sign( this.transform.forward.z ), 0 ) );

				// 発射速度を決める
				float time = 0.7f + ( 7.7f - TargetBall.transform.localPosition.y ) * 0.3f;
				// The target is where the ball's horizontal path crosses the edge of the other
				// desk collider lying in the racket's facing direction; the second line runs
				// parallel to x at that z. Flight time grows as the ball gets lower: at height 7.2
				// it is 0.7 + 0.5 * 0.3 = 0.85 s. The target height is the collider's size.y.
				Vector3 retVel = CalcManager.GetVelocityPositionVec( TargetBall.transform.localPosition, new Vector3( targetPos.x, SingletonCustom<MainGameManager>.Instance.ArrayColDesk[ 1 - racketNo ].size.y, targetPos.y ), time, Physics.gravity.y );

				// とれるボールがない場合は、普通に打ち返す
				if( float.IsNaN( retVel.x ) || float.IsNaN( retVel.y ) || float.IsNaN( retVel.z ) )
				{
					// With any NaN component there is no smash: the ball's velocity is left as it
					// was and only the normal receive sound plays.
					PlayReceiveSe();
					this.isSmash = false;
				}
				else
				{
					// エフェクト再生
					GameObject objEffect = Instantiate( Resources.Load( "EffectSmash" ) ) as GameObject;
					objEffect.transform.parent = SingletonCustom<MainGameManager>.Instance.RootEffect;
					objEffect.transform.position = this.TargetBall.transform.position;

					// フォント再生
					GameObject objFont = Instantiate( Resources.Load( "EffectSmashFont" ) ) as GameObject;
					objFont.transform.parent = SingletonCustom<MainGameManager>.Instance.RootEffect;
					objFont.transform.position = cameraTarget.WorldToViewportPoint( this.TargetBall.transform.position );				// カメラから見える位置にしないと左右にブレる
					// The viewport point from cameraTarget is turned back into a world point with
					// the touch camera, lifted 80 units and set to local z 0, so the text sits
					// over the ball in that camera's space.
					Vector3 vecFont = SingletonCustom<TouchManager>.Instance.myCamera.ViewportToWorldPoint( objFont.transform.position );
					vecFont.y += 80.0f;
					objFont.transform.position = vecFont;
					objFont.transform.SetLocalPositionZ( 0f );

					// 打ち返し移動
					this.TargetBall.Rigid.velocity = retVel;

					// 効果音の再生
					SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SMASH );
					// isSmash stays true until the next hit that does not smash.
					this.isSmash = true;

					// ボールのエフェクト色を変更
					this.TargetBall.SetSmashEffect();
				}
			}
			else
			{
				var posCheck = TargetBall.transform.position;

				// Sideways distance from the ball to the hit-check center. The return counts as a
				// miss only when the racket was moving near the edge and this distance exceeds
				// checkWidth.
				float absLengthX = Mathf.Abs( posCheck.x - HitCheckColCenterPos.x );
				float checkWidth = HitCheckWidth * this.missCheckScale;

				// レベルMAX以上の場合は、必ずとれる
				if( this.playType == PlayType.Cpu )
				{
					// Zeroing the distance rules out a miss for this hit. This happens on STRONG
					// and VERY_STRONG when GetHalfProbability returns true, on EXPERT and MASTER
					// when the roll in 0 to 99 is at most 80 (81 of 100 values), and always on GOD
					// and GIVE_UP_NOW.
					switch( aiStrength )
					{
						case CpuArtificialIntelligence.AiStrength.STRONG:
						case CpuArtificialIntelligence.AiStrength.VERY_STRONG:
							if( CalcManager.GetHalfProbability() )
							{
								absLengthX = 0.0f;
							}
							break;
						case CpuArtificialIntelligence.AiStrength.EXPERT:
						case CpuArtificialIntelligence.AiStrength.MASTER:
							if( UnityEngine.Random.Range( 0, 100 ) <= 80 )
							{
								absLengthX = 0.0f;
							}
							break;
						case CpuArtificialIntelligence.AiStrength.GOD:
						case CpuArtificialIntelligence.AiStrength.GIVE_UP_NOW:
							absLengthX = 0.0f;
							break;
					}
				}

				// ボールがギリギリで移動していた場合は確率で打ち返せる
				bool isCheckEdgeMove = false;
				// Unlike the smash test these values are signed: only vecPrevMove.x or
				// vecPrevMove.y above 0.8 counts.
				if( this.vecPrevMove.x > 0.8f || this.vecPrevMove.y > 0.8f )
				{
					isCheckEdgeMove = true;
				}

				if( isCheckEdgeMove == true && absLengthX > checkWidth )
				{
					// カーブさせて打ち込む処理
					var objDesk = GameObject.Find( "fbx_Desk" );
					// A miss sends the ball in 1.2 s to the other collider's top height. Its x is
					// 0.4 to 0.8 beside the racket's x, in the direction of the sideways movement,
					// and 0 to 0.5 is added to the collider's center z.
					var vecResult = CalcManager.GetVelocityPositionVec( TargetBall.transform.localPosition, new Vector3( this.transform.localPosition.x + UnityEngine.Random.Range( 0.4f, 0.8f ) * Mathf.Sign( this.vecPrevMove.x ), SingletonCustom<MainGameManager>.Instance.ArrayColDesk[1-racketNo].size.y, objDesk.transform.localPosition.z + SingletonCustom<MainGameManager>.Instance.ArrayColDesk[1-racketNo].center.z + UnityEngine.Random.Range( 0.0f, 0.5f ) ), 1.2f, Physics.gravity.y );
					TargetBall.Rigid.velocity = vecResult;

					// Clears the receive reverberation state after a missed return.
					this.isReceiveReverberation = false;
					this.reverberationCnt = 0;

					// ミスレシーブ
					SingletonCustom<LayoutManager>.Instance.MissShotBalloon( racketNo );
				}
				else
				{
					// ミスヒットぎりぎりまで狭める補正
					if( this.missCheckScale > 0.6f )
					{
						// Starting from 1.0, the tolerance drops in 0.05 steps and stops once it
						// is no longer above 0.6, which makes later misses easier to trigger.
						this.missCheckScale -= 0.05f;
					}
				}

				// エフェクト処理
				GameObject objEffect = Instantiate( Resources.Load( "EffectReceive_" + GameDataParams.GetRacketData(this.selectNo).hitEffect ) ) as GameObject;
				// The receive effect prefab name ends with the selected racket's hitEffect, and
				// the effect plays on a miss as well.
				objEffect.transform.parent = SingletonCustom<MainGameManager>.Instance.RootEffect;
				objEffect.transform.position = TargetBall.transform.position;

				PlayReceiveSe();

				this.isSmash = false;
			}
		};

		// タマを出して打つ処理
		this.serveMethod = ( _velocity ) => {
			// Serving takes the ball out of standby with the given velocity and records this
			// racket's hit with the extra flag set to true. The manager then gets the same receive
			// notice as a return.
			TargetBall.Standby( false );
			TargetBall.Rigid.velocity = _velocity;

			// ボールの最後のラケット触れ
			TargetBall.SetRacketHit( this.racketNo,true );

			// 発射エフェクト
			GameObject obj = Instantiate( Resources.Load( "EffectReceive_" + GameDataParams.GetRacketData(this.selectNo).hitEffect ) ) as GameObject;
			obj.transform.parent = SingletonCustom<MainGameManager>.Instance.RootEffect;
			obj.transform.position = TargetBall.transform.position;

			// メインゲームマネージャのレシーブ通知を呼ぶ
			SingletonCustom<MainGameManager>.Instance.OnReceive( this.racketNo );
		};

		// トスの処理
		this.tossMethod = ( _velocity ) => {
			// The toss keeps the ball in standby and only records this racket as the last toucher.
			// No hit is recorded and the manager is not notified.
			TargetBall.Standby( true );
			TargetBall.Rigid.velocity = _velocity;

			// トスをしたプレイヤーをボールを持たせるプレイヤー番号に設定
			TargetBall.LastTouchRacketNo = this.racketNo;
		};

		// 自動補正移動させられた場合に補正をかける
		fixControlMethod = ()=>
		{
			FixControl();
		};

		if( playType == PlayType.Cpu )
		{
			// CPU rackets move their check point to local z 0.25. FixedUpdate records its position
			// each step.
			checkPoint.SetLocalPositionZ( 0.25f );
		}
	}

	/// <summary>
	/// 自動補正移動させられた場合に補正をかける
	/// </summary>
	private void FixControl()
	{
		// ベクトルと位置から落下位置を算出する
		var posFall = CalcManager.GetVelocityFallPositionY( TargetBall.Rigid.velocity,TargetBall.Rigid.transform.position,(SingletonCustom<MainGameManager>.Instance.WorldPosDesk.y + SingletonCustom<MainGameManager>.Instance.ArrayColDesk[1-racketNo].size.y),Physics.gravity.y );

		// posFall is where the ball is predicted to drop to the other collider's top height. Only
		// two overshoots are damped. Falling past the low-x edge scales the x velocity by 1 -
		// (0.10 + 0.6/36 * control), so control 18 gives 0.6. Falling past the high-z edge scales
		// z by 1 - (0.025 + 0.5/15 * control), so control 15 gives 0.475.
		var vec = TargetBall.Rigid.velocity;
		if( posFall.x < SingletonCustom<MainGameManager>.Instance.WorldPosDesk.x - SingletonCustom<MainGameManager>.Instance.ArrayColDesk[1-racketNo].size.x / 2 )
		{
			vec.x *= (1.0f - (0.10f + (0.6f / 36) * BaseData.control[colorNo]));
		}
		if( posFall.z > SingletonCustom<MainGameManager>.Instance.WorldPosDesk.z + SingletonCustom<MainGameManager>.Instance.ArrayColDesk[1-racketNo].size.z / 2 )
		{
			var powDown = 1.0f - (0.025f + (0.5f / 15) * BaseData.control[colorNo]);
			vec.z *= powDown;
		}

		TargetBall.Rigid.velocity = vec;
	}

	//-------------------------------------------------------
	// 更新
	//-------------------------------------------------------
	void Update()
	{
		// 各せっていを流し込む
		this.IsWaitToss = SingletonCustom<MainGameManager>.Instance.IsWait;

		// 結果画面が出ていた場合は駒を動かさない
		if( SingletonCustom<LayoutManager>.Instance.IsShowResult() )
		{
			// While the result screen or a dialog is shown, neither the AI nor the base update
			// runs, but IsWaitToss above is still refreshed.
			return;
		}

		// ダイアログが出ていた場合は動かさない
		if( SingletonCustom<DM>.Instance.IsOpen() )
		{
			return;
		}

		// CPUの場合
		if( playType == PlayType.Cpu )
		{
			if( this.cpuAi != null )
			{
				// The AI's return value becomes smashState, which the hit callback reads to force
				// (1) or forbid (-1) a smash.
				this.smashState = this.cpuAi.CpuAction( this, TargetBall.Rigid, TargetBall.BoundCnt, this.IsReceiveEnable, this.PosDefaultY, SingletonCustom<MainGameManager>.Instance.ArrayRacket[MainGameManager.MAIN_PLAYER_RACKET_NO], !TargetBall.IsCheckServe, this.servePoint, TargetBall.IsSmash );
			}

			// 位置固定
			if( this.IsServe && !this.IsToss )
			{
				this.TargetBall.transform.SetLocalPositionZ( Ball.POS_DEFAULT.z * Mathf.Sign( this.transform.forward.z ) );
				this.TargetBall.transform.SetLocalPositionX( this.ballServePos.x );
			}

			// 共通部へ
			base.Update();

			// CPU rackets stop here, so the touch handling below applies only to other play types.
			return;
		}

		// 共通部へ
		base.Update();

		// サービス時の固定表示
		if( this.IsServe && !this.IsToss )
		{
			// サーブ時ボールを隠す
			if( SingletonCustom<TouchHelper>.Instance.CheckTouchUp( (TouchHelper.TouchType)this.racketNo ) )
			{
				// A touch release hides the ball again. The ball is held at the serve spot every
				// frame until the toss.
				this.TargetBall.SetAlpha( false );
			}

			this.TargetBall.transform.SetLocalPositionZ( Ball.POS_DEFAULT.z * Mathf.Sign( this.transform.forward.z ) );
			this.TargetBall.transform.SetLocalPositionX( this.ballServePos.x );
		}
	}

	//-------------------------------------------------------
	// 物理演算
	//-------------------------------------------------------
	void FixedUpdate()
	{
		// While the manager waits, the base physics step, the serve alpha restore and the hit
		// check are all skipped.
		if( SingletonCustom<MainGameManager>.Instance.IsWait == true )
		{
			return;
		}

		base.FixedUpdate();

		// CPUの場合
		if( playType == PlayType.Cpu )
		{
			// Stored after the base step, so it holds this step's check point position.
			posPrevCheck = checkPoint.position;
		}

		// サーブ時の透明度を戻す処理を入れるか
		if( isCheckServeStart )
		{
			// 透明度を有効にする
			this.TargetBall.SetAlpha( true );
		}

		// 当たり判定チェック
		if( ( IsServe && IsToss ) || ( IsReceiveEnable && this.TargetBall.BoundCnt > 0 ) )
		{
			// Hits are tested only on a tossed serve, or when receiving is enabled and the ball
			// has bounced at least once.
			this.HitCheck( TargetBall.Rigid );
		}
	}

	///<summary>
	/// 交点座標取得(2D)
	///</summary>
	///<param name="origin1" >線分１の起点位置</param>
	///<param name="direction1" >線分１の方向</param>
	///<param name="origin2" >線分２の起点位置</param>
	///<param name="direction2" >線分２の方向</param>
	///<returns>交点座標</returns>
	private Vector2 LineIntersect( Vector2 origin1, Vector2 direction1, Vector2 origin2, Vector2 direction2 )
	{
		Vector2 intersection = Vector2.zero;

		float tangent1 = direction1.y / direction1.x;
		float tangent2 = direction2.y / direction2.x;

		intersection.x = ( tangent1 * origin1.x - tangent2 * origin2.x + origin2.y - origin1.y ) / ( tangent1 - tangent2 );
		intersection.y = tangent1 * ( intersection.x - origin1.x ) + origin1.y;

		return intersection;
	}
}
