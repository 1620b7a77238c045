/*
 * Sets up and runs the rackets, the ball and the on-screen counters for one challenge stage. Every
 * setting comes from the stage that ChallengeStageManager has created, so that stage must exist
 * before Init runs. Init applies the stage's racket choices, builds each racket, places the ball
 * for the first serve and fills the time, stock and rally labels. Update counts down the time
 * limit and refreshes the rally count. Once the ball and every stage object have been at rest for
 * BALL_SET_INTERVAL seconds, it spends a stock and calls SetServeStandby to serve again, or sets
 * Scene_Challenge.isStageFailed. SetServeStandby and OnReceive decide which rackets may receive
 * the ball.
 */
using UnityEngine;

/**
	@file ChallengePlayerManager.cs
	@brief チャレンジシーンのキャラクター共通管理クラス
*/
public class ChallengePlayerManager : SingletonCustom<ChallengePlayerManager>
{
#region SerializeField
	// SerializeField
	[Header("ボール")]
	[SerializeField]
	private ChallengeBall			ball;
	public ChallengeRacket[]		arrayRacket;
	
	public Camera					cameraTarget;
	
	[SerializeField]
	[Header("ストック数表示")]
	private DisplayStockNum			displayStockNum;
	
	[SerializeField]
	[Header("エフェクト生成ルート")]
	private Transform				rootEffect;
	
	[Header("残り時間文字")]
	[SerializeField]
	private TextMesh				limitTimeText;
	
	[SerializeField]
	[Header("残り時間")]
	private TextMesh				limitTimeValueText;

	[Header("ラリー文字")]
	[SerializeField]
	private TextMesh				rallyText;
	
	[SerializeField]
	[Header("ラリー回数")]
	private TextMesh				rallynumText;
	
	[Header("汎用文字タイトル")]
	[SerializeField]
	private TextMesh				customTitleText;
	
	[SerializeField]
	[Header("汎用文字")]
	private TextMesh				customText;
	
	[SerializeField]
	[Header("机")]
	private BoxCollider[]			deskColliderList;
#endregion
	/// <summary>
	/// Index into arrayRacket of the player's racket. Init and SetServeStandby treat index 1 as the
	/// opponent.
	/// </summary>
	private readonly int			MAIN_PLAYER_RACKET_NO = 0;		// メインプレイヤーのラケット参照元
	
	private readonly int			DESK_GRAFFITI_MAX = 18;			// デスクの落書き画像の総数
	
	private int						serveMissCnt;					// サーブミス回数
	
	/// <summary>
	/// Copied from the stage in Init and decremented in Update each time a stock is spent. A
	/// negative stage value, like LIMIT_TIME play, makes the second argument to
	/// displayStockNum.SetStockNum true.
	/// </summary>
	private int						stockNum;						// ストック数
	
	/// <summary>
	/// Seconds remaining. Update counts it down only in LIMIT_TIME or STOCK_AND_LIMIT_TIME play,
	/// and AddLimitTime can raise it.
	/// </summary>
	private float					limitTime;						// 制限時間
	
	/// <summary>
	/// Seconds that the ball and all stage objects have been at rest. SetServeStandby resets it to
	/// 0, and a new serve is prepared once it reaches BALL_SET_INTERVAL.
	/// </summary>
	private float					ballSetInterval;				// ボールを置く間隔

	private float					BALL_SET_INTERVAL = 0.5f;				// ボールセット間隔
	
	/// <summary>
	/// Standby offset of the ball from its parent for a racket serve. Init negates z when the
	/// opponent serves, giving (0, 8.2, 3.7).
	/// </summary>
	private readonly Vector3		POS_DEFAULT = new Vector3( 0f, 8.2f, -3.7f);
	private bool					isBallSet;
	
	/**
		@brief サーブのラケット番号取得
		@return サーブのラケット番号
	*/
	public int ServeRacketNo { get; set; }	// サーブラケット

	/**
		@brief エフェクト生成ルート取得
		@return エフェクト生成ルート
	*/
	public Transform		RootEffect		{ get { return rootEffect;}}

	/**
		@brief デスクのコライダー取得
		@return デスクのコライダー
	*/
	public BoxCollider[]	DeskColliderList { get { return deskColliderList;}}

