/*
 * Drives the area select screen. OnEnable restarts the menu music only when arriving from the main
 * game, registers LayerEnd as the close callback for the current layer, and shows the full-screen
 * and banner ads. Each frame, Update shows or hides the two arrows from the scroll manager's
 * anchor index. An area press saves the choice and resets the video-continue count. The scene
 * change then waits for StartCallBack, which AdManager runs when the native ad load finishes. The
 * back paths (layer close and the return button) both go to racket select through ReturnScene.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Scene_AreaSelect : MonoBehaviourExtension
{

	//スクロールマネージャー
	[Header("スクロール")]
	[SerializeField]
	private ScrollManager scrollManager; //スクロールマネージャー

	private bool	areaCreateFlg;	//エリア作ったかのフラグ


	[Header("右矢印画像")]
	[SerializeField]
	private GameObject rightArrow;	//右矢印画像

	[Header("左矢印画像")]
	[SerializeField]
	private GameObject leftArrow;	//左矢印画像

	///------------------
	/// 初期化
	///------------------
	void OnEnable()
	{
		//メインゲームから戻ったときの処理
		if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.MAIN_GAME))
		{
			// Stops the playing track before starting the menu music; this happens only when the
			// previous scene was the main game.
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true, 0.0f, GameDataParams.BGM_VOLUME, 1);
		}
		//レイヤーをオープン
		OpenLayer();
		//インタースチーシャル
		AdManager.Instance.ShowFullScreen(0);
		//バナー広告
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
	}


	//レイヤーを抜けた時のコールバック
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		//ネイティブ広告が表示されていなければ画面を戻す
		if (!AdManager.Instance.IsShowNativeAd(0))
		{
			// Closing the layer goes back to racket select, unless native ad 0 is on screen, in
			// which case the close does nothing here.
			ReturnScene();
		}
	}

	//開いた時の処理
	private void OpenLayer()
	{
		// Runs on every OnEnable, so LayerEnd is registered again each time this object is
		// re-enabled.
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}


	void Start()
	{
		CalcManager.mCalcVector3.z = 0.0f;
		areaCreateFlg = true;

	}

	private static float WAIT_TIME = 0.4f;						//待ち時間

	float waitTime = WAIT_TIME;						//余裕を持たせる余裕時間
	void Update()
	{
		// Counts down by frame time and stops once it reaches zero or below.
		if(waitTime > 0.0f) waitTime -= Time.deltaTime;

		// Recomputed every frame. At anchor 0 only the right arrow shows; at anchor 1 only the
		// left arrow shows.
		leftArrow.SetActive(scrollManager.GetNowAnchorNo() != 0);
		rightArrow.SetActive(scrollManager.GetNowAnchorNo() != 1);

	}


	///ボタンのコールバック
	//タイトル画面に戻る
	public void ClickTitleButton()
	{
		// Clicks are ignored while the base class IsActive() reports false; every button handler
		// below uses the same guard.
		if (IsActive() == false) return;

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false, 0.0f);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1);
	}

	//ラケット画面に戻る
	public void ClickRacketSelectButton()
	{
		if (IsActive() == false) return;

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.RACKET_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0.0f);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1);
	}

	//エリアボタン押した時の処理
	public void ClickAreaButton(int _area_no)
	{
		if (IsActive() == false) return;
		// A scroll length over 5 also blocks the press, so a drag that ends over a button does not
		// select the area.
		if(scrollManager.GetScrollFlg() || scrollManager.GetScrollLength() > 5) return;	//スクロール中ならば押しても動かないようにしておく

		//選択したエリアの保存
		GameSaveData.SetSelectArea(_area_no);

		//広告を見ての続行回数を0で上書き保存
		GameSaveData.SetVideoContinue(0);

		//ネイティブ広告　ゲーム開始時のネイティブ広告表示
		AdManager.Instance.ShowNativeAd(AdManager.AD_TYPE.HOME_TO_GAME, true);
		// No scene change happens in this method; it saves data and plays the sound, and the
		// transition is left to StartCallBack.
		AdManager.Instance.NativeLoadStart(StartCallBack);	//ネイティブの読み込み終了後コールバック　ゲームシーン移行

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1);

	}

	/// <summary>
	/// ネイティブのロード成功後にゲームシーンに移動するコールバック
	/// </summary>
	private void StartCallBack()
	{
		//チュートリアルが設定されていたらチュートリアル用のシーンへ、そうでなければゲーム本編シーンに移行
		if (GameSaveData.GetTutorial())
		{
			// The tutorial flag is read when the callback fires, not when the area was pressed.
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TUTORIAL, LoadingManager.FADE_TYPE.OUT, false, 0.0f);
		}
		else
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT, false, 0.0f);
		}

		// This is the only handler here that checks AudioManager for null before playing the
		// sound.
		if (SingletonCustom<AudioManager>.Instance != null)
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1);
		}
		//コールバック用のゲームオブジェクトを非表示
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// ラケット選択画面に戻るシーン
	/// </summary>
	private void ReturnScene()
	{
		// Shared by LayerEnd and ClickReturnButton.
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.RACKET_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0.0f);
	}

	//覚醒開放条件
	public void ClickLockButton(int _no)
	{
		if (IsActive() == false) return;
		// Only plays the button sound.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1);
	}

	//スタートボタン
	public void ClickStartButton()
	{
		if (IsActive() == false) return;
		// Only plays the button sound.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1);
	}


	//戻るボタンを押した時の処理
	public void ClickReturnButton()
	{
		if (IsActive() == false) return;

		ReturnScene();	//ラケット選択画面に戻る
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1);
	}

	//右矢印
	public void ClickRightArrow()
	{
		if (IsActive() == false) return;
		// Update hides this arrow at anchor 1, so pressing it moves from anchor 0 to anchor 1.
		scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() + 1);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1);
	}
	//左矢印
	public void ClickLeftArrow()
	{
		if (IsActive() == false) return;
		// Update hides this arrow at anchor 0, so pressing it moves from anchor 1 back to anchor
		// 0.
		scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() - 1);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1);
	}

	//デバック
	public void DebugAreaOpen()
	{
		// Raises the highest reached area to 100 and reloads the area select scene.
		GameSaveData.SetHighestReachingArea(100);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.AREA_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0.0f);
	}
}
