/*
 * Drives the end-of-match result screen. Init hides every mode layout and resets the point-get
 * button. Show then stops the BGM, activates the layout indexed by the selected MainGameMode and
 * fills it in for single, multi or network play. Single play saves a new best area, moves the
 * run's area points into the held points and animates captions, digits and buttons on
 * WaitAfterExec timers. Multi and network play compare set counts against the sets-to-win setting
 * to choose win or lose sprites and effects. Update calls CheckCanPlayVideoAds about once a
 * second, and CompleteVideoAd grants 100 points after a successful video ad.
 */
using UnityEngine;

public class Result : MonoBehaviourExtension
{
    [SerializeField, Header("モード別レイアウトルート")]
    private GameObject[] arrayRoot = null;

    [SerializeField, Header("一人用到達エリア（今回）ルート")]
    private Transform rootSingleCurrentAreaNum = null;

    [SerializeField, Header("一人用到達エリア（今回）スプライトルート")]
    private Transform rootSingleCurrentSpriteRoot = null;

    /// <summary>
    /// Digit sprites for the area reached this run. The fill loop puts the most significant digit
    /// at index 0 and shows only as many entries as the number has digits.
    /// </summary>
    [SerializeField, Header("一人用到達エリア（今回）スプライト配列")]
    private tk2dSprite[] arraySingleCurrentSpAreaNum = null;

    [SerializeField, Header("一人用到達エリア（最高）ルート")]
    private Transform rootSingleRecordAreaNum = null;

    [SerializeField, Header("一人用到達エリア（最高）スプライト配列")]
    private tk2dSprite[] arraySingleRecordSpAreaNum = null;

    [SerializeField, Header("一人用獲得ポイント")]
    private TextMesh textGetPoint = null;

    [SerializeField, Header("結果発表タイトル")]
    private GameObject captionTitle = null;

    [SerializeField, Header("到達エリアキャプション")]
    private GameObject captionCurrentArea = null;

	[SerializeField, Header("背景画像カラークラス")]
	private SpriteColorSetter[] arrayBackSpColorSetter = null;

	[SerializeField, Header("記録更新マーク")]
	private tk2dSprite spNewRecordMark = null;

	[SerializeField, Header("記録更新時エフェクトルート")]
	private GameObject objRecordEffectRoot = null;

    [SerializeField, Header("アニメーションさせるボタン")]
    private GameObject[] arrayAnimButton = null;

    [SerializeField, Header("対戦用プレイヤー勝敗画像")]
    private tk2dSprite[] arrayPlayerResultSp = null;

    [SerializeField, Header("アニメーションさせるボタン")]
    private GameObject[] arrayAnimButtonMulti = null;

    [SerializeField, Header("勝敗表示画像")]
    private tk2dSprite[] arrayNetworkResultSp = null;

    [SerializeField, Header("キャラ表示位置用アンカー")]
    private GameObject charAnchor = null;

    [SerializeField, Header("ポイントゲットボタン")]
    private tk2dSprite pointGetButton = null;

    /// <summary>
    /// Indexed by digit count minus one, this gives the x position of the current-area root: 0 for
    /// one digit, -40 for two and -95 for three.
    /// </summary>
    private readonly float[] ARRAY_CURRENT_TEXT_POS_X = { 0f, -40f, -95f };  //到達エリア　桁数によるトップのpos


    /// <summary>
    /// Uses the same scheme as the array above for the best-record digits, with a narrower step: 0,
    /// -26 and -52.
    /// </summary>
    private readonly float[] ARRAY_RECORD_TEXT_POS_X = { 0f, -26f, -52f };  //到達エリア　桁数によるトップのpos

	/// <summary>
	/// Seconds since Update last called CheckCanPlayVideoAds.
	/// </summary>
	private float intervalTime = 0f;


    //-------------------------------------------------------------------

    //現レイアウトを表示しているか
    public bool IsShow()
    {
        // Returns true as soon as any mode root is active, so it tells whether some result layout
        // is up, not which one.
        for (int i = 0; i < arrayRoot.Length; ++i)
        {
            if (arrayRoot[i].activeSelf)
            {
                return true;
            }
        }
        return false;
    }


    //各モードリザルト表示
    public void  Show()
    {
        SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);

        // The mode both selects the arrayRoot entry by its integer value and chooses the fill
        // routine below. A mode with no case still has its layout activated, but nothing fills it
        // in.
        GameSaveData.MainGameMode main_game_mode = GameSaveData.GetSelectMainGameMode();

