using UnityEngine;

/// <summary>
/// メニューシーン管理クラス
/// </summary>
public partial class Scene_Title : MonoBehaviourExtension
{

    public const string TEST_MODE_TYPE = "TEST_MODE_TYPE";                      // 選択しているキャラ用キー

    [SerializeField]
    [Header("ボール移動時間")]
    private float BALL_MOVE_TIME = 1f;                                          // ボールの移動までにかかる時間
    [SerializeField]
    [Header("ボール移動遅延時間")]
    private float BALL_MOVE_DELAY_TIME = 1f;  // ボールの移動開始までにかかる時間
    private const string PREF_YOYAKU_POINT_PRESENT = "PREF_YOYAKU_POINT_PRESENT";// ゲーム起動ポイントプレゼントするかフラグキー
    private const int YOYAKU_POINT_ANDROID = 300;                               // 与えるポイント Android版
    private const int YOYAKU_POINT_IOS = 300;                                   // 与えるポイント iOS版
    private const string PREF_ERASER_PARTY_COLLABO = "PREF_ERASER_PARTY_COLLABO";// エレパコラボ成功フラグキー

    [SerializeField, Header("サウンドボタン")]
    private tk2dButtonController soundBtn = null;                               // サウンドON/OFFボタン

    [SerializeField, Header("最高エリアテキスト")]
    private TextMesh textHighestArea = null;                                    // 最高記録到達エリア
    [SerializeField, Header("所持ポイントテキスト")]
    private TextMesh textHavePoint = null;                                      // 所持ポイント

    private bool isAnimationDataInit = false;                                   // アニメーション用データを初期化したかフラグ
    private float ballMoveTime = 0;                                             // ボールの移動のためにかかった時間
    private float ballMoveDelayTime = 0;                                        // ボールが移動する前の待機時間
    private float delayTime = 0;
    private bool init = false;                                                  // 初期化
    [SerializeField, Header("アニメーションさせるボタン")]
    private GameObject[] animButton = new GameObject[6];
    [SerializeField, Header("キャラ座標アンカー")]
    private Transform charaAnchor = null;                                       // キャラ座標アンカー
    [SerializeField, Header("ロゴ画像")]
    private GameObject logoObj = null;                                          // ロゴ画像
    [SerializeField, Header("ロゴ移動位置")]
    private Transform logoMovePos = null;                                       // ロゴが移動する位置
    [SerializeField, Header("ラケット画像")]
    private GameObject racketObj = null;                                        // ラケット画像
    [SerializeField, Header("ラケット移動位置")]
    private Transform racketMovePos = null;                                     // ラケットが移動する位置
    [SerializeField, Header("ボール画像")]
    private GameObject ballObj = null;                                          // ボール画像
    [SerializeField, Header("ボールの移動パス")]
    private iTweenPath[] ballMovePath = new iTweenPath[2];                      // ボールの移動パス

    [SerializeField, Header("学校シリーズボタン")]
    private GameObject schoolSeriesButton = null;                               // 学校シリーズボタン
    [SerializeField, Header("学校シリーズチェック")]
    private tk2dSpriteController schoolSeriesCheck;                             // チェック画像
    public static int showRecommendAppNo = -1;                                  // 表示するおすすめアプリ番号
    public static int showRecommendTextNo = -1;                                  // 表示するおすすめテキスト番号
    [SerializeField, Header("おすすめアプリアイコン")]
    private tk2dButtonController recommendAppIcon;                              // おすすめアプリアイコン
    [SerializeField,Header("おすすめアプリテキスト") ]
    private tk2dSpriteController recommendAppText;                              // おすすめアプリボタン

