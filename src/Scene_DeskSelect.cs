/*
 * Handles the desk selection screen. On enable it restarts the menu music after the main game,
 * registers a layer-close callback that returns to the title, and shows a full-screen ad and a
 * bottom banner. Button handlers ignore clicks unless IsActive() is true, then move to the title
 * or racket select scene and play the button sound.
 */
using UnityEngine;

//デスク選択
public partial class Scene_DeskSelect : MonoBehaviourExtension
{
	[SerializeField][Header( "スクロール" )]
	ScrollManager scrollManager = null;

	//ingame生成関連
	bool areaCreateFlg = false;

	//待機時間
	static float WAIT_TIME = 0.4f;
	/// <summary>
	/// Starts at WAIT_TIME when the component is created, and Update lowers it by frame time until
	/// it reaches zero or below.
	/// </summary>
	float waitTime = WAIT_TIME;

	void OnEnable()
	{

		// Only a return from MAIN_GAME restarts the menu BGM; any other previous scene keeps the
		// current music.
		if( SingletonCustom< SceneManager >.Instance.CheckPrevScene( SceneManager.SceneType.MAIN_GAME ) == true )
		{
			SingletonCustom< AudioManager >.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM , true );
			SingletonCustom< AudioManager >.Instance.BgmPlay( AudioManager.BGM_INDEX.MENU , true );
		}

		OpenLayer();
		//フルスクリーン広告表示
		AdManager.Instance.ShowFullScreen( 0 );
		//バナー広告表示
		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM , true );
	}
	
	/// <summary>
	/// Runs when the layer registered in OpenLayer closes. Sends the player to the title like the
	/// return button does, but without its sound.
	/// </summary>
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
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( waitTime > 0.0f )
		{
			waitTime -= Time.deltaTime;
		}
	}

	//タイトルボタンクリック
	public void ClickTitleButton()
	{
		if( IsActive() == false ){ return; }

		SingletonCustom< SceneManager >.Instance.NextScene( SceneManager.SceneType.TITLE , LoadingManager.FADE_TYPE.OUT , false , 0.0f );
		//SE「ボタンを押す音」再生
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}
	
    //ラケット選択
    public void ClickRacketSelectButton()
    {
		if( IsActive() == false ){ return; }

		//ラケットセッティングシーン移動
		SingletonCustom< SceneManager >.Instance.NextScene( SceneManager.SceneType.RACKET_SELECT , LoadingManager.FADE_TYPE.OUT , false , 0.0f );

		//SE「ボタンを押す音」再生
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
    }

	//タイトルに戻る
	void ReturnScene()
	{
		SingletonCustom< SceneManager >.Instance.NextScene( SceneManager.SceneType.TITLE , LoadingManager.FADE_TYPE.OUT , false , 0.0f );
	}

	//ロックボタンクリック
	public void ClickLockButton( int _no )
	{
		if( IsActive() == false ){ return; }

		//SE「ボタンを押す音」再生
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	//ゲームスタートボタンクリック
	public void ClickStartButton()
	{
		if( IsActive() == false ){ return; }

		//SE「ボタンを押す音」再生
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	//もどるボタンクリック
	public void ClickReturnButton()
	{		
		if( IsActive() == false ){ return; }

		ReturnScene();
		//SE「ボタンを押す音」再生
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}
}