        //該当レイアウト表示
        arrayRoot[(int)main_game_mode].SetActive(true);

        //モード別リザルト表示処理
		switch (main_game_mode)
		{
			case GameSaveData.MainGameMode.SINGLE:
				SetSingleResult();
				break;
			case GameSaveData.MainGameMode.MULTI:
                SetMultiResult();
				break;
			case GameSaveData.MainGameMode.NETWORK:
                SetNetworkResult();
				break;
		}
    }


    /// <summary>
    /// Deactivates every mode layout, so the later Show, which turns on just one, leaves a single
    /// layout visible.
    /// </summary>
    public 	void 	Init()
    {
        //モードレイアウトをすべて非表示にする
        for (int i = 0; i < arrayRoot.Length; ++i)
        {
            arrayRoot[i].SetActive(false);
        }
        //ポイントゲットボタン画像初期化
        pointGetButton.SetSprite("pointget_2");
    }


	void	Update()
	{
		intervalTime += Time.deltaTime;
		// When the accumulator reaches 1 s it triggers the check and resets to zero, discarding
		// any excess.
		if (intervalTime >= 1f)
		{
			CheckCanPlayVideoAds();
			intervalTime = 0f;
		}
	}
 
    
	void	CheckCanPlayVideoAds()
	{
	}



