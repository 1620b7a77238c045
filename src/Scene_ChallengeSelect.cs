/*
 * Drives the challenge area selection screen, where a ScrollManager pages through areas using
 * three reused objects. Indexes 0, 1 and 2 hold the previous, current and next area, and
 * CallBackScroll re-initializes them after each scroll. Start builds one anchor per area position,
 * and Update toggles the edge arrows and locks scrolling during dialogs or the unlock animation.
 * Every Click handler returns early while the current area's unlock animation plays.
 */
using UnityEngine;

//チャレンジ選択
public partial class Scene_ChallengeSelect : SingletonCustom<Scene_ChallengeSelect>
{
	[SerializeField][Header( "スクロール" )]
	ScrollManager scrollManager = null;
	[SerializeField][Header( "所持ポイント" )]
	HavePointDisplay pointDisplay = null;

	[SerializeField][Header( "右矢印画像" )]
	GameObject rightArrow;
	[SerializeField][Header( "右矢印2画像" )]
	GameObject rightDoubleArrow;
 	[SerializeField][Header( "左矢印画像" )]
	GameObject leftArrow;
	[SerializeField][Header( "左矢印2画像" )]
	GameObject leftDoubleArrow;

	[SerializeField][Header( "アンロックエフェクト" )]
	ParticleSystem unlockEffect;


	//ingame生成関連
	bool areaCreateFlg = false;

	//待機時間
	static float WAIT_TIME = 0.4f;
	/// <summary>
	/// Set once when the component is created, not in OnEnable. Stage buttons are therefore ignored
	/// for the first 0.4 s of the object's life.
	/// </summary>
	float waitTime = WAIT_TIME;

	void OnEnable()
	{

		// The menu BGM is restarted only when returning from a challenge; coming from any other
		// scene leaves the current music playing.
		if( SingletonCustom< SceneManager >.Instance.CheckPrevScene( SceneManager.SceneType.CHALLENGE ) == true )
		{
			SingletonCustom< AudioManager >.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM , true );
			SingletonCustom< AudioManager >.Instance.BgmPlay( AudioManager.BGM_INDEX.MENU , true );
		}

		// Registers LayerEnd for the current layer, so closing that layer goes to the title. The
		// points display is then told to count toward the saved total.
		OpenLayer();
		