	/**
		@brief デスクのワールド座標取得
		@return デスクのワールド座標
	*/
	public Vector3	WorldPosDesk	{ get { return deskColliderList[0].transform.position;}}

	/**
		@brief 初期化
	*/
	public void Init()
	{
		// Stores the stage's racket model and colour for slot 0 (player) and, on the next call,
		// slot 1 (opponent), before the loop below creates the rackets.
		GameSaveData.SetSelectRacketNo( SingletonCustom<ChallengeStageManager>.Instance.GetStage().racketNo, ( GameSaveData.RACKET_COLOR_TYPE)SingletonCustom<ChallengeStageManager>.Instance.GetStage().racketColor, 0, true);
		
		GameSaveData.SetSelectRacketNo( SingletonCustom<ChallengeStageManager>.Instance.GetStage().racketNoEnemy, ( GameSaveData.RACKET_COLOR_TYPE)SingletonCustom<ChallengeStageManager>.Instance.GetStage().racketColorEnemy, 1, true);

		for( int i = 0; i < arrayRacket.Length; i++)
		{
			arrayRacket[i].CreateRacket();
			arrayRacket[i].Init();
		}

		// 最初のサーブ位置
		if( SingletonCustom<ChallengeStageManager>.Instance.CheckServeType( ChallengeData.ServeType.MACHINE))
		{
			// サーブマシンから開始
			ball.STATE_STANDBY( SingletonCustom<ChallengeStageManager>.Instance.GetStartingServeMachinePos());
		}
		else
		{
			// CalcManager.mCalcVector3 is a shared scratch vector here. It is set to POS_DEFAULT,
			// flipped in z for an opponent serve, then added to the ball parent's position.
			CalcManager.mCalcVector3 = POS_DEFAULT;

			// サーブは自分
			if( SingletonCustom<ChallengeStageManager>.Instance.CheckServeType( ChallengeData.ServeType.MYSELF))
			{
				ServeRacketNo = MAIN_PLAYER_RACKET_NO;
			}
			else
			{
				// サーブはenemy
				ServeRacketNo = 1;
				CalcManager.mCalcVector3.z = -CalcManager.mCalcVector3.z;	// -をつける
			}
			
			ball.STATE_STANDBY( ball.transform.parent.position + CalcManager.mCalcVector3);
SingletonCustom<ChallengePlayerManager>.Instance.GetBall().SetAlpha( false);
		}	

		// The opponent racket is shown only when the stage has a CPU enemy, although it was
		// created and initialised above either way.
		arrayRacket[1].gameObject.SetActive(SingletonCustom<ChallengeStageManager>.Instance.GetStage().isEnemy);

		stockNum = SingletonCustom<ChallengeStageManager>.Instance.GetStage().stockNum;
		limitTime = SingletonCustom<ChallengeStageManager>.Instance.GetStage().limitTime;
		
		// ストック数字表示のSetを行う
		displayStockNum.SetStockNum( this.stockNum, SingletonCustom<ChallengeStageManager>.Instance.CheckPlayType( ChallengeData.PlayType.LIMIT_TIME) || stockNum < 0);

		// The remaining-time value is filled in first because its rendered width is used to place
		// the label beside it.
		if( SingletonCustom<ChallengeStageManager>.Instance.CheckPlayType( ChallengeData.PlayType.LIMIT_TIME) || 
			SingletonCustom<ChallengeStageManager>.Instance.CheckPlayType( ChallengeData.PlayType.STOCK_AND_LIMIT_TIME))
		{
			limitTimeValueText.text = SingletonCustom<ChallengeStageManager>.Instance.GetStage().limitTime.ToString("0.0") + "秒";
		}
		else
		{
			limitTimeValueText.text = string.Empty;
		}
		
		if( limitTimeValueText.text != string.Empty)
		{
			limitTimeText.text = "剩余时间";
			// Sets the label's x to the value's x minus the value's rendered width minus 15, so
			// the label sits to the left. For example, a value at x = 100 with width 40 puts the
			// label at 45.
			limitTimeText.transform.SetPositionX( limitTimeValueText.transform.position.x - limitTimeValueText.GetComponent<Renderer>().bounds.size.x - 15f);
		}
		else
		{
			limitTimeText.text = string.Empty;
		}
		
		if( SingletonCustom<ChallengeStageManager>.Instance.CheckClearType( ChallengeData.ClearType.RALLY))
		{
			rallynumText.text = SingletonCustom<ChallengeStageManager>.Instance.GetStage().clearNeedNum + "次";
		}
		else
		{
			rallynumText.text = string.Empty;
		}
		
		// The rally label is placed against the target-count text (clearNeedNum). That text is
		// then replaced by the starting count, which Update rewrites each frame.
		if( rallynumText.text != string.Empty)
		{
			rallyText.text = "拉力";
			rallyText.transform.SetPositionX( rallynumText.transform.position.x - rallynumText.GetComponent<Renderer>().bounds.size.x - 15f);
			rallynumText.text = "0回";
		}
		else
		{
			rallyText.text = string.Empty;
		}
	}
	
	
	/**
		@brief 受け取り準備
	*/
	public void SetServeStandby( bool _retry = false)	// リトライならtrue
	{
		// 生成する場合
		if( SingletonCustom<ChallengeStageManager>.Instance.GetStage().isCreateCloneBall)
		{
			// リトライなら
			if( _retry)
			{
				// On a retry with isCreateCloneBall set, a clone of the ball is made before the
				// ball is served again.
				SingletonCustom<ChallengePlayerManager>.Instance.GetBall().CloneBall();	// クローン生成
			}
		}
		
		if( SingletonCustom<ChallengeStageManager>.Instance.CheckServeType( ChallengeData.ServeType.MACHINE))
		{
			// サーブマシンから開始
			SingletonCustom<ChallengeStageManager>.Instance.StartingServeMachine( ball);
			// With a serve machine, every racket may receive, the player's included.
			for( int i = 0; i < arrayRacket.Length; i++)
			{
				arrayRacket[i].IsReceiveEnable = true;
			}
		}
		else
		{
			ball.STATE_SERVE_STANDBY();
			for( int i = 0; i < arrayRacket.Length; i++)
			{
				// Only the racket that is not serving may receive, and the serving racket is then
				// told to serve.
				arrayRacket[i].IsReceiveEnable = i != ServeRacketNo;
			}
			arrayRacket[ServeRacketNo].SetServe();
		}
		// Restarts the rest timer, so Update waits a full interval again before the next respawn.
		ballSetInterval = 0f;
	}
	
	
	/**
		@brief 受け取れた描画表示
	*/
	public void OnReceive( int _racket_no)
	{
		// サーブは除外
		if( !ball.IsStopCheck())
		{
			return;
		}
	
		// Clears the ball's bounce, hit and stop-time counters so that each receive starts a fresh
		// count.
		ball.ResetBoundCnt();
		ball.ResetHitCnt();
		ball.ResetStopTimeLimit();
		for( int i = 0; i < arrayRacket.Length; i++)
		{
			// Any racket other than the one that just hit may receive next. With two rackets, this
			// alternates between slots 0 and 1.
			arrayRacket[i].IsReceiveEnable = i != _racket_no;
		}
	}
	
