/*
 * Runs a table-tennis style match on a desk-shaped court. Init clears the previous scene objects
 * and, depending on the saved game mode, restores a suspended or continued single-play area. It
 * then builds the desk, floor and decoration from Resources, prepares the rackets and ball, and
 * hands off to a per-mode area setup that serves only after the camera animation has played.
 * During play, OnReceive, OnPointEnter and the rule events (OnServeNet, OnOut, OnServeMiss) gate
 * which racket may hit. After a score, OnEndScoreDisplay swaps the server, turns points into sets
 * and either ends the match, moves to the next area or sets up a new serve. IsWait and isPointCnt
 * are shared flags that hold play back between these steps.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// メインゲームのマネージャースクリプト
/// </summary>
public class MainGameManager : SingletonCustom<MainGameManager>
{
	/// <summary> ラケットNO_プレイヤー／メインプレイヤーで固定 </summary>
	public static readonly int MAIN_PLAYER_RACKET_NO = 0;
	/// <summary> ラケットNO_CPU </summary>
	public static readonly int CPU_RACKET_NO = 1;
	/// <summary> 机のサブセットのインデックス最大。５種類の机がある </summary>
	private static readonly int DESK_SUBSET_MAX = 5;
	/// <summary> 得点エリア数 </summary>
	private static readonly int AREA_POINT = 10;
	/// <summary> ボスエリアの間隔 </summary>
	public static readonly int AREA_BOSS_SEPARATION = 5;

	/// <summary> ボスエフェクトインスタンス </summary>
	private GameObject instanceBossEffect = null;

	/// <summary> タッチスケール </summary>
	public Vector2 TouchScale{ get; set; }
	/// <summary> サーブラケット </summary>
	public int ServeRacketNo { get; set; }
	/// <summary> 影レンダラー </summary>
	[SerializeField, Header("影レンダラー")]
	private Renderer[] arrayShadowRenderer = null;

	/// <summary> 机生成ルート </summary>
	[Header("机生成ルート")]
	[SerializeField]
	private Transform rootDesk = null;
	/// <summary> ネット生成ルート </summary>
	[Header("ネット生成ルート")]
	[SerializeField]
	private Transform rootNet = null;
	/// <summary> らくがき生成ルート </summary>
	[SerializeField, Header("らくがき生成ルート")]
	private Transform rootDeskGraffiti = null;
	/// <summary> エフェクト生成ルート </summary>
	[Header("エフェクト生成ルート")]
	[SerializeField]
	private Transform rootEffect = null;
	/// <summary> エフェクト生成ルート </summary>
	public Transform RootEffect { get{ return rootEffect; } }
	/// <summary> らくがき </summary>
	[Header("らくがき")]
	[SerializeField]
	private DeskGraffiti deskGraffiti = null;
	/// <summary> 床面レンダラー </summary>
	[SerializeField, Header("床面レンダラー")]
	private Renderer renderFloor = null;
	/// <summary> 床面テクスチャ </summary>
	[Header("床面テクスチャ")]
	[SerializeField]
	private Texture2D[] arrayTexFloor = null;
	/// <summary> ボール </summary>
	[SerializeField, Header("ボール")]
	private Ball ball = null;
	/// <summary> 机コリジョン配列 </summary>
	private BoxCollider[] arrayColDesk = new BoxCollider[ 2 ];
	/// <summary> 机コリジョン配列の Get </summary>
	public BoxCollider[] ArrayColDesk{ get{ return arrayColDesk; } }
	/// <summary> 机の Position </summary>
	private Vector3 posDesk;
	/// <summary> 机の Position の Get </summary>
	public Vector3 WorldPosDesk{ get{ return arrayColDesk[ 0 ].transform.position; } }
	/// <summary> ラケット配列 </summary>
	[SerializeField, Header("ラケット配列")]
	private MainRacket[] arrayRacket = null;
	/// <summary> 机サブセットのインデックス </summary>
	private int deskSubsetIdx = 0;
	/// <summary> カメラ </summary>
	[Header("カメラ")]
	[SerializeField]
	private Camera cameraTarget = null;
	/// <summary> カメラアニメーション </summary>
	[SerializeField, Header("カメラアニメーション")]
	private Animation animCamera = null;
	/// <summary> シングルプレイ時の得点配列 </summary>
	private int[] arrayPoint = new int[ 2 ];
	/// <summary> 得点配列の Get/Set </summary>
	public int[] ArrayPoint{
		// The getter hands out the array itself, so callers that write into it change the scores
		// that OnEndScoreDisplay and CreateSuspendData read; the setter swaps the array that
		// ResetScore later zeroes.
		get{ return arrayPoint; }
		set{ arrayPoint = value; }
	}
	/// <summary> シングルプレイ時のセット数配列 </summary>
	private int[] arraySet = new int[ 2 ];
	/// <summary> セット数配列の Get/Set </summary>
	public int[] ArraySet{
		// Same as ArrayPoint: the live set-count array, index 0 for the main player and 1 for the
		// opponent, counted in OnEndScoreDisplay and zeroed by ResetScore.
		get{ return arraySet; }
		set{ arraySet = value; }
	}
	/// <summary> ラケット配列の Get </summary>
	public MainRacket[] ArrayRacket{
		// Index 0 is the main player's racket and index 1 the opponent's, matching
		// MAIN_PLAYER_RACKET_NO and CPU_RACKET_NO.
		get{ return arrayRacket; }
	}

	/// <summary> エリアオブジェクト生成範囲 </summary>
	[SerializeField, Header("エリアオブジェクト生成範囲")]
	private BoxCollider[] arrayBoxColAreaObj = null;
	/// <summary> エリアオブジェクト生成ルート </summary>
	[Header("エリアオブジェクト生成ルート")]
	[SerializeField]
	private Transform rootAreaObj = null;

	/// <summary> カメラのデフォルトポジション </summary>
	private readonly Vector3 CAMERA_DEF_POS = new Vector3( 0f, 17.86f, -5.61f );
	/// <summary> 現在の机情報 </summary>
	private GameObject objCurrentDesk = null;
	/// <summary> 現在の机情報の机コリジョン情報 </summary>
	private DeskSetting currentDeskSetting = null;
	/// <summary> 現在のシングルプレイエリア番号 </summary>
	public int SingleAreaNum { get; set; }
	/// <summary> マルチプレイ時の Yourサーブ マークインスタンス </summary>
	private GameObject instanceEffectYourServe = null;
	/// <summary>得点カウント中に得点が入ったか </summary>
	private bool isPointCnt = false;

	/// <summary> 処理待ちフラグ </summary>
	public bool IsWait{ get; set; }

	/// <summary>
	/// メインプレイヤー側のレシーブ待機処理
	/// </summary>
	/// <param name="_racket_no"></param>
	public void OnReceive( int _racket_no ){

		// Between OnPointEnter and OnEndScoreDisplay a hit must not re-enable receiving, so the
		// call is ignored while a point is being counted.
		if( isPointCnt ){
			return;
		}

		// Only the racket that did not just hit may receive next; with two rackets and _racket_no
		// 0, racket 0 gets false and racket 1 gets true.
		for( int i = 0; i < arrayRacket.Length; ++i ){
			arrayRacket[ i ].IsReceiveEnable = ( i == _racket_no ) ? false : true;
		}

		// The ball trail switches to the colour of the racket that last hit it.
		ball.ChangeTrailColor( _racket_no );
	}

	/// <summary>
	/// 得点処理開始時の引数
	/// </summary>
	public void OnPointEnter(){
		// 得点カウント開始を通知
		isPointCnt = true;

		// Every racket stops receiving, so no hit can count while the point is being shown;
		// OnReceive stays blocked until OnEndScoreDisplay clears isPointCnt.
		for( int i = 0; i < arrayRacket.Length; ++i ){
			arrayRacket[ i ].IsReceiveEnable = false;
		}
	}

	/// <summary>
	/// Runs after the score display. It clears the point-count flag, then flips the server; 1 -
	/// ServeRacketNo only toggles between 0 and 1.
	/// </summary>
	public void OnEndScoreDisplay(){

		isPointCnt= false;

		//サーブ権交代
		ServeRacketNo = 1 - ServeRacketNo;
		// A side whose points reached the point setting wins a set. For example, with the
		// normal-area setting of 3 and points {3, 1}, arraySet[0] goes up by one.
		for( int i = 0; i < arrayPoint.Length; ++i ){
			if( arrayPoint[ i ] >= GameSaveData.GetMainGamePointSetting() ){

				//セット数を増やす
				arraySet[ i ]++;

				//マルチでのセットのエフェクトの表示
				if( GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.MULTI ){
					LayoutManager.Instance.ShowMultiSetEffect( i );
				}

				//セットを取っても終わってない
				if( arraySet[ i ] < GameSaveData.GetMainGameSetSetting() ){
					// Both sides' points go back to 0 only while the set winner is still short of
					// the set target; once the target is met the points are left as they are.
					for( int k = 0; k < arrayPoint.Length; ++k ){
						arrayPoint[ k ] = 0;
					}
				}
			}
		}

		//メインプレイヤーと相手チームの取得セット数をのぞく。
		for( int i = 0; i < arraySet.Length; ++i ){
			// A side with enough sets ends the round. IsWait holds play until an area setup or the
			// result screen takes over.
			if( arraySet[ i ] >= GameSaveData.GetMainGameSetSetting() ){

				//各プレイヤーの開始処理をまつ
				IsWait = true;

				switch( GameSaveData.GetSelectMainGameMode() ){
				case GameSaveData.MainGameMode.SINGLE:
					// In single play, a main-player win moves on to the next area. In boss areas
					// (area number a multiple of AREA_BOSS_SEPARATION, e.g. 5 or 10) the move is
					// delayed by 0.5 seconds.
					if( i == MAIN_PLAYER_RACKET_NO ){

						if( SingleAreaNum % AREA_BOSS_SEPARATION == 0f ){

							WaitAfterExec( 0.5f, () => {
								//ネクストエリアの表示
								NextArea();
							});
						}else{
							NextArea();
						}
						return;
					}else{
						// The opponent won in single play: the serve is reset first, then the
						// player may get a two-button dialog or goes straight to the result
						// screen.
						SetServeSetting();

						// The dialog appears only when a video ad can play and no continue area is
						// stored. CompleteVideoAd stores one and Init keeps a non-zero value, so
						// while it stays set a loss goes straight to the result.
						if( AdManager.Instance.IsCanPlayVideoAds( true ) && GameSaveData.GetVideoContinue() == 0 ){
							// First button: stop the BGM and play a video ad whose outcome goes to
							// CompleteVideoAd. Second button: show the result.
							DM.Instance.OpenDialog(
								DM.PARAM_LIST.DIALOG_TEXT, "看一段广告" + System.Environment.NewLine + "从现在的关卡" + System.Environment.NewLine + "重新开始吗？",
								DM.PARAM_LIST.SHOW_BACK_FADE, true,
								DM.PARAM_LIST.DIALOG_SIZE_H, 380f,
								DM.PARAM_LIST.DIALOG_SIZE_W, 600f,
								DM.PARAM_LIST.CALL_BACK, DM.List( new System.Action( () => {
									SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM, true );
									AdManager.Instance.PlayVideoAds( CompleteVideoAd, false );
								}), new System.Action( () => {
										LayoutManager.Instance.ShowResult();
									}) ),
								DM.PARAM_LIST.BUTTON_TEXT,DM.List( "是", "否" )
							);
						}else{
							LayoutManager.Instance.ShowResult();
						}
					}
					break;
				// Multi and network play have no area progression, so a won match goes directly to
				// the result screen.
				case GameSaveData.MainGameMode.MULTI:
				case GameSaveData.MainGameMode.NETWORK:
					LayoutManager.Instance.ShowResult();
					break;
				}

				if( GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.SINGLE ){
					if( i == MAIN_PLAYER_RACKET_NO ){
						NextArea();
						return;
					}
				}
			}
		}

		// No side reached the set target, so the score UI is refreshed and a new serve is set up
		// for the server swapped above.
		LayoutManager.Instance.RefreshScore();
		SetServeSetting();

	}

	/// <summary>
	/// ビデオ広告が見終わったあとのコールバック
	/// </summary>
	/// <param name="_success"></param>
	private void CompleteVideoAd( bool _success )
	{
		// After a successful ad, the current area is saved as the continue point and the main game
		// scene is reloaded; Init then reads it back and restarts that area. On failure the result
		// is shown.
		if( _success ){
			GameSaveData.SetVideoContinue( this.SingleAreaNum );
			SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT, false, 0f );
		}else{
			LayoutManager.Instance.ShowResult();
		}
	}

	/// <summary>
	/// ボールがネットに当たった
	/// </summary>
	public void OnServeNet(){
		// A net on the serve scores nothing. IsWait is held until the rule effect ends, and the
		// same server serves again.
		IsWait = true;

		//ネットエフェクト生成
		GameObject objEffectNet = Instantiate(Resources.Load("EffectRuleText")) as GameObject;
		objEffectNet.transform.parent = rootEffect;
		objEffectNet.transform.localPosition = Vector3.zero;
		EffectRuleText efNet = objEffectNet.GetComponent<EffectRuleText>();
		efNet.Show(EffectRuleText.Type.NET, ()=>
		{
			// イベント後
			IsWait = false;
			SetServeSetting();
		});
	}

	/// <summary>
	/// ボールがコート外たった
	/// </summary>
	/// <param name="_case_text">アウトの理由テキスト</param>
	/// <param name="_point_racket_no">得点するラケット</param>
	public void OnOut( string _case_text, int _point_racket_no ){

		//アウトエフェクト生成
		GameObject objEffectOut = Instantiate(Resources.Load("EffectRuleText")) as GameObject;
		objEffectOut.transform.parent = rootEffect;
		objEffectOut.transform.localPosition = Vector3.zero;
		EffectRuleText efOut = objEffectOut.GetComponent<EffectRuleText>();
		// The point goes to _point_racket_no only when the OUT effect finishes. The reason text is
		// passed in after Show has been called.
		efOut.Show(EffectRuleText.Type.OUT, ()=>
		{
			// イベント後
			LayoutManager.Instance.AddPoint( _point_racket_no );
		});
		efOut.SetOutText( _case_text );
	}

	/// <summary>
	/// A missed serve gives the point to the receiver; with ServeRacketNo 0 the point goes to
	/// racket 1.
	/// </summary>
	public void OnServeMiss(){

		//サーブミスエフェクト生成
		GameObject objEffectServeMiss = Instantiate(Resources.Load("EffectRuleText")) as GameObject;
		objEffectServeMiss.transform.parent = rootEffect;
		objEffectServeMiss.transform.localPosition = Vector3.zero;
		EffectRuleText efServeMiss = objEffectServeMiss.GetComponent<EffectRuleText>();
		efServeMiss.Show(EffectRuleText.Type.SERVE_MISS, ()=>
		{
			// イベント後
			LayoutManager.Instance.AddPoint( 1 - ServeRacketNo );
		});
	}

	/// <summary>
	/// True only while the main player holds the serve, has not tossed yet and nothing is waiting.
	/// </summary>
	public bool IsSuspendTiming()
	{
		if( arrayRacket[ MAIN_PLAYER_RACKET_NO ].IsServe && !arrayRacket[ MAIN_PLAYER_RACKET_NO ].IsToss && !IsWait ){
			return true;
		}
		return false;
	}

	/// <summary>
	/// 机のコリジョンからはみ出てないかどうか
	/// </summary>
	/// <returns><c>true</c>, if desk edge was checked, <c>false</c> otherwise.</returns>
	/// <param name="_pos_ball">ボールのワールド座標</param>
	public bool CheckDeskEdge( Vector3 _pos_ball, float _rad )
	{
		// The ball's z sign picks the half: z < 0 uses the front collider (index 0), otherwise the
		// back collider (index 1).
		int idx;

		//ボールがコートのどちらにあるか格納
		if( _pos_ball.z < 0 ){
			idx = 0;
		}else{
			idx = 1;
		}

		// Returns true when the ball, widened by _rad, lies wholly outside that half on x or z.
		// The x range is posDesk.x ± size.x/2, and z is posDesk.z + center.z ± size.z/2. Example:
		// posDesk z 0, center.z -1.5, size.z 3 gives -3..0; a ball at z -3.5 with _rad 0.2 reaches
		// only -3.3, so the result is true.
		if( ( _pos_ball.x + _rad < posDesk.x - arrayColDesk[ idx ].size.x / 2f || 
		      _pos_ball.x - _rad > posDesk.x + arrayColDesk[ idx ].size.x / 2f ) ||
			( _pos_ball.z + _rad < posDesk.z + arrayColDesk[ idx ].center.z - arrayColDesk[ idx ].size.z / 2f || 
			  _pos_ball.z - _rad > posDesk.z + arrayColDesk[ idx ].center.z + arrayColDesk[ idx ].size.z / 2f ) ){
			return true;
		}
		return false;
	}

	/// <summary>
	/// スマッシュチャンスの判定。今のところ、常にtrue
	/// </summary>
	/// <returns>The smash chance.</returns>
	/// <param name="_pos_ball">Position ball.</param>
	public bool CheckSmashChance( Vector3 _pos_ball ){
		// Always returns true whatever the ball position.
		return true;
	}

	/// <summary>
	/// ラケットの位置をリセット
	/// </summary>
	public void Reset(){
		// Only the racket positions are reset; scores, ball and serve stay unchanged.
		for( int i = 0; i < arrayRacket.Length; ++i ){
			arrayRacket[ i ].ResetPosition();
		}
	}

	/// <summary>
	/// ゲームのセットアップ。
	/// </summary>
	public void Init()
	{
		// Every new game starts with the main player serving.
		ServeRacketNo = MAIN_PLAYER_RACKET_NO;

		// Scores are zeroed before the layout is built from them.
		ResetScore();
		LayoutManager.Instance.SetLayout();

		//エフェクト削除
		foreach( Transform child in rootEffect ){
			Destroy( child.gameObject );
		}

		//ネット削除
		foreach( Transform child in rootNet ){
			Destroy( child.gameObject );
		}

		//いらないオブジェクト削除
		foreach( Transform child in rootAreaObj ){
			Destroy( child.gameObject );
		}

		//各終了を待つ
		IsWait = true;

		// The area starts from the saved selection. Only SINGLE reads suspend data; every other
		// mode keeps the empty string.
		SingleAreaNum = GameSaveData.GetSelectArea();
		string suspendData = string.Empty;

		//モード毎で処理を分ける
		GameSaveData.MainGameMode mode = GameSaveData.GetSelectMainGameMode();
		switch( mode ){
		case GameSaveData.MainGameMode.SINGLE:

			//サスペンドからの切り替え
			suspendData = GameSaveData.GetSuspendData();

			break;
		}

		// Suspend data has the form "area,mainPoints,cpuPoints", as written by CreateSuspendData;
		// "7,2,1" gives area 7 and points 2 and 1. An empty string is never indexed, because
		// isFromSuspend is then false.
		string[] arraySuspend = suspendData.Split( new char[]{ ',' } );
		bool isFromSuspend = !string.IsNullOrEmpty( suspendData );
		//データありなら切り替え
		if( isFromSuspend ){ 

			SingleAreaNum = int.Parse( arraySuspend[ 0 ] ); 
			arrayPoint[ MAIN_PLAYER_RACKET_NO ] = int.Parse( arraySuspend[ 1 ] );
			arrayPoint[ CPU_RACKET_NO ] = int.Parse( arraySuspend[ 2 ] );

			LayoutManager.Instance.RefreshSingleArea();
			LayoutManager.Instance.RefreshScore();

			// The suspend data is cleared once used, so a later Init starts fresh unless it is
			// written again.
			GameSaveData.SetSuspendData( string.Empty );

		}else
			if( GameSaveData.GetVideoContinue() != 0 ){// ステージ途中再開データあるかどうか ありなら、ステージ番号置き換え

				// Without suspend data, a stored continue area replaces the selected area.
				SingleAreaNum = GameSaveData.GetVideoContinue();

			}else{
				GameSaveData.SetVideoContinue( 0 );
			}

		LayoutManager.Instance.RefreshSingleArea();

		//机削除
		foreach( Transform child in rootDesk ){
			Destroy( child.gameObject );
		}

		string deskPath = string.Empty;

		//モード毎で机変更
		switch( GameSaveData.GetSelectMainGameMode() ){
		case GameSaveData.MainGameMode.SINGLE:
			//現在のエリア番号を机ファイル数で割った余りのファイルを使用
			deskPath = "Desk_single_" + ( SingleAreaNum % GameDataParams.AREA_NUM );
			arrayRacket[ CPU_RACKET_NO ].SetPlayType( Racket.PlayType.Cpu );
			break;
		case GameSaveData.MainGameMode.CHALLENGE:
		case GameSaveData.MainGameMode.TUTORIAL:
			//現在のエリア番号を机ファイル数で割った余りのファイルを使用
			deskPath = "Desk_single_" + ( SingleAreaNum % GameDataParams.AREA_NUM );
			// Challenge and tutorial are saved as SINGLE from here on, so the switches below and
			// OnEndScoreDisplay treat them as single play.
			GameSaveData.SetSelectMainGameMode( GameSaveData.MainGameMode.SINGLE );
			arrayRacket[ CPU_RACKET_NO ].SetPlayType( Racket.PlayType.Cpu );
			break;
		case GameSaveData.MainGameMode.MULTI:
			// The chosen desk number is clamped into 0..DESK_NUM-1. The second racket is driven by
			// a player, and both grips are set up.
			deskPath = "Desk_" + Mathf.Clamp( GameSaveData.GetSelectDeskNo(), 0, GameDataParams.DESK_NUM - 1 );
			arrayRacket[ CPU_RACKET_NO ].SetPlayType( Racket.PlayType.Player );
			for( int i = 0; i < arrayRacket.Length; ++i ){
				arrayRacket[ i ].InitGrip();
			}
			break;
		case GameSaveData.MainGameMode.NETWORK:
			//生成する机はランダムで
			deskPath = "Desk_" + Random.Range( 0, GameDataParams.DESK_NUM );
			arrayRacket[ CPU_RACKET_NO ].SetPlayType( Racket.PlayType.Cpu );
			break;
		}

		// The desk instance keeps the prefab's local position under rootDesk. posDesk caches that
		// position for CheckDeskEdge and the graffiti, and arrayColDesk takes the desk's front and
		// back colliders.
		GameObject objDesk = Resources.Load( "Desk/" + deskPath ) as GameObject;
		objCurrentDesk = Instantiate<GameObject>( objDesk );
		objCurrentDesk.transform.parent = rootDesk;
		objCurrentDesk.transform.localPosition = objDesk.transform.localPosition;
		objCurrentDesk.name = "fbx_Desk";
		posDesk = objCurrentDesk.transform.localPosition;
		currentDeskSetting = objCurrentDesk.GetComponent< DeskSetting >();
		arrayColDesk[ 0 ] = currentDeskSetting.GetFrontCol();
		arrayColDesk[ 1 ] = currentDeskSetting.GetBackCol();

		// The area-object spawn boxes are handed to the desk's DeskSetting.
		currentDeskSetting.SetDrop( arrayBoxColAreaObj );

		int deskNo = currentDeskSetting.GetDeskNo();

		// When resuming, the '/'-separated indices saved by CreateSuspendData are replayed in
		// order ("3/5" calls SetSuspendResume with 3 and then 5), then cleared.
		if( isFromSuspend ){
			//サスペンドの時

			//机の上の動くオブジェクトのリスト作り直し
			string suspendAreaObj = GameSaveData.GetSuspendAreaObj();
			if( !string.IsNullOrEmpty( suspendAreaObj ) ){
				string[] arrayAreaObj = suspendAreaObj.Split( new char[]{ '/' } );
				for( int i = 0; i < arrayAreaObj.Length; ++i ){
					currentDeskSetting.SetSuspendResume( int.Parse( arrayAreaObj[ i ] ) );
				}
			}
			GameSaveData.SetSuspendAreaObj( string.Empty );
		}else{
			//何もされないなら初期値を入れる
			GameSaveData.SetSingleAreaPoint( AREA_POINT );
		}

		//机の見た目のサブセットをランダムで選ぶ
		//先回選んだやつはランダムから除外
		int subsetIdx = Random.Range( 0, DESK_SUBSET_MAX );
		// Rerolls until the subset differs from the last one, so the same desk look never appears
		// twice in a row. With five subsets each roll succeeds 4 times in 5. On the first Init,
		// subset 0 is excluded because deskSubsetIdx starts at 0.
		while( subsetIdx == deskSubsetIdx ){
			//重複してる限り振り直し
			subsetIdx = Random.Range( 0, DESK_SUBSET_MAX );
		}
		deskSubsetIdx = subsetIdx;

		// The desk type picks the floor texture and the decoration subset. PINGPONG_TABLE gets no
		// subset, and CRAFT reuses texture 1 with a tint.
		switch( (GameDataParams.DeskType)deskNo ){
		case GameDataParams.DeskType.NORMAL:
			renderFloor.material.mainTexture = arrayTexFloor[ 0 ];
			renderFloor.material.color = Color.white;
			// Subset prefab paths combine the type digit and subset index; a NORMAL desk with
			// subset 3 loads "DeskSubset/Desk_0_subset_3".
			GameObject objSubsetNormal = Instantiate(Resources.Load("DeskSubset/Desk_0_subset_" + deskSubsetIdx)) as GameObject;
			objSubsetNormal.transform.parent = objCurrentDesk.transform;
			objSubsetNormal.transform.SetLocalPosition( 0f, 0f, 0f );
			break;
		case GameDataParams.DeskType.SCIENCE:
			renderFloor.material.mainTexture = arrayTexFloor[ 1 ];
			renderFloor.material.color = Color.white;
			GameObject objSubsetScience = Instantiate(Resources.Load("DeskSubset/Desk_1_subset_" + deskSubsetIdx)) as GameObject;
			objSubsetScience.transform.parent = objCurrentDesk.transform;
			objSubsetScience.transform.SetLocalPosition( 0f, 0f, 0f );
			break;
		case GameDataParams.DeskType.CRAFT:
			renderFloor.material.mainTexture = arrayTexFloor[ 1 ];
			renderFloor.material.color = new Color32( 186, 174, 168, 255 );
			GameObject objSubsetCraft = Instantiate(Resources.Load("DeskSubset/Desk_2_subset_" + deskSubsetIdx)) as GameObject;
			objSubsetCraft.transform.parent = objCurrentDesk.transform;
			objSubsetCraft.transform.SetLocalPosition( 0f, 0f, 0f );
			break;
		case GameDataParams.DeskType.PINGPONG_TABLE:
			renderFloor.material.mainTexture = arrayTexFloor[ 2 ];
			renderFloor.material.color = Color.white;
			break;
		}

		// The graffiti gets the desk number, position and colliders chosen above.
		deskGraffiti.SetColor( deskNo, posDesk, arrayColDesk );

		//ボスエリアかどうか
		arrayRacket[ CPU_RACKET_NO ].IsBoss = ( SingleAreaNum % AREA_BOSS_SEPARATION == 0 );

		// IsBoss is set before CreateRacket, so the opponent's racket is built with its boss state
		// already known.
		for( int i = 0; i < arrayRacket.Length; ++i ){
			arrayRacket[ i ].CreateRacket();
		}
		ball.SetColor( Ball.ColorType.Normal );
		// Each side's trail colour comes from its racket data, indexed by that racket's colour
		// number.
		ball.SetTrailColor( arrayRacket[ MAIN_PLAYER_RACKET_NO ].BaseData.ballTrailColor[ arrayRacket[ MAIN_PLAYER_RACKET_NO ].ColorNo ],
			arrayRacket[ CPU_RACKET_NO ].BaseData.ballTrailColor[ arrayRacket[ CPU_RACKET_NO ].ColorNo ] );

		// IsWait is still true here, so in multi play the YourServe mark is not spawned yet; the
		// area setups call SetServeSetting again once waiting ends.
		SetServeSetting();

		//サーブ設定とシーン読み込みが終わったらゲームスタート
		switch( GameSaveData.GetSelectMainGameMode() ){
		case GameSaveData.MainGameMode.SINGLE:
			// Single play takes its camera position from the desk setting.
			cameraTarget.transform.parent.localPosition = currentDeskSetting.PosDefCamera;
			cameraTarget.transform.parent.SetEulerAnglesX( 68.395f );

			//ボスエリアかどうか
			if( SingleAreaNum % AREA_BOSS_SEPARATION == 0 ){
				// Boss areas (area numbers divisible by AREA_BOSS_SEPARATION, including 0) get
				// boss music and ball colours; the suspend flag skips the area intro effect.
				SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM, true );
				SingletonCustom<AudioManager>.Instance.BgmPlay( AudioManager.BGM_INDEX.BOSS, true, 0f, GameDataParams.BGM_VOLUME );
				ball.SetColor( Ball.ColorType.Boss );
				ball.SetAlpha( false );
				SetBossArea( isFromSuspend );
			}else{
				SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM, true );
				SingletonCustom<AudioManager>.Instance.BgmPlay( AudioManager.BGM_INDEX.MAIN_GAME, true, 0f, GameDataParams.BGM_VOLUME );
				SetNormalArea( isFromSuspend );
			}
			break;
		case GameSaveData.MainGameMode.MULTI:
			// SetMultiArea starts the camera animation and this line stops it at once. The serve
			// timer still waits for the clip length, while IsWait is cleared here.
			SetMultiArea();
			cameraTarget.transform.parent.SetLocalPosition( 0f, 17.5f, 0f );
			cameraTarget.transform.parent.SetEulerAnglesX( 90f );

			animCamera.Stop();

			IsWait = false;
			break;
		case GameSaveData.MainGameMode.NETWORK:
			SetNetworkArea();
			// Network play uses a fixed camera pose, and SetNetworkArea clears IsWait later.
			cameraTarget.transform.parent.SetLocalPosition( 0f, 16.48f, -5.06f );
			cameraTarget.transform.parent.SetEulerAnglesX( 68.395f );
			break;
		}
	}

	/// <summary>
	/// お互いにサーブを打つ位置に整理
	/// </summary>
	private void SetServeSetting(){

		//サーブするラケット以外は待機

		ball.Init();
		// Resets the ball and every racket for a new serve. Every racket gets the ball and is
		// reinitialised; only the non-servers may receive, and then the server is put into serve
		// state.
		ball.DisableTrail();

		//ボールにラケットを登録
		for( int i = 0; i < arrayRacket.Length; ++i ){
			arrayRacket[ i ].SetBall( ball );

			arrayRacket[ i ].Init();
			arrayRacket[ i ].IsReceiveEnable = ( i == ServeRacketNo ) ? false : true;
		}

		arrayRacket[ ServeRacketNo ].SetServe();

		// In multi play, the YourServe mark is spawned only when nothing is waiting and no mark
		// exists yet, so there is at most one instance.
		if( GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.MULTI ){
			//マルチだけ
			//Yourサーブマークを出す
			if( !IsWait ){
				if( instanceEffectYourServe == null ){
					instanceEffectYourServe = Instantiate(Resources.Load("EffectYourServe")) as GameObject;
					instanceEffectYourServe.transform.parent = rootEffect;
					instanceEffectYourServe.transform.localPosition = Vector3.zero;

					// The mark is turned 180 degrees when racket 1 serves, facing that player's
					// side.
					if( ServeRacketNo == CPU_RACKET_NO ){
						instanceEffectYourServe.transform.SetEulerAnglesZ( 180f );
					}

				}
			}
		}
	}

	/// <summary>
	/// スコアのデータのリセット
	/// </summary>
	public void ResetScore(){

		// Clears both points and sets for both sides, leaving the server as it is.
		for( int i = 0; i < arrayPoint.Length; ++i ){
			arrayPoint[ i ] = 0;
		}

		for( int i = 0; i < arraySet.Length; ++i ){
			arraySet[ i ] = 0;
		}
	}

	/// <summary>
	/// サスペンドデータの作成
	/// </summary>
	public void CreateSuspendData(){
		// Writes "area,mainPoints,cpuPoints", the format Init parses.
		GameSaveData.SetSuspendData( SingleAreaNum + "," + arrayPoint[ MAIN_PLAYER_RACKET_NO ] + "," + arrayPoint[ CPU_RACKET_NO ] );

		string dataStr = string.Empty;
		List<int> fallObjectIdx = currentDeskSetting.GetFallObjectIdx();

		// Joins the fallen-object indices with '/'; [2, 4, 7] becomes "2/4/7". An empty list gives
		// an empty string, which Init skips.
		for( int i = 0; i < fallObjectIdx.Count; ++i ){
			if( i == 0 ){
				dataStr += fallObjectIdx[ i ];
			}else{
				dataStr += "/" + fallObjectIdx[ i ];
			}
		}

		GameSaveData.SetSuspendAreaObj( dataStr );
	}

	/// <summary>
	/// 次のエリアに進む
	/// </summary>
	private void NextArea(){
		//エリア得点の加算
		GameSaveData.SetSingleAreaPoint( GameSaveData.GetSingleAreaPoint() + AREA_POINT );
		// The area score first gains AREA_POINT, so 20 becomes 30. The rest runs hidden behind the
		// fade-in, which lasts 0.75 seconds.
		LayoutManager.Instance.TransFadeIn( ()=>
		{
			// Rebuilds the court for the next area in the same way as Init, but the player's
			// racket is kept and only the opponent's racket is rebuilt.
			SingleAreaNum += 1;
			ResetScore();

			//机削除
			foreach( Transform child in rootDesk ){
				Destroy( child.gameObject );
			}

			// Uses the same modulo rule as Init, so the area number alone picks the desk.
			string deskPath = "Desk_single_" + ( SingleAreaNum % GameDataParams.AREA_NUM );

			GameObject objDesk = Resources.Load( "Desk/" + deskPath ) as GameObject;
			objCurrentDesk = Instantiate<GameObject>( objDesk );
			objCurrentDesk.transform.parent = rootDesk;
			objCurrentDesk.transform.localPosition = objDesk.transform.localPosition;
			objCurrentDesk.name = "fbx_Desk";
			posDesk = objCurrentDesk.transform.localPosition;
			currentDeskSetting = objCurrentDesk.GetComponent< DeskSetting >();
			arrayColDesk[ 0 ] = currentDeskSetting.GetFrontCol();
			arrayColDesk[ 1 ] = currentDeskSetting.GetBackCol();

			currentDeskSetting.SetDrop( arrayBoxColAreaObj );

			int deskNo = currentDeskSetting.GetDeskNo();
			// Each new area starts with the main player serving.
			ServeRacketNo = MAIN_PLAYER_RACKET_NO;
			LayoutManager.Instance.RefreshScore();
			LayoutManager.Instance.RefreshSingleArea();
			arrayRacket[ CPU_RACKET_NO ].IsBoss = ( SingleAreaNum % AREA_BOSS_SEPARATION == 0 );
			// IsBoss is set before CreateRacket, so the new opponent is built with the right boss
			// state, then reinitialised.
			arrayRacket[ CPU_RACKET_NO ].CreateRacket();
			arrayRacket[ CPU_RACKET_NO ].Init();
			ball.SetTrailColor( arrayRacket[ MAIN_PLAYER_RACKET_NO ].BaseData.ballTrailColor[ arrayRacket[ MAIN_PLAYER_RACKET_NO ].ColorNo ],
				arrayRacket[ CPU_RACKET_NO ].BaseData.ballTrailColor[ arrayRacket[ CPU_RACKET_NO ].ColorNo ] );

			//机の見た目のサブセットをランダムで選ぶ
			//先回選んだやつはランダムから除外
			int subsetIdx = Random.Range( 0, DESK_SUBSET_MAX );
			// Same reroll as in Init: the new look always differs from the previous area's.
			while( subsetIdx == deskSubsetIdx ){
				//重複してる限り振り直し
				subsetIdx = Random.Range( 0, DESK_SUBSET_MAX );
			}
			deskSubsetIdx = subsetIdx;

			switch( (GameDataParams.DeskType)deskNo ){
			case GameDataParams.DeskType.NORMAL:
				renderFloor.material.mainTexture = arrayTexFloor[ 0 ];
				renderFloor.material.color = Color.white;
				GameObject objSubsetNormal = Instantiate(Resources.Load("DeskSubset/Desk_0_subset_" + deskSubsetIdx)) as GameObject;
				objSubsetNormal.transform.parent = objCurrentDesk.transform;
				objSubsetNormal.transform.SetLocalPosition( 0f, 0f, 0f );
				break;
			case GameDataParams.DeskType.SCIENCE:
				renderFloor.material.mainTexture = arrayTexFloor[ 1 ];
				renderFloor.material.color = Color.white;
				GameObject objSubsetScience = Instantiate(Resources.Load("DeskSubset/Desk_1_subset_" + deskSubsetIdx)) as GameObject;
				objSubsetScience.transform.parent = objCurrentDesk.transform;
				objSubsetScience.transform.SetLocalPosition( 0f, 0f, 0f );
				break;
			case GameDataParams.DeskType.CRAFT:
				renderFloor.material.mainTexture = arrayTexFloor[ 1 ];
				renderFloor.material.color = new Color32( 186, 174, 168, 255 );
				GameObject objSubsetCraft = Instantiate(Resources.Load("DeskSubset/Desk_2_subset_" + deskSubsetIdx)) as GameObject;
				objSubsetCraft.transform.parent = objCurrentDesk.transform;
				objSubsetCraft.transform.SetLocalPosition( 0f, 0f, 0f );
				break;
			case GameDataParams.DeskType.PINGPONG_TABLE:
				renderFloor.material.mainTexture = arrayTexFloor[ 2 ];
				renderFloor.material.color = Color.white;
				break;
			}

			deskGraffiti.SetColor( deskNo, posDesk, arrayColDesk );

			//ネット削除
			foreach( Transform child in rootNet ){
				// The old net is destroyed before SetBossArea or SetNormalArea makes a new one,
				// and the camera goes back to its default pose.
				Destroy( child.gameObject );
			}

			//カメラのデフォルトポジション
			cameraTarget.transform.localPosition = CAMERA_DEF_POS;

			//サーブ設定
			SetServeSetting();

			//ネットの生成
			if( SingleAreaNum % AREA_BOSS_SEPARATION == 0 ){
				// Called without the suspend flag, so the boss warning or area number effect is
				// always shown when moving on.
				ball.SetColor( Ball.ColorType.Boss );

				SetBossArea();
			}else{
				ball.SetColor( Ball.ColorType.Normal );

				SetNormalArea();
			}

			// The BGM is switched only after the 0.75-second fade-out, picking boss or main music
			// by the same modulo test.
			LayoutManager.Instance.TransFadeOut( () =>
			{
				//ボスエリアならボスBGMを再生
				if( SingleAreaNum % AREA_BOSS_SEPARATION == 0 ){
					SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM, true );
					SingletonCustom<AudioManager>.Instance.BgmPlay( AudioManager.BGM_INDEX.BOSS, true, 0f, GameDataParams.BGM_VOLUME );
				}else
					//それ以外ならメインBGMを再生
					if( SingleAreaNum % AREA_BOSS_SEPARATION != 0 ){
						SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM, true );
						SingletonCustom<AudioManager>.Instance.BgmPlay( AudioManager.BGM_INDEX.MAIN_GAME, true, 0f, GameDataParams.BGM_VOLUME );
					}
			}, 0.75f );
		}, 0.75f );
	}

	/// <summary>
	/// ボスエリアの割り当て
	/// </summary>
	private void SetBossArea( bool _is_suspend = false ){
		// Boss rules: 5 points win a set and 1 set wins the area, read back in OnEndScoreDisplay.
		GameSaveData.SetMainGamePointSetting( 5 );
		GameSaveData.SetMainGameSetSetting( 1 );

		// The warning effect is skipped when resuming a suspended game.
		if( !_is_suspend ){
			//ボスエリア演出生成
			GameObject objEffectBossIn = Instantiate(Resources.Load("EffectBossWarning")) as GameObject;
			objEffectBossIn.transform.parent = rootEffect;
			objEffectBossIn.transform.localPosition = Vector3.zero;
			EffectBossWarning efBossIn = objEffectBossIn.GetComponent<EffectBossWarning>();
			efBossIn.Show( null );
		}

		// Any earlier boss effect is destroyed at once before a new one is made, so only one stays
		// attached.
		if( instanceBossEffect != null ){
			DestroyImmediate( instanceBossEffect );
			instanceBossEffect = null;
		}

		instanceBossEffect = Instantiate( Resources.Load( "EffectBoss" ) ) as GameObject;

		// The boss effect follows the opponent's model. It sits half the racket collider height
		// above the model for SHAKE_HAND and below it for PEN_HOLDER.
		instanceBossEffect.transform.parent = arrayRacket[ CPU_RACKET_NO ].RootModel;
		GameDataParams.RacketData racketData = arrayRacket[ CPU_RACKET_NO ].BaseData;

		switch( racketData.gripType ){
		case GameDataParams.GripType.SHAKE_HAND:
			instanceBossEffect.transform.localPosition = new Vector3( 0f, arrayRacket[ CPU_RACKET_NO ].SizeRacketCol.y / 2, 0f );
			break;
		case GameDataParams.GripType.PEN_HOLDER:
			instanceBossEffect.transform.localPosition = new Vector3( 0f, -( arrayRacket[ CPU_RACKET_NO ].SizeRacketCol.y / 2 ), 0f );
			break;
		}

		GameObject objNetBoss = Resources.Load( ResourceName.NET_BOSS ) as GameObject;
		GameObject netBoss = (GameObject)Object.Instantiate( objNetBoss );
		netBoss.transform.parent = rootNet;
		netBoss.transform.localPosition = objNetBoss.transform.localPosition;

		// Play resumes 2.8 seconds after the camera clip ends; the delayed step clears IsWait,
		// sets up the serve and reapplies the boss ball colour.
		animCamera.Play();

		WaitAfterExec( animCamera.clip.length + 2.8f, () =>{
			IsWait = false;
			SetServeSetting();

			ball.SetColor( Ball.ColorType.Boss );
		});

	}

	/// <summary>
	/// ノーマルエリアの割り当て
	/// </summary>
	private void SetNormalArea( bool _is_suspend = false ){
		// Normal rules: 3 points win a set, 1 set wins the area. Play resumes 2 seconds after the
		// camera clip.
		GameSaveData.SetMainGamePointSetting( 3 );
		GameSaveData.SetMainGameSetSetting( 1 );

		if( !_is_suspend ){
			//レギュラーエリア演出生成
			GameObject objEffectAreaNum = Instantiate(Resources.Load("EffectAreaNum")) as GameObject;
			objEffectAreaNum.transform.parent = rootEffect;
			objEffectAreaNum.transform.localPosition = Vector3.zero;
			EffectAreaNum efAreaNum = objEffectAreaNum.GetComponent<EffectAreaNum>();
			efAreaNum.Show( null );
		}

		if( instanceBossEffect != null ){
			DestroyImmediate( instanceBossEffect );
			instanceBossEffect = null;
		}

		GameObject objNetNormal = Resources.Load( ResourceName.NET_NORAML ) as GameObject;
		GameObject netBoss = (GameObject)Object.Instantiate( objNetNormal );
		netBoss.transform.parent = rootNet;
		netBoss.transform.localPosition = objNetNormal.transform.localPosition;

		animCamera.Play();

		// The serve is set up only once the intro has played; IsWait is cleared first so play can
		// start.
		WaitAfterExec( animCamera.clip.length + 2f, () =>{
			IsWait = false;
			SetServeSetting();

			ball.SetColor( Ball.ColorType.Normal );
		});
	}

	/// <summary>
	/// マルチエリアの割り当て
	/// </summary>
	private void SetMultiArea(){
		// No point or set settings are written here, so the values already saved apply in multi
		// play.
		if( instanceBossEffect != null ){
			DestroyImmediate( instanceBossEffect );
			instanceBossEffect = null;
		}

		GameObject objNetNormal = Resources.Load( ResourceName.NET_NORAML ) as GameObject;
		GameObject netBoss = (GameObject)Object.Instantiate( objNetNormal );
		netBoss.transform.parent = rootNet;
		netBoss.transform.localPosition = objNetNormal.transform.localPosition;

		animCamera.Play();

		// The serve is set up 0.5 seconds after the camera clip length, before IsWait is cleared,
		// so the YourServe mark is skipped in this call.
		WaitAfterExec( animCamera.clip.length + 0.5f, () =>{
			SetServeSetting();
			IsWait = false;
		});
	}

	/// <summary>
	/// ネットワークエリアの割り当て
	/// </summary>
	private void SetNetworkArea(){
		// Network play uses 3 points and 1 set, like a normal area.
		GameSaveData.SetMainGamePointSetting( 3 );
		GameSaveData.SetMainGameSetSetting( 1 );

		if( instanceBossEffect != null ){
			DestroyImmediate( instanceBossEffect );
			instanceBossEffect = null;
		}

		// The start production appears after 0.25 seconds and is destroyed 1.5 seconds after that.
		WaitAfterExec( 0.25f, () => {
			GameObject obj = Instantiate(Resources.Load("StartProduction_Main")) as GameObject;
			obj.transform.parent = rootEffect;
			obj.transform.localPosition = Vector3.zero;

			WaitAfterExec( 1.5f, () => {
				Destroy( obj );
			});
		});

		GameObject objNetNormal = Resources.Load( ResourceName.NET_NORAML ) as GameObject;
		GameObject netBoss = (GameObject)Object.Instantiate( objNetNormal );
		netBoss.transform.parent = rootNet;
		netBoss.transform.localPosition = objNetNormal.transform.localPosition;

		animCamera.Play();

		// The serve waits 1 second past the camera clip length.
		WaitAfterExec( animCamera.clip.length + 1f, () =>{
			//ネットとラケットの両方が生成されてから、両方処理開始

			SetServeSetting();
			IsWait = false;
		});
	}

	/// <summary>
	/// デバッグ用
	/// </summary>
	public void ClickDebugGraffiti(){
		// Redraws the graffiti from the cached desk position and colliders.
		deskGraffiti.UpdateGraffiti( posDesk, arrayColDesk );
	}

	private void Update(){
		// Each frame while the ball is active, every shadow material gets the ball parent's world
		// position as "_WorldPos" and the ball's local position as "_LocalPos", with w set to 0.
		if( ball.gameObject.activeSelf ){
			for( int i = 0; i < arrayShadowRenderer.Length; ++i ){
				arrayShadowRenderer[ i ].material.SetVector( "_WorldPos", new Vector4( ball.transform.parent.position.x, ball.transform.parent.position.y, ball.transform.parent.position.z, 0f ) );
				arrayShadowRenderer[ i ].material.SetVector( "_LocalPos", new Vector4( ball.transform.localPosition.x, ball.transform.localPosition.y, ball.transform.localPosition.z, 0f ) );
			}
		}
	}

}