    public static readonly string PREF_SELECT_CHARA_NO = "PREF_SELECT_CHARA_NO";//選択しているキャラ用キー
    private bool isImmediatelyStartup = true;   // 起動直後フラグ
    private string SCHOOL_SERIES_CHECK_CNT = "SCHOOL_SERIES_CHECK_CNT";
    private string PREF_2018_NEW_YEAR = "PREF_2018_NEW_YEAR";

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        // チュートリアル周りのセーブ
        PlayerPrefs.SetInt("ALREADY_PLAYED_TUTORIAL", 1); // ゲーム開始が一回でもチュートリアルを終えているかのチェックを行うのは2016/09/07現在、タイトルのみ
        PlayerPrefs.SetInt("PLAYING_TUTORIAL", 0); // 2016/09/07 プレイ中=マッチモードを選べない、というフラグ
        PlayerPrefs.Save(); // ここで保存しておかないと、デバッグチュートリアルの時に保存されない

        // ポイントプレゼント
        if (PlayerPrefs.GetInt(PREF_YOYAKU_POINT_PRESENT, 0) == 0)
        {
            PlayerPrefs.SetInt(PREF_YOYAKU_POINT_PRESENT, 1);
#if UNITY_IOS
            GameSaveData.AddHavePoint(YOYAKU_POINT_IOS, true);
#else
            GameSaveData.AddHavePoint(YOYAKU_POINT_ANDROID, true);
#endif
            this.textHavePoint.text = GameSaveData.GetHavePoint() + "P";
        }