	/**
		@brief 毎フレーム処理
	*/
	public void Update()
	{
			// The rally count is refreshed before the game-running check, so it keeps updating
			// even on frames where Update returns early.
			if( SingletonCustom<ChallengeStageManager>.Instance.CheckClearType( ChallengeData.ClearType.RALLY))
			{
				rallynumText.text = SingletonCustom<ChallengePlayerManager>.Instance.GetBall().GetRallyCnt() + "次";
			}

		if( !Scene_Challenge.IsDuringGame(true)) return;
		
			// On stages without an enemy that have receiveEnableAutoReset set, the player's racket
			// is re-enabled during a rally so it can keep returning the ball alone.
			if( !SingletonCustom<ChallengeStageManager>.Instance.GetStage().isEnemy && ball.IsRally() && SingletonCustom<ChallengeStageManager>.Instance.GetStage().receiveEnableAutoReset)
			{
				SingletonCustom<ChallengePlayerManager>.Instance.arrayRacket[0].IsReceiveEnable = true;
			}

		if( SingletonCustom<ChallengeStageManager>.Instance.CheckPlayType( ChallengeData.PlayType.LIMIT_TIME) || 
			SingletonCustom<ChallengeStageManager>.Instance.CheckPlayType( ChallengeData.PlayType.STOCK_AND_LIMIT_TIME))
		{
			// For example, 30 with a deltaTime of 0.016 becomes 29.984, shown as 30.0. At or below
			// 0 the value shows 0 and the stage fails.
			limitTime -= Time.deltaTime;
			if( limitTime <= 0f)
			{
Debug.Log("时间到");		
				limitTimeValueText.text = "0秒";
				Scene_Challenge.isStageFailed = true;
			}
			else
			{				
				limitTimeValueText.text = limitTime.ToString("0.0") + "秒";		
			}
		}

		// While the ball is stopped or dropped and all stage objects are at rest, ballSetInterval
		// accumulates. After 0.5 seconds, the stock rules below decide between a retry serve and
		// failure.
		if( ball.IsDrop() || ball.IsStop())
		{
			if( SingletonCustom<ChallengeStageManager>.Instance.IsAllObjStopOrDrop() )
			{
				ballSetInterval += Time.deltaTime;
				if( ballSetInterval >= BALL_SET_INTERVAL)
				{
					// ストック制
					if( SingletonCustom<ChallengeStageManager>.Instance.CheckPlayType( ChallengeData.PlayType.STOCK) ||
						SingletonCustom<ChallengeStageManager>.Instance.CheckPlayType( ChallengeData.PlayType.STOCK_AND_LIMIT_TIME))
					{
						if( this.displayStockNum.IsEndlessStock())
						{
							SetServeStandby( true);
						}
						else
						{					
							// A stock is spent first. With isFailureStockNotEnough, the stage
							// fails when the remaining clear count exceeds the stocks left, for
							// example 3 targets still needed with 2 stocks. Otherwise a serve
							// follows only while more than 0 stocks remain.
							stockNum--;
							// ストックを使い切ったら失敗
							if( SingletonCustom<ChallengeStageManager>.Instance.GetStage().isFailureStockNotEnough &&
								SingletonCustom<ChallengeStageManager>.Instance.GetStage().GetClearNeedRestNum() > stockNum)
							{
								Scene_Challenge.isStageFailed = true;
							}
							else
							{
								displayStockNum.UpdateStockNum( stockNum);				
								if( this.stockNum > 0)
								{
									SetServeStandby( true);
								}
								else
								{
									Scene_Challenge.isStageFailed = true;
								}
							}
						}
					}
					// ストック制じゃない場合
					else
					{
						SetServeStandby( true);
					}
				}
			}
		}
	}

