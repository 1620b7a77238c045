/*
 * Singleton that drives the main game HUD for the three game modes. SetLayout must run first: it
 * finds the fade object, activates the layout for the selected mode and resets the result, score
 * display and balloons before the mode-specific setup. AddPoint is the scoring path, updating
 * MainGameManager's points, the score boards, the balloons and the sliding info panels. The other
 * methods refresh displays, run fades and handle button clicks with a click sound.
 */
using UnityEngine;

public class LayoutManager : SingletonCustom<LayoutManager> {
	[Header("各レイアウトルート")]
	[SerializeField]
	private GameObject[] arrayLayoutRoot;
	[Header("一人用エリア数")]
	[SerializeField]
	private TextMesh textSingleArea;
	[Header("一人用情報UI移動用ルート")]
	[SerializeField]
	private GameObject rootSingleMove;
	[Header("通信用情報UI移動用ルート")]
	[SerializeField]
	private GameObject rootNetworkMove;
	[Header("スコア管理")]
	[SerializeField]
	private ScoreBoard scoreBoard;
	[Header("スコア管理（対戦用）")]
	[SerializeField]
	private ScoreBoardMulti scoreBoardMulti;
	[Header("スコア管理（通信対戦用）")]
	[SerializeField]
	private ScoreBoard scoreBoardNetwork;
	[Header("スコア表示")]
	[SerializeField]
	private ScoreDisplay scoreDisplay;
	[Header("吹き出し表示")]
	[SerializeField]
	private Balloon balloon;
	[Header("リザルト")]
	[SerializeField]
	private Result result;
	[Header("対戦相手称号名")]
	[SerializeField]
	private TextMesh opponentNickname;
	[Header("対戦相手プレイヤー名")]
	[SerializeField]
	private TextMesh opponentPlayerName;

	public OnlineAccessDialog dialog;

    private TransFade transFade;

	public delegate void FadeMethod();
	public FadeMethod fadeMethod = null;

	public void SetLayout() {
        if (transFade == null)
        {
            // Looked up once by object name and cached; TransFadeIn and TransFadeOut rely on this
            // having run.
            GameObject objTrans = GameObject.Find("TransFade");
            transFade = objTrans.GetComponent<TransFade>();
        }

        //選択中のタイプに合わせたレイアウトにする
        GameSaveData.MainGameMode type = GameSaveData.GetSelectMainGameMode();
		for(int i = 0; i < arrayLayoutRoot.Length; i++) {
			// Only the root whose index equals the mode's enum value stays active, so
			// arrayLayoutRoot must be ordered like MainGameMode.
			arrayLayoutRoot[i].SetActive(i == (int)type);
		}

		result.Init();
		scoreDisplay.Init();
		balloon.Init();

		switch(type) {
		case GameSaveData.MainGameMode.SINGLE:
			SetSingleLayout();
			break;
		case GameSaveData.MainGameMode.MULTI:
			SetMultiLayout();
			break;
		case GameSaveData.MainGameMode.NETWORK:
			SetNetworkLayout();
			break;
		}
	}

	private void SetSingleLayout() {
		scoreBoard.Refresh();
		RefreshSingleArea();

		// Half a second after setup, the single-play info root slides to local y 200, the same
		// place AddPoint returns it to.
		WaitAfterExec(0.5f, () => {
			//情報UIの表示
			iTween.MoveTo(rootSingleMove, iTween.Hash(
				iTween.PARAM_LIST.Y, 200f,
				iTween.PARAM_LIST.TIME, 0.5f,
				iTween.PARAM_LIST.IS_LOCAL, true,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInCirc
			));
		});
	}

	private void SetMultiLayout() {
		scoreBoardMulti.Refresh();
	}

	public void ShowMultiSetEffect(int _racket_no) {
		scoreBoardMulti.ShowSetEffect(_racket_no);
	}

	private void SetNetworkLayout() {
		// The rival title and name come from PlayerPrefs, with fixed defaults when the keys are
		// missing.
		opponentNickname.text = PlayerPrefs.GetString("PREF_RIVAL_ACHIEVE", "初学者");
		opponentPlayerName.text = PlayerPrefs.GetString("PREF_RIVAL_NAME", "对手");
		scoreBoardNetwork.Refresh();

		WaitAfterExec(0.5f, () => {
			//情報UIの表示
			iTween.MoveTo(rootNetworkMove, iTween.Hash(
				iTween.PARAM_LIST.Y, 200f,
				iTween.PARAM_LIST.TIME, 0.5f,
				iTween.PARAM_LIST.IS_LOCAL, true,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInCirc
			));
		});	
	}

	public void MissShotBalloon(int _racket_no) {
		balloon.Show(_racket_no, Balloon.Scene.MISS_RECEIVE);	
	}