		//フルスクリーン広告表示
		AdManager.Instance.ShowFullScreen( 0 );
		//バナー広告表示
		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM , true );
		
		//ぽいんと更新
		pointDisplay.UpdateDisplay();
	}
	
	void LayerEnd( SceneManager.LayerCloseType _closeType )
	{
		//ハードウェアキー戻り
		ReturnScene();
	}
	
	void OpenLayer()
	{
		SingletonCustom< SceneManager >.Instance.AddNowLayerCloseCallBack( new SceneManager.LayerClose( LayerEnd ) );
	}

	// Use this for initialization
	void Start ()
	{
		CalcManager.mCalcVector3.z = 0.0f;

		areaCreateFlg	= true;

		// Before any scroll, object 1 is set to area 0 and object 2 to area 1. Object 0 is left
		// alone because area 0 has no previous area.
		scrollManager.SetCallBackReplaceRepeatObj( CallBackScroll );

		//スクロールパーツ初期化
		scrollManager.GetRepeatObj()[ 1 ].GetComponent< ChallengeSelectAreaBase >().InitArea( 0 );
		scrollManager.GetRepeatObj()[ 2 ].GetComponent< ChallengeSelectAreaBase >().InitArea( 1 );
		
		
		//エリアのスクロールアンカーポジションを設定
		Vector3[] anchorPos = new Vector3[ SingletonCustom< ChallengeStageData >.Instance.GetAreaNum() + 1];
		// The second auto-scroll anchor is taken as one area's step, and anchor i is that step
		// times i. With 3 areas and step p, the anchors are 0, p, 2p, 3p and the end anchor is 3p,
		// so anchor numbers run from 0 to the area count inclusive.
		Vector3 pos	= scrollManager.GetAutoScrollAnchor()[ 1 ];
		for( int i = 0; i < SingletonCustom< ChallengeStageData >.Instance.GetAreaNum() + 1; i ++ )
		{	
			anchorPos[ i ]		= pos * i;
		}
		//アンカーポジション登録
		scrollManager.SetAutoScrollAnchor( anchorPos );
		scrollManager.SetEndAnchor( pos * ( float )SingletonCustom< ChallengeStageData >.Instance.GetAreaNum() );
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( waitTime > 0.0f )
		{
			waitTime -= Time.deltaTime;
		}

		// Scrolling is disabled while DM's IsOpen returns true or the current area plays its
		// unlock animation. Re-evaluated every frame, so scrolling comes back as soon as both
		// clear.
		scrollManager.SetDisableFlg( SingletonCustom<DM>.Instance.IsOpen() || scrollManager.GetRepeatObj()[ 1 ].GetComponent< ChallengeSelectAreaBase >().IsPlayingUnlockAnim() );


		// The left arrow hides on anchor 0, and the right arrow hides on the last anchor, whose
		// number equals GetAreaNum.
		if( scrollManager.GetNowAnchorNo() != 0 )
		{
			leftArrow.SetActive( true );
		}
		else
		{
			leftArrow.SetActive( false );
		}
		if( scrollManager.GetNowAnchorNo() != SingletonCustom< ChallengeStageData >.Instance.GetAreaNum() )
		{
			rightArrow.SetActive( true );
		}
		else
		{
			rightArrow.SetActive( false );
		}
	}

	//タイトルボタンクリック
	public void ClickTitleButton()
	{
		if( IsActive() == false ){ return; }
		if( scrollManager.GetRepeatObj()[ 1 ].GetComponent< ChallengeSelectAreaBase >().IsPlayingUnlockAnim() == true ){ return; }

		SingletonCustom< SceneManager >.Instance.NextScene( SceneManager.SceneType.TITLE , LoadingManager.FADE_TYPE.OUT , false , 0.0f );
		//SE「ボタンを押す音」再生
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}
	
	//タイトルに戻る
	void ReturnScene()
	{
		SingletonCustom< SceneManager >.Instance.NextScene( SceneManager.SceneType.TITLE , LoadingManager.FADE_TYPE.OUT , false , 0.0f );
	}

	//コート選択
	public void ClickStageButton( int _no )
	{
		// Guards run in this order: the 0.4 s start delay, the activity check, the scroll
		// manager's button lock, then the unlock animation.
		if( waitTime > 0.0f ){ return; }
		if( IsActive() == false ){ return; }
		if( scrollManager.IsButtonInvalid() == true ){ return; }

		if( scrollManager.GetRepeatObj()[ 1 ].GetComponent< ChallengeSelectAreaBase >().IsPlayingUnlockAnim() == true ){ return; }

		//選択状況保存
		GameSaveData.SetSelectChallengeAreaNo( scrollManager.GetNowAnchorNo() );
		// The area number saved just before is the current anchor number, so anchor numbers and
		// area numbers must stay one to one.
		GameSaveData.SetSelectChallengeStageNo( _no );
		//ゲーム開始
		SingletonCustom< SceneManager >.Instance.NextScene( SceneManager.SceneType.CHALLENGE , LoadingManager.FADE_TYPE.OUT , false , 0.0f );
		//SE「ボタンを押す音」再生
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	//もどるボタンクリック
	public void ClickReturnButton()
	{
		if( IsActive() == false ){ return; }

		if( scrollManager.GetRepeatObj()[ 1 ].GetComponent< ChallengeSelectAreaBase >().IsPlayingUnlockAnim() == true ){ return; }

		ReturnScene();
		//SE「ボタンを押す音」再生
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

    public void ClickRightArrow()
    {

		if( IsActive() == false ){ return; }

		if( scrollManager.GetRepeatObj()[ 1 ].GetComponent< ChallengeSelectAreaBase >().IsPlayingUnlockAnim() == true ){ return; }

        // No bound is checked here; Update hides each arrow at its end of the range.
        scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() + 1);
		//SE「ボタンを押す音」再生
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
    }
    public void ClickLeftArrow()
    {

		if( IsActive() == false ){ return; }

		if( scrollManager.GetRepeatObj()[ 1 ].GetComponent< ChallengeSelectAreaBase >().IsPlayingUnlockAnim() == true ){ return; }

        scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() - 1);
		//SE「ボタンを押す音」再生
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
    }

    //スクロール終了時コールバック
    void CallBackScroll()
    {
	    //現在エリア番号のさらに前の番号をセット
	    if( scrollManager.GetNowAnchorNo() > 0 )
	    {
	    	// For current area n, object 0 gets n-1 only when n > 0, object 1 gets n, and object 2
	    	// gets n+1 only when n < GetAreaNum. At either end, the skipped object keeps whatever
	    	// area it last had.
	    	scrollManager.GetRepeatObj()[ 0 ].GetComponent< ChallengeSelectAreaBase >().InitArea( scrollManager.GetNowAnchorNo() - 1 );
	    }
	    //現在エリア番号初期化
	    scrollManager.GetRepeatObj()[ 1 ].GetComponent< ChallengeSelectAreaBase >().InitArea( scrollManager.GetNowAnchorNo() );
	    //現在エリア番号の次の番号をセット
	    if( scrollManager.GetNowAnchorNo() < SingletonCustom<ChallengeStageData>.Instance.GetAreaNum() )
	    {
	    	scrollManager.GetRepeatObj()[ 2 ].GetComponent< ChallengeSelectAreaBase >().InitArea( scrollManager.GetNowAnchorNo() + 1 );
		}
    }

	//スクロールマネージャ取得
	public ScrollManager GetScrollManager()
	{
		return scrollManager;
	}

	//ポイント表示更新
	public void UpdatePointDisplay()
	{
		pointDisplay.UpdateDisplay();
	}
	//アンロック演出再生
	public void PlayUnlockEffect()
	{
		unlockEffect.Play();
	}
	//デバッグ用　開放コマンド
	public void DebugAreaOpen()
	{
		// Sets clear data for every stage of areas 0 to GetAreaNum - 1, then reloads the challenge
		// select scene.
		for( int i = 0 ; i < SingletonCustom< ChallengeStageData >.Instance.GetAreaNum() ; i ++ )
		{
			for( int j = 0 ; j < ChallengeData.STAGE_ONESET_NUM ; j ++ )
			{
				GameSaveData.SetChallengeClearData( i , j , true , true );
			}
		}
		SingletonCustom< SceneManager >.Instance.NextScene( SceneManager.SceneType.CHALLENGE_SELECT , LoadingManager.FADE_TYPE.OUT , false , 0.0f );
	}
}