	/**
		@brief 制限時間を取得
		@return 制限時間
	*/
	public float GetLimitTime()
	{
		return limitTime;
	}
	
	/**
		@brief 制限時間を伸ばす
		@param[in] _addTime 伸ばす値
	*/
	public void AddLimitTime( float _addTime)
	{
		// Adds seconds to the countdown. A negative value shortens it.
		limitTime += _addTime;
	}
	
	/**
		@brief ボール取得
		@return ボール
	*/
	public ChallengeBall GetBall()
	{
		return ball;
	}
	
	// 汎用文字設定
	public void SetCustomText( string _title, string _text, string _maxText)
	{	
		// The width of _maxText is used to place the title, then the real text replaces it. This
		// keeps the title in place while the shown text changes length.
		customText.text			= _maxText;
		customTitleText.text	= _title;
		customTitleText.transform.SetPositionX( customText.transform.position.x - customText.GetComponent<Renderer>().bounds.size.x - 15f);
		customText.text			= _text;
	}
	
	// 汎用文字設定(文言ごとのずれリサイズは行わない)
	public void SetCustomText( string _text)
	{
		// Changes only the text. The title keeps the position set by the three-argument overload.
		customText.text = _text;
	}
	
	/**
		@brief ストック数取得
		@return ストック数
	*/
	public int GetStockNum()
	{
		return stockNum;
	}
	
	/**
		@brief ラケット取得
		@param[in] _player 自分 or 相手
		@return ラケット
	*/
	public ChallengeRacket GetRacket( int _player = 0)
	{
		// Indexes arrayRacket directly, so an index outside its length throws.
		return arrayRacket[_player];
	}
}