	/// <summary>
	/// Both info roots slide to y 0 whatever the mode, and slide back to y 200 after 1.5 s at the
	/// end of this method.
	/// </summary>
	public void AddPoint(int _racket_no) {
		//情報UIの表示(単発・対戦)
		iTween.MoveTo(rootSingleMove, iTween.Hash(
			iTween.PARAM_LIST.Y, 0f,
			iTween.PARAM_LIST.TIME, 0.25f,
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCirc
		));
		iTween.MoveTo(rootNetworkMove, iTween.Hash(
			iTween.PARAM_LIST.Y, 0f,
			iTween.PARAM_LIST.TIME, 0.25f,
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCirc
		));

		//ポイント追加
		MainGameManager mgm = SingletonCustom<MainGameManager>.Instance;
		// The point is counted before OnPointEnter and before the game set check below, so the
		// check sees the new total.
		mgm.ArrayPoint[_racket_no]++;
		mgm.OnPointEnter();

		//スコア表示の更新
		WaitAfterExec(0.5f, () => {
			// The mode is read when the timer fires, so the board refresh trails the score display
			// shown right away by 0.5 s.
			switch(GameSaveData.GetSelectMainGameMode()) {
			case GameSaveData.MainGameMode.SINGLE:
				scoreBoard.Refresh();
				break;
			case GameSaveData.MainGameMode.MULTI:
				scoreBoardMulti.Refresh();
				break;
			case GameSaveData.MainGameMode.NETWORK:
				scoreBoardNetwork.Refresh();
				break;
			}
		});

		//ポイント表示
		scoreDisplay.Show(_racket_no);

		bool game_set = false;
		//ゲームセットの判定（一応対戦でも）
		for(int i = 0; i < mgm.ArrayPoint.Length; i++) {
			if(mgm.ArrayPoint[i] >= GameSaveData.GetMainGamePointSetting()) {
				game_set = true;
	    	}  
		}

		if(game_set) {
			// The scorer and the other racket, 1 - _racket_no, each get a balloon, so racket
			// numbers are 0 and 1; Balloon moves racket 1 to its multi slot in multi mode.
			balloon.Show(_racket_no, Balloon.Scene.WIN);
			balloon.Show(1 - _racket_no, Balloon.Scene.LOSE);
		} else {
			balloon.Show(_racket_no, Balloon.Scene.POINT_GET);
			balloon.Show(1 - _racket_no, Balloon.Scene.POINT_LOSS);
		}

		WaitAfterExec(1.5f, () => {
			//情報UIの非表示(単発・対戦)
			iTween.MoveTo(rootSingleMove, iTween.Hash(
				iTween.PARAM_LIST.Y, 200f,
				iTween.PARAM_LIST.TIME, 0.5f,
				iTween.PARAM_LIST.IS_LOCAL, true,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInCirc
			));
		});

		WaitAfterExec(1.5f, () => {
			iTween.MoveTo(rootNetworkMove, iTween.Hash(
				iTween.PARAM_LIST.Y, 200f,
				iTween.PARAM_LIST.TIME, 0.5f,
				iTween.PARAM_LIST.IS_LOCAL, true,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInCirc
			));
		});
	}

	public void RefreshSingleArea(){
		textSingleArea.text = SingletonCustom<MainGameManager>.Instance.SingleAreaNum.ToString();
	}

	public void RefreshScore() {
		switch(GameSaveData.GetSelectMainGameMode()) {
		case GameSaveData.MainGameMode.SINGLE:
			scoreBoard.Refresh();
			break;
		case GameSaveData.MainGameMode.MULTI:
			scoreBoardMulti.Refresh();
			break;
		case GameSaveData.MainGameMode.NETWORK:
			scoreBoardNetwork.Refresh();
			break;
		}

		// Unlike AddPoint, this refreshes the board immediately and calls UpdateSprite rather than
		// Show.
		scoreDisplay.UpdateSprite();
	}

	public void ShowResult() {
		result.Show();
	}

	public bool IsShowResult() {
		return result.IsShow();
    }

    /// <summary>
    /// Runs _method when the fade-in ends. A second call before then keeps the first one's method
    /// for its own delay.
    /// </summary>
    public void TransFadeIn(FadeMethod _method, float _time = 0.75f)
    {
        fadeMethod = _method;
        transFade.FadeIn(_time);
        WaitAfterExec(_time, () => { if (_method != null) { _method(); } });
    }

    public void TransFadeOut(FadeMethod _method, float _time = 0.75f)
    {
        fadeMethod = _method;
        transFade.FadeOut(_time);
        // The callback runs halfway through the fade-out, e.g. at 0.375 s for the default 0.75 s,
        // while TransFadeIn waits the full time.
        WaitAfterExec(_time * 0.5f, () => { if (_method != null) { _method(); } });
    }

    public void ClickPause() {
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		SingletonCustom<PauseManager>.Instance.OpenPause();
	}

	public void ClickCapture() {
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickTitle() {
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		// ClickTitle and ClickRetry differ only in the target scene; both request a fade-out scene
		// change and then stop the result sound effect.
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SE_MAIN_GAME_RESULT);
	}

	public void ClickRetry() {
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SE_MAIN_GAME_RESULT);
	}

	public void ClickTwitter() {
		PostShare.ToTwitter("今、2000エリアまでのフリックバトル「エリア2000」をプレイしてるんだ！", "遊んでみてね！");
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

    public void ClickLINE() {
		PostShare.ToLINE(string.Empty);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

	public void ClickNetworkClose() {
        // Characters are hidden before the change to the online battle scene is requested.
        SingletonCustom<CharacterManager>.Instance.Hide();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
	}
}