//----------------------------------------------------------------
//以下モード別表示処理
//----------------------------------------------------------------

    //シングルプレイ
    void	SetSingleResult()
	{

        GameSaveData.SetVideoContinue(0);
        // Each WaitAfterExec below is issued directly from this method with its own delay, so the
        // delays are not chained. The exception is the new-record pop, which is nested inside the
        // 0.5 s callback.
        WaitAfterExec(0.5f, () =>
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_MAIN_GAME_RESULT);
        });
        //背景の画像FADE
        for (int i = 0; i < arrayBackSpColorSetter.Length; ++i)
		{
			arrayBackSpColorSetter[i].FadeIn(2.5f);

             
        }

        // The caption starts 200 units to the right and fully transparent. The 0.5 s callback
        // fades it in and moves it back to pos_caption.x, so the original position has to be read
        // before this shift.
        Vector3 pos_caption = captionCurrentArea.transform.localPosition;
        captionCurrentArea.transform.SetLocalPositionX(pos_caption.x + 200f);
        captionCurrentArea.GetComponent<SpriteColorSetter>().SetAlpha(0f);
        //全てのボタンを0スケールに
        for (int i = 0; i < arrayAnimButton.Length; i++)
        {
            // Every button starts at zero scale and grows to 1 with easeOutBack. The first
            // button's delay is 1.5 s; each later one uses 1.7 + 0.1 × index, so index 2 waits 1.9
            // s.
            arrayAnimButton[i].transform.SetLocalScale(0f, 0f, 1f);
            float[] setTime = new float[arrayAnimButton.Length];
            for (int j = 0; j < setTime.Length; j++)
            {
                setTime[i] = 1.7f + 0.1f * i;
            }
            setTime[0] = 1.5f;
            iTween.ScaleTo(arrayAnimButton[i], iTween.Hash(iTween.PARAM_LIST.X, 1f, iTween.PARAM_LIST.Y, 1f, iTween.PARAM_LIST.DELAY, setTime[i], iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));
        }
        //エリア起動文字ボタン伸縮


        rootSingleCurrentAreaNum.SetLocalScaleY(0f);
        // Both area roots are flattened on Y here. In the 0.5 s callback they stretch back with
        // easeOutElastic, the number 0.4 s and its sprite root 0.6 s after that callback runs.
        rootSingleCurrentSpriteRoot.SetLocalScaleY(0f);
        int current_area = SingletonCustom<MainGameManager>.Instance.SingleAreaNum;
        int record_area = GameSaveData.GetHighestReachingArea();
        bool is_new_record = false;
        // Only a strictly greater area counts as a record. With a best of 12, reaching 13 saves
        // and shows 13 as the record, while reaching 12 keeps the best and leaves is_new_record
        // false. The record mark is zero-scaled so it can pop in later.
        if (current_area > GameSaveData.GetHighestReachingArea())
        {
            GameSaveData.SetHighestReachingArea(current_area);
            record_area = current_area;
            is_new_record = true;
            spNewRecordMark.transform.SetLocalScale(0f, 0f, 0f);
        }

        // The run's points are added to the held total and the run counter is zeroed, so the same
        // points are not added again from that counter.
        int get_point = GameSaveData.GetSingleAreaPoint();
        GameSaveData.AddHavePoint(get_point);
        //とりあえずファイルに保存するのでリセット
        GameSaveData.SetSingleAreaPoint(0);

		// The effect root and the record mark are active only when a new record was set.
		objRecordEffectRoot.SetActive(is_new_record);

		spNewRecordMark.gameObject.SetActive(is_new_record);

        // The title is hidden at zero scale until the 0.4 s callback, which jumps it to 3× and
        // bounces it down to 1× over 0.2 s.
        captionTitle.transform.SetLocalScale(0f, 0f, 1f);
        WaitAfterExec(1.5f, () =>
        {
            // The review dialog is requested 1.5 s in, independently of the other timers.
            ReviewDialog.Show();

        });

            WaitAfterExec(0.4f, () =>
        {
            captionTitle.transform.SetLocalScale(3f, 3f, 1f);
            iTween.ScaleTo(captionTitle.gameObject, iTween.Hash(
                iTween.PARAM_LIST.X, 1f,
                iTween.PARAM_LIST.Y, 1f,
                iTween.PARAM_LIST.TIME, 0.2f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBounce
            ));
		}
        );

        WaitAfterExec(0.5f, () =>
         {

             captionCurrentArea.GetComponent<SpriteColorSetter>().FadeIn(2f);
             iTween.MoveTo(captionCurrentArea, iTween.Hash(iTween.PARAM_LIST.X, pos_caption.x, iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.IS_LOCAL, true));

			 //進んだエリア数のテキスト表示
			 //表示桁数計算(桁数が大きいほど補正する)
			 int current_num_digit = current_area.ToString().Length;
			 // The digit count is taken before the loop below divides current_area down. For
			 // example, 123 gives 3 digits.
			 for (int i = 0; i < arraySingleCurrentSpAreaNum.Length; ++i)	//一度すべて非表示にする
			 {
				 arraySingleCurrentSpAreaNum[i].gameObject.SetActive(false);
			 }

			 //一番大きい桁からy2,y1,y0…
			 for (int cur = current_num_digit - 1; cur >= 0; --cur)
			 {
				 //表示
				 arraySingleCurrentSpAreaNum[cur].gameObject.SetActive(true);
				 //表示スプライトをセット
				 arraySingleCurrentSpAreaNum[cur].SetSprite("area_number_0" + current_area % 10);
                    // Each pass takes the ones digit while cur counts down, so for 123 index 2
                    // gets area_number_03, index 1 gets area_number_02 and index 0 gets
                    // area_number_01.
                    current_area /= 10;
			 }


             // The x offset is looked up by digit count, so a three-digit area moves the row to
             // -95.
             rootSingleCurrentAreaNum.SetLocalPositionX(ARRAY_CURRENT_TEXT_POS_X[current_num_digit - 1]);     //一の位を原点に，左方向にテキスト追加してくことで，進んだエリア数を表示

			 iTween.ScaleTo(rootSingleCurrentAreaNum.gameObject, iTween.Hash(iTween.PARAM_LIST.DELAY, 0.4f, iTween.PARAM_LIST.Y, 1f, iTween.PARAM_LIST.TIME, 0.75f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutElastic));
			 iTween.ScaleTo(rootSingleCurrentSpriteRoot.gameObject, iTween.Hash(iTween.PARAM_LIST.DELAY, 0.6f, iTween.PARAM_LIST.Y, 1f, iTween.PARAM_LIST.TIME, 0.75f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutElastic));


			 //最高記録到達エリア数のテキスト表示
			 //表示桁数計算(桁数が大きいほど補正する)
			 int record_num_digit = record_area.ToString().Length;
			 // Every record digit is hidden first so that digits left over from a longer earlier
			 // number do not remain visible.
			 for (int i = 0; i < arraySingleRecordSpAreaNum.Length; ++i)	//一度すべて非表示にする
			 {
				 arraySingleRecordSpAreaNum[i].gameObject.SetActive(false);
			 }

			 //一番大きい桁からy2,y1,y0…
			 for (int rec = record_num_digit - 1; rec >= 0; --rec)
			 {
				 //表示
				 arraySingleRecordSpAreaNum[rec].gameObject.SetActive(true);
				 //表示スプライトをセット
				 arraySingleRecordSpAreaNum[rec].SetSprite("area_number_0" + record_area % 10);
                    // This is the same digit split as above. After a new record, record_area
                    // equals current_area, so both rows show the same number.
                    record_area /= 10;
			 }

			 // For example, a two-digit record places the row at -26.
			 rootSingleRecordAreaNum.SetLocalPositionX(ARRAY_RECORD_TEXT_POS_X[record_num_digit - 1]);     //一の位を原点に，左方向にテキスト追加してくことで，進んだエリア数を表示



			 //獲得ポイントテキスト
			 textGetPoint.text = get_point + " P";
			 // On a new record, the mark jumps to 3× 1.6 s after this callback and bounces down to
			 // 1× over 0.7 s.
			 if (is_new_record)
			 {
				 WaitAfterExec(1.6f, () =>
				 {
					 spNewRecordMark.transform.SetLocalScale(3f, 3f, 1f);
					 iTween.ScaleTo(spNewRecordMark.gameObject, iTween.Hash(
						 iTween.PARAM_LIST.X, 1f,
						 iTween.PARAM_LIST.Y, 1f,
						 iTween.PARAM_LIST.TIME, 0.7f,
						 iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBounce
					 ));
				 });
			 }
		 }
        );
    }

    /// <summary>
    /// Each player wins when their ArraySet entry reaches GetMainGameSetSetting, so more than one
    /// player can get the win sprite.
    /// </summary>
    void	SetMultiResult()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.DECISION);

		WaitAfterExec(0.5f, () =>
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_MAIN_GAME_RESULT);
		});

		for (int i = 0; i < arrayPlayerResultSp.Length; ++i){
			// With a setting of 3 and set counts {3, 1}, player 0 gets win and EffectWin, and
			// player 1 gets lose and EffectLose.
			if (SingletonCustom<MainGameManager>.Instance.ArraySet[i] >= GameSaveData.GetMainGameSetSetting())
			{
                //win
                arrayPlayerResultSp[i].SetSprite("win");
                // The effect prefab is loaded from Resources, parented under RootEffect and placed
                // at the result sprite's local position.
                GameObject eff = Instantiate(Resources.Load("EffectWin")) as GameObject;
                eff.transform.parent = SingletonCustom<MainGameManager>.Instance.RootEffect;
                eff.transform.localPosition = arrayPlayerResultSp[i].transform.localPosition;
            }
            else
			{
				//lose

				arrayPlayerResultSp[i].SetSprite("lose");
                GameObject eff = Instantiate(Resources.Load("EffectLose")) as GameObject;
                eff.transform.parent = SingletonCustom<MainGameManager>.Instance.RootEffect;
                eff.transform.localPosition = arrayPlayerResultSp[i].transform.localPosition;
            }

            // Each result sprite starts at zero scale and is animated in by the 0.15 s callback.
            arrayPlayerResultSp[i].transform.SetLocalScale(0f, 0f, 1f);
        }
        WaitAfterExec(0.15f, () =>
        {
            for (int i = 0; i < arrayPlayerResultSp.Length; ++i)
            {
                // Inside the callback, winners jump to 3× and bounce down to 1×, while losers grow
                // from zero after a further 0.1 s with easeOutCubic.
                if (SingletonCustom<MainGameManager>.Instance.ArraySet[i] >= GameSaveData.GetMainGameSetSetting())
                {
                    arrayPlayerResultSp[i].transform.SetLocalScale(3f, 3f, 1f);
                    iTween.ScaleTo(arrayPlayerResultSp[i].gameObject, iTween.Hash(
                        iTween.PARAM_LIST.X, 1f,
                        iTween.PARAM_LIST.Y, 1f,
                        iTween.PARAM_LIST.TIME, 0.5f,
                        iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBounce
                    ));
                }
                else
                {
                    iTween.ScaleTo(arrayPlayerResultSp[i].gameObject, iTween.Hash(
                        iTween.PARAM_LIST.DELAY, 0.1f,
                        iTween.PARAM_LIST.X, 1f,
                        iTween.PARAM_LIST.Y, 1f,
                        iTween.PARAM_LIST.TIME, 0.5f,
                        iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
                    ));
                }
            }


        });

        //全てのボタンを0スケールに
        for (int i = 0; i < arrayAnimButtonMulti.Length; i++)
        {
            // The multi-play buttons use delays of 1.5 + 0.1 × index, so index 2 waits 1.7 s.
            // Unlike single play, the first button has no override.
            arrayAnimButtonMulti[i].transform.SetLocalScale(0f, 0f, 1f);
            float[] setTime = new float[arrayAnimButtonMulti.Length];
            for (int j = 0; j < setTime.Length; j++)
            {
                setTime[i] = 1.5f + 0.1f * i;
            }
            iTween.ScaleTo(arrayAnimButtonMulti[i], iTween.Hash(iTween.PARAM_LIST.X, 1f, iTween.PARAM_LIST.Y, 1f, iTween.PARAM_LIST.DELAY, setTime[i], iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));
        }
    }

	/// <summary>
	/// Only player index 0 is tested. Reaching the set count is a win shown with
	/// arrayNetworkResultSp[0]; anything else is a loss shown with [1].
	/// </summary>
	void	SetNetworkResult()
	{
		for (int i = 0; i < arrayNetworkResultSp.Length; ++i)
		{
			arrayNetworkResultSp[i].gameObject.SetActive(false);
		}

		CharacterManager.FaceType faceType = CharacterManager.FaceType.NORMAL;

		if (SingletonCustom<MainGameManager>.Instance.ArraySet[0] >= GameSaveData.GetMainGameSetSetting())
		{
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_WIN);
			arrayNetworkResultSp[0].gameObject.SetActive(true);
			GameObject winEff = Instantiate(Resources.Load("EffectWin")) as GameObject;
			winEff.transform.parent = SingletonCustom<MainGameManager>.Instance.RootEffect;
			winEff.transform.localPosition = arrayNetworkResultSp[0].transform.localPosition;

			// The winner's racket number is saved, and the DEFINE_BATTLE_RESULT PlayerPrefs key is
			// set to 0 for a win or 1 for a loss.
			GameSaveData.SetNetworkResult(MainGameManager.MAIN_PLAYER_RACKET_NO);

			PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT", 0);	//ニフティ：対戦記録用(勝敗)

			// On a win, the face is NORMAL or SP_1 depending on GetHalfProbability; a loss always
			// uses SP_2.
			if (CalcManager.GetHalfProbability())
			{
				faceType = CharacterManager.FaceType.NORMAL;
			}
			else
			{
				faceType = CharacterManager.FaceType.SP_1;
			}

		}
		else
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_LOSE);
			arrayNetworkResultSp[1].gameObject.SetActive(true);
			GameObject loseEff = Instantiate(Resources.Load("EffectLose")) as GameObject;
			loseEff.transform.parent = SingletonCustom<MainGameManager>.Instance.RootEffect;
			loseEff.transform.localPosition = arrayNetworkResultSp[1].transform.localPosition;

			GameSaveData.SetNetworkResult(MainGameManager.CPU_RACKET_NO);

			PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT", 1);	//ニフティ：対戦記録用(勝敗)

			faceType = CharacterManager.FaceType.SP_2;
		}


		GameSaveData.CharacterType character = GameSaveData.GetSelectCharacter();
		if (character == GameSaveData.CharacterType.RANDOM)
		{
			// RANDOM is resolved with the int overload of Random.Range, whose upper bound is
			// exclusive, so the cast value is 0 or 1.
			character = (GameSaveData.CharacterType)Random.Range(0, 2);
		}
		// The character is shown at charAnchor's world position with the face chosen above.
		SingletonCustom<CharacterManager>.Instance.Show((int)character, charAnchor.transform.position, faceType, 0.9f, true, 0.2f);
	}


	//ポイントゲットボタン入力
	public	void	ClickPoingGet()
	{
		// Input is ignored while the scene manager's fade flag is set.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}
		SingletonCustom<PointGetManager>.Instance.OpenDialog();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		
	}



	void	PlayVideoAd()
	{
		//BGM停止
		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);

		// The BGM is stopped before the ad, and CompleteVideoAd receives whether it succeeded.
		AdManager.Instance.PlayVideoAds(CompleteVideoAd,false);
	}

	void	CompleteVideoAd(bool _success)
	{
		// Success adds exactly 100 points and starts the point production with the same amount.
		// The BGM restart below runs whether or not the ad succeeded, as long as sound is enabled.
		if (_success)
		{
			//ポイント付与
			GameSaveData.AddHavePoint(100);
            SingletonCustom<PointGetProduction>.Instance.Start(100);
        }

		//サウンドが有効ならBGMを再生(メインゲームで使用)
		if (SingletonCustom<AudioManager>.Instance.IsSound())
		{
			//BGM再生
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_GAME, true, 0f, GameDataParams.BGM_VOLUME);
		}
	}
}