        RoginBonus roginObj = ((GameObject)Object.Instantiate(
            Resources.Load("RoginBonusDialog"),
                this.transform.position, Quaternion.identity)).GetComponent<RoginBonus>();
        roginObj.gameObject.transform.parent = this.gameObject.transform;
        roginObj.gameObject.transform.SetLocalPosition(0, 0, -300f);
        roginObj.SetCallBackEndProcess(CallBackRoginBonusClose);
    }

    private void CallBackRoginBonusClose()
    {
        this.UpdateRecommendAppIcon();
        Invoke("ShowEraserPartyCollaboDialog", 0.4f);
    }

    /// <summary>
    /// 表示イベント
    /// </summary>
    private void OnEnable()
    {
        OpenLayer();

        // サウンドフラグに合わせて変更
        soundBtn.TextureName = GameDataParams.SOUND_OFF_TEX_NAME;
        if (SingletonCustom<AudioManager>.Instance.IsSound())
        {
            soundBtn.TextureName = GameDataParams.SOUND_ON_TEX_NAME;

            // BGM再生.
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true, 0.0f, GameDataParams.BGM_VOLUME);
        }
        else
        {
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
        }
        if (isImmediatelyStartup)
        {
            isImmediatelyStartup = false;
            Invoke("ShowAd", 1.0f);
        }
        else
        {
            ShowAd();
        }

        TitleAnimation();
        init = true;
        PlayerPrefs.SetInt("DEFINE_BATTLE", 0);

        PlayButtonAnim();
        Init();

        iTween.Stop(schoolSeriesButton);
        schoolSeriesButton.transform.SetLocalEulerAnglesZ(0f);
        iTween.ShakeRotation(schoolSeriesButton, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.Z, 5f,
            iTween.PARAM_LIST.TIME, 1f,
            iTween.PARAM_LIST.DELAY, 3f,
            iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.loop,
            iTween.PARAM_LIST.CALL_END_METHOD, "SchoolSeriesButtonShakeEnd",
            iTween.PARAM_LIST.CALL_END_METHOD_TARGET, this.gameObject));

        
        // 学校シリーズへの遷移5回に1回表示
        schoolSeriesCheck.gameObject.SetActive(PlayerPrefs.GetInt(SCHOOL_SERIES_CHECK_CNT, 0) == 0);
        PlayerPrefs.SetInt(SCHOOL_SERIES_CHECK_CNT, (PlayerPrefs.GetInt(SCHOOL_SERIES_CHECK_CNT, 0) + 1) % 5);
        if (schoolSeriesCheck.gameObject.activeSelf)
        {
            iTween.Stop(schoolSeriesCheck.gameObject);
            // Scale初期化
            schoolSeriesCheck.transform.SetLocalScale(0f, 0f, 1f);
            schoolSeriesCheck.ColorA = 1f;
            iTween.ScaleTo(schoolSeriesCheck.gameObject, iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.X, 1f, 
                iTween.PARAM_LIST.Y, 1f,
                iTween.PARAM_LIST.TIME, 1f,
                iTween.PARAM_LIST.DELAY, 0f
                ));
            StartCoroutine(_LinesObjScaling(1.25f));
        }
    }
    private void ShowEraserPartyCollaboDialog()
    {
        // エレパーコラボ開始の一日限定ラケットを付与
        if (PlayerPrefs.GetInt(PREF_ERASER_PARTY_COLLABO, 0) == 0)
        {
            PlayerPrefs.SetInt(PREF_ERASER_PARTY_COLLABO, 1);
            GameSaveData.SetUnlockRacket(50, true, true, GameSaveData.RACKET_COLOR_TYPE.COLOR_0);
            PlayerPrefs.Save();
        }
    }

    private void Show2018NewYear()
    {
        if (PlayerPrefs.GetInt(PREF_2018_NEW_YEAR, 0) == 0)
        {
            PlayerPrefs.SetInt(PREF_2018_NEW_YEAR, 1);
            GameSaveData.AddHavePoint(3000, true);
            PlayerPrefs.Save();

            GameObject dialog = (GameObject)Instantiate(Resources.Load("2018NewYearDialog"), transform.position, Quaternion.identity, transform);
            dialog.transform.SetLocalPositionZ(100f);
        }
    }

    private void SchoolSeriesButtonShakeEnd()
    {
        this.schoolSeriesButton.transform.SetLocalEulerAnglesZ(0f);
    }

    private System.Collections.IEnumerator _LinesObjScaling(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        iTween.ScaleTo(schoolSeriesCheck.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 1.1f,
            iTween.PARAM_LIST.Y, 1.1f,
            iTween.PARAM_LIST.TIME, 1f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInOutSine,
            iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong
            ));
    }

    /// <summary>
    /// 破棄
    /// </summary>
    private void OnDisable()
    {
        CancelInvoke();
        for (var i = 0; i < animButton.Length; i++)
        {
            iTween.Stop(animButton[i]);
        }

        if (SingletonCustom<CharacterManager>.Instance != null)
        {
            SingletonCustom<CharacterManager>.Instance.Hide(0.0f, false, 0.5f);
        }

        StopAnimation();
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        ballMoveDelayTime -= Time.deltaTime;

        // 遅延終了後
        if (ballMoveDelayTime <= 0)
        {
            ballMoveTime += Time.deltaTime;
            if (ballMoveTime > BALL_MOVE_TIME)
            {
                ballMoveTime = BALL_MOVE_TIME;
            }
        }

        textHavePoint.text = GameSaveData.GetHavePoint() + "P";
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Init()
    {
        textHighestArea.text = GameSaveData.GetHighestReachingArea().ToString();
        textHavePoint.text = GameSaveData.GetHavePoint() + "P";
    }

    /// <summary>
    /// ボタンアニメーション
    /// </summary>
    private void PlayButtonAnim()
    {
        float[] buttonDelay = new float[animButton.Length];
        buttonDelay[0] = 0.4f;
        buttonDelay[1] = 0.5f;
        buttonDelay[2] = 0.5f;
        buttonDelay[3] = 0.6f;
        buttonDelay[4] = 0.6f;
        buttonDelay[5] = 0.7f;

        for (var i = 0; i < animButton.Length; i++)
        {
            animButton[i].transform.SetLocalScale(0f, 0f, 1f);
            iTween.ScaleTo(animButton[i], iTween.Hash("x", 1f, "y", 1f, "delay", buttonDelay[i], "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
        }
    }
    
    /// <summary>
    /// タイトルアニメーション
    /// </summary>
    private void TitleAnimation()
    {
        InitAnimation();
        Invoke("AnimationBall", 0.1f);
        Invoke("AnimationRacket", 0.3f);
        Invoke("AnimationLogo", 1.3f);
        Invoke("AnimationChara", 1.5f);
    }

    private void AnimationBall()
    {
        // ボールが左下から右斜め下に飛んでいく ボールサイズ：50x50
        iTween.MoveTo(ballObj, iTween.Hash("path", iTweenPath.GetPath(ballMovePath[0].pathName, ballMovePath[0].transform.position), "time", 0.6f, "easetype", iTween.EaseType.linear));
        // そこから曲線を描きつつ右下から飛び出す
        iTween.MoveTo(ballObj, iTween.Hash("path", iTweenPath.GetPath(ballMovePath[1].pathName, ballMovePath[1].transform.position), "delay", 0.475f, "time", 0.55f, "easetype", iTween.EaseType.easeOutQuad));
        // 回転
        iTween.RotateTo(ballObj, iTween.Hash("z", -540f + -180f, "delay", 0.55f, "time", 0.55f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));
        Invoke("DelaySePlayBall", 0.6f);
    }

    private void AnimationRacket()
    {
        // ラケットが左からチラ見する
        iTween.MoveTo(racketObj, iTween.Hash("position", racketMovePos.localPosition, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
    }

    private void AnimationLogo()
    {
        // ロゴが上からバウンドして現れる
        iTween.MoveTo(logoObj, iTween.Hash("position", logoMovePos.localPosition, "time", 1.5f, "islocal", true, "easetype", iTween.EaseType.easeOutBounce));
    }

    private void AnimationChara()
    {
        SingletonCustom<CharacterManager>.Instance.SetRandomChara();
        int selectChara = (int)GameSaveData.GetSelectCharacter();
        SingletonCustom<CharacterManager>.Instance.Show(selectChara, charaAnchor.position, CharacterManager.FaceType.NORMAL, 1.0f, true, 0.4f);
    }

    private void InitAnimation()
    {
        //ボール初期化
        ballObj.transform.localPosition = new Vector3(555, -100, -1);
        ballObj.transform.localEulerAngles = new Vector3(0, 0, 0);
        //ラケット初期化
        racketObj.transform.localPosition = new Vector3(-300 - 200, -500, -0.5f);
        //ロゴ初期化
        logoObj.transform.localPosition = new Vector3(0, 520, -5);
    }

    private void StopAnimation()
    {
        iTween.Stop(ballObj);
        iTween.Stop(racketObj);
        iTween.Stop(logoObj);
    }

    private void DelaySePlayBall()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_SHOT_NORMAL);
    }

    private void DelaySePlayTitleCall()
    {
    }

    private void DelaySePlayTitleCar()
    {
    }

    /// <summary>
    /// 広告表示
    /// </summary>
    private void ShowAd()
    {
        AdManager.Instance.ShowFullScreen(0);
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
    }

    /// <summary>
    /// レイヤーが閉じ切った後呼ばれる処理
    /// </summary>
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        if (!AdManager.Instance.ShowAppQuitDialog())
        {
            SingletonCustom<DM>.Instance.OpenDialog(
                    DM.PARAM_LIST.DIALOG_TEXT, "要结束游戏吗？",
                    DM.PARAM_LIST.CALL_BACK, DM.List(
                        (QuitGame),
                        (OpenLayer)));
        }
    }

    /// <summary>
    /// レイヤー開く
    /// </summary>
    private void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>
    /// ゲームを終了する
    /// </summary>
    private void QuitGame()
    {
        Application.Quit();

        Debug.Log("结束游戏");
    }

    /// <summary>
    /// シングルボタン押したとき
    /// </summary>
    public void ClickSingleButton()
    {
        if (!this.IsActive()) { Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack()); return; }

        GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SINGLE);
        GameSaveData.SetMemberNum(1, true);
        GameSaveData.SetPlayerNum(1, true);
        GameSaveData.SetCpuNum(0, true);

        //中断データがあるか、なければそのままラケセレへ
        if (string.IsNullOrEmpty(GameSaveData.GetSuspendData()))
        {
			SingletonCustom<SceneManager>.Instance.NextScene (SceneManager.SceneType.RACKET_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0f);
        }
        else
        {
            //ある場合はメッセージを表示する
            SingletonCustom<DM>.Instance.OpenDialog(
                    DM.PARAM_LIST.DIALOG_TEXT, "发现中断记录" + System.Environment.NewLine + "要继续上次的比赛吗？",
                    DM.PARAM_LIST.SHOW_BACK_FADE, true,
                    DM.PARAM_LIST.DIALOG_SIZE_H, 380f,
                    DM.PARAM_LIST.DIALOG_SIZE_W, 600f,
                    DM.PARAM_LIST.CALL_BACK, DM.List(
                        (() =>
                        {
							SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT, false, 0f);
                        }),
                        (() =>
                        {
                            //中断データを削除
                            SingletonCustom<DM>.Instance.OpenDialog(
                                    DM.PARAM_LIST.DIALOG_TEXT, "要删除中断记录" + System.Environment.NewLine + "并开始游戏吗？" + System.Environment.NewLine + System.Environment.NewLine + "※不会保存上次的" + System.Environment.NewLine + "游玩状态",
                                    DM.PARAM_LIST.SHOW_BACK_FADE, true,
                                    DM.PARAM_LIST.DIALOG_SIZE_H, 530f,
                                    DM.PARAM_LIST.DIALOG_SIZE_W, 600f,
                                    DM.PARAM_LIST.CALL_BACK, DM.List(
                                        (()=>
                                        {
                                            //データを削除
                                            GameSaveData.SetSuspendData(string.Empty);
											SingletonCustom<SceneManager>.Instance.NextScene (SceneManager.SceneType.RACKET_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0f);
                                        }),
                                        (()=>
                                        {
                                            //何もしない
                                        })
                                    ),
                                    DM.PARAM_LIST.BUTTON_TEXT, DM.List("是","否")
                                );
                        })
                    ),
                    DM.PARAM_LIST.BUTTON_TEXT, DM.List("是", "否")
                );
        }

        // SE再生.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// マルチボタン押したとき
    /// </summary>
    public void ClickMultiButton()
    {
        if (!this.IsActive()) { Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack()); return; }

        GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.MULTI);
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MULTI_MENU, LoadingManager.FADE_TYPE.OUT, false, 0f);

        // SE再生.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 挑戦ボタン押したとき
    /// </summary>
    public void ClickChallengeButton()
    {
        if (!this.IsActive()) { Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack()); return; }

        GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.CHALLENGE);
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.CHALLENGE_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0f);

        // SE再生.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    ///  ネットワーク対戦ボタンを押したとき
    /// </summary>
    public void ClickNetworkBattleButton()
    {
        if (!this.IsActive()) { Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack()); return; }

        GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.NETWORK);
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT, false, 0f);

        // SE再生.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// ガチャボタン押したとき
    /// </summary>
    public void ClickGachaButton()
    {
        if (!this.IsActive()) { Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack()); return; }

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GACHA, LoadingManager.FADE_TYPE.OUT, false, 0f);

        // SE再生.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// デバッグ：チュートリアルボタン
    /// </summary>
    public void ClickDebugTutorial()
    {
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TUTORIAL, LoadingManager.FADE_TYPE.OUT, false, 0f);

        // SE再生.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// Twitterで呟いて広めるボタン
    /// </summary>
    public void ClickTwitter()
    {
        PostShare.ToTwitter(string.Empty, string.Empty);
        // SE再生.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// LINEで教えてあげるボタン
    /// </summary>
    public void ClickLINE()
    {
        PostShare.ToLINE(string.Empty);
        // SE再生.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// ヘルプボタン.
    /// </summary>
    public void ClickHelpButton()
    {
        if (!this.IsActive()) { return; }

        SingletonCustom<Scene_Help>.Instance.ShowHelp();

        // SE再生.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// アプリ紹介ボタン.
    /// </summary>
    public void ClickAppButton()
    {
        if (!this.IsActive()) { return; }
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
        
        // SE再生.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    private void UpdateRecommendAppIcon()
    {
        if (showRecommendAppNo < 0)
        {
            showRecommendAppNo = UnityEngine.Random.Range(0, 7);
        }

        switch (showRecommendAppNo)
        {
            case 0:
                recommendAppIcon.TextureName = "btn_eraserparty";
                break;
            case 1:
                recommendAppIcon.TextureName = "btn_golfOnDesk";
                break;
            case 2:
                recommendAppIcon.TextureName = "btn_rulerBattle";
                break;
            case 3:
                recommendAppIcon.TextureName = "btn_dropEraser";
                break;
            case 4:
                recommendAppIcon.TextureName = "btn_BaseBallOnDesk";
                break;
            case 5:
                recommendAppIcon.TextureName = "btn_soccerOnDesk";
                break;
            case 6:
                recommendAppIcon.TextureName = "btn_bowlingOnDesk";
                break;
            default:
                recommendAppIcon.TextureName = "btn_dropEraser";
                break;
        }

        if (showRecommendTextNo < 0)
        {
            showRecommendTextNo = UnityEngine.Random.Range(0, 3);
        }

        switch (showRecommendTextNo)
        {
            case 0:
                recommendAppText.TextureName = "text_recommend_0";
                break;
            case 1:
                recommendAppText.TextureName = "text_recommend_1";
                break;
            case 2:
                recommendAppText.TextureName = "text_recommend_2";
                break;
            default:
                recommendAppText.TextureName = "text_recommend_0";
                break;
        }
    }

    public void ClickRecommendAppButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()) { return; }

        string openURL;
        switch (showRecommendAppNo)
        {
            case 0:
                openURL = AdManager.IM_NATIVE_HOUSE_AD_URL[1];
                break;
            case 1:
                openURL = AdManager.IM_NATIVE_HOUSE_AD_URL[3];
                break;
            case 2:
                openURL = AdManager.IM_NATIVE_HOUSE_AD_URL[2];
                break;
            case 3:
                openURL = AdManager.IM_NATIVE_HOUSE_AD_URL[0];
                break;
            case 4:
                openURL = AdManager.IM_NATIVE_HOUSE_AD_URL[6];
                break;
            case 5:
                openURL = AdManager.IM_NATIVE_HOUSE_AD_URL[7];
                break;
            case 6:
                openURL = AdManager.IM_NATIVE_HOUSE_AD_URL[8];
                break;
            default:
                openURL = AdManager.IM_NATIVE_HOUSE_AD_URL[0];
                break;
        }
        Application.OpenURL(openURL);
        // SE再生.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 学校シリーズボタン押したとき
    /// </summary>
    public void ClickSchoolSeriesButton()
    {
        if (!this.IsActive()) { return; }

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_SERIES, LoadingManager.FADE_TYPE.OUT, false, 0f);
        
        // SE再生.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // SE再生.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// サウンドボタンを押したとき
    /// </summary>
    public void ClickSoundButton()
    {
        if (!this.IsActive()) { return; }

        // サウンドフラグ反転&ボタンテクスチャ変更
        SingletonCustom<AudioManager>.Instance.SetSoundFlg(!SingletonCustom<AudioManager>.Instance.IsSound());

        soundBtn.TextureName = GameDataParams.SOUND_OFF_TEX_NAME;
        if (SingletonCustom<AudioManager>.Instance.IsSound())
        {
            soundBtn.TextureName = GameDataParams.SOUND_ON_TEX_NAME;

            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true, 0.0f, GameDataParams.BGM_VOLUME);

            // SE再生.
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        }
        else
        {
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
        }
    }

    /// <summary>
    /// デバッグ：ダイアログ選択肢テストボタン
    /// </summary>
    private void YesDialogTest()
    {
        // ダイアログ（選択肢）を開く
        SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.BUTTON_TEXT, DM.List("上に出す", "下に出す"),
                DM.PARAM_LIST.CALL_BACK, DM.List(
                    ( TopShow ),
                    ( BottomShow )
                ),
                DM.PARAM_LIST.BUTTON_CHAR_SIZE, 7f
            );
    }

    /// <summary>
    /// デバッグ：ダイアログTEXTテストボタン
    /// </summary>
    private void NoDialogTest()
    {
        // ダイアログを開く
        SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "ダイアログテストを" + System.Environment.NewLine + "終了します"
            );
    }

    /// <summary>
    /// デバッグ：上から出現
    /// </summary>
    private void TopShow()
    {
        // ダイアログを開く
        SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "画面上に表示",
                DM.PARAM_LIST.CALL_BACK, DM.List(
                    ( LongTextTest )
                ),
                DM.PARAM_LIST.POS_X, 187.5f,
                DM.PARAM_LIST.POS_Y, 1000.5f
            );
    }

    /// <summary>
    /// デバッグ：下から選択肢テスト
    /// </summary>
    private void BottomShow()
    {
        // ダイアログ（選択肢）を開く
        SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "画面下に表示",
                DM.PARAM_LIST.CALL_BACK, DM.List(
                    ( LongTextTest )
                ),
                DM.PARAM_LIST.POS_X, 187.5f,
                DM.PARAM_LIST.POS_Y, 333.5f
            );
    }

    /// <summary>
    /// デバッグ：長文テストからのボタン無しダイアログテスト
    /// </summary>
    private void LongTextTest()
    {
        // 改行のテスト
        SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "長文テストを開始します"
                                           + System.Environment.NewLine + "文章が複数行の場合にどこ"
                                           + System.Environment.NewLine + "まで表示できるかのテスト"
                                           + System.Environment.NewLine + "ここまで表示することは稀"
                                           + System.Environment.NewLine + "だがこれに対応できるのな"
                                           + System.Environment.NewLine + "らば問題はおそらくなくな"
                                           + System.Environment.NewLine + "ると思われる"
                                           + System.Environment.NewLine + "テストをまだ続けますか？",
                DM.PARAM_LIST.CALL_BACK, DM.List(
                    ( ContinueTest ),
                    ( NoDialogTest )
                    )
            );
    }
    /// <summary>
    /// デバッグ：ボタン無しダイアログテスト(改行テスト後)
    /// </summary>
    private void ContinueTest()
    {
        // 改行のテスト
        SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "長文テスト(ボタン無し)を"
                                           + System.Environment.NewLine + "開始します。文章が複数行"
                                           + System.Environment.NewLine + "の場合にどこまで表示でき"
                                           + System.Environment.NewLine + "るかのテスト、ここまで表"
                                           + System.Environment.NewLine + "示することは稀だがこれに"
                                           + System.Environment.NewLine + "対応できるのならば問題は"
                                           + System.Environment.NewLine + "おそらくなくなると思わ"
                                           + System.Environment.NewLine + "れる",
                DM.PARAM_LIST.CALL_BACK, DM.List(
                    ( ReSizeTest )
                    )
            );
    }
    /// <summary>
    /// デバッグ：ダイアログリサイズのテスト("改行のテスト後")
    /// </summary>
    private void ReSizeTest()
    {
        SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "ダイアログリサイズテスト",
                DM.PARAM_LIST.CALL_BACK, DM.List(
                    ( ShowPosHW )
                    ),
                DM.PARAM_LIST.DIALOG_SIZE_H, 600f,
                DM.PARAM_LIST.DIALOG_SIZE_W, 800f
            );
    }
    /// <summary>
    /// デバッグ：ダイアログの座標テスト(ダイアログリサイズテスト後)
    /// </summary>
    private void ShowPosHW()
    {
        SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "HW(0.5f,0.3f)",
                DM.PARAM_LIST.CALL_BACK, DM.List(
                    ( NoDialogTest )
                    ),
                DM.PARAM_LIST.POS_W, 0.5f,
                DM.PARAM_LIST.POS_H, 0.3f
            );
    }
    /// <summary>
    /// デバッグ：ポイント付与
    /// </summary>
    public void AddPoint()
    {
        GameSaveData.AddHavePoint(100000, true);
        SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "获得了" + System.Environment.NewLine + "100000P"
            );
    }
}
