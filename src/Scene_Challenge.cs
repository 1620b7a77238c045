/*
 * Runs one challenge stage as a StateBaseClass state sequence. Init starts the challenge music and
 * the banner, then enters stage creation. Stage creation resets the static flags and builds the
 * stage and players. On a first attempt it opens the clear-conditions dialog first; on a retry it
 * goes straight to the start effect. After the start effect, isGameStart is set, and the end check
 * polls static flags that other classes set. The result panel is instantiated once per scene. The
 * flags are static, so code elsewhere (for example IsDuringGame callers) reads them without a
 * reference to this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class Scene_Challenge : StateBaseClass
{
	[Header("UIアンカー")]
	[SerializeField]
	private Transform uiAnchor;					//UIをだすアンカー

	[Header("リザルト")]
	[SerializeField]
	private ChallengeResult resultManagerPref;
	private ChallengeResult resultManager;

	[Header("スタート演出")]
	[SerializeField]
	private StartProduction startProdutionPref;
	private StartProduction startProdution;

	[Header("スクリーンショット時に非表示にするもの")]
	[SerializeField]
	private GameObject[] invisibleScreenShotObj;

	public override void Init()
	{
		base.Init();

		//レイヤーをオープン
		OpenLayer();

		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
		SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.CHALLENGE, true, 0.0f, GameDataParams.BGM_VOLUME, 1);


		//バナー広告
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);



		SetState(StateCreateStageInit, StateCreateStage);
	}


	//レイヤーを抜けた時の処理
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		//ポーズ
		SingletonCustom<PauseManager>.Instance.OpenPause();
	}

	//開いた時の処理
	private void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	/// <summary>
	/// Static values outlive a scene reload. StateCreateStageInit resets every flag but
	/// isGameRetry, so a retry request survives the reload into the next run.
	/// </summary>
	public static bool isGameStart { get; set; }
	public static bool isGameEnd { get; set; }
	public static bool isStageClear { get; set; }
	public static bool isStageFailed { get; set; }
	public static bool isStageOnceFailed { get; set; }
	public static bool isGameRetry { get; set; }

	/// <summary>
	/// With default arguments this is true only after StateCheckGameEndInit and before any end flag
	/// is set. IsDuringGame(false) ignores isGameStart; for example, during the dialog it returns
	/// true while IsDuringGame() returns false.
	/// </summary>
	public static bool IsDuringGame(bool _isStartInc = true)
	{
		return (isGameStart || !_isStartInc) && !isGameEnd && !isStageClear && !isStageFailed && !isStageOnceFailed;
	}

	//ステージ生成
	private void StateCreateStageInit()
	{
		// Cleared before CreateStage, so objects built for the new stage never see flags left over
		// from the previous run.
		isGameStart = false;
		isGameEnd = false;
		isStageClear = false;
		isStageFailed = false;
		isStageOnceFailed = false;
		SingletonCustom<ChallengeStageManager>.Instance.CreateStage();
		SingletonCustom<ChallengePlayerManager>.Instance.Init();
	}
	private void StateCreateStage()
	{
		if (isGameRetry)
		{//リトライなら直接演出
			SetState(StateStartProductionInit, StateStartProduction, 0.5f);
		}
		else
		{//最初なら説明文開く
			SetState(StateStartDescriptionInit, StateStartDescription);
		}
		// Cleared after it is read, so the next entry without a retry shows the dialog again.
		isGameRetry = false;
	}

	private void StateStartDescriptionInit()
	{
		// The dialog text is the current stage's clearConditions.
		SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, SingletonCustom<ChallengeStageManager>.Instance.GetStage().clearConditions);
	}
	private void StateStartDescription()
	{
		// Polled each update until the dialog has been closed.
		if (!SingletonCustom<DM>.Instance.IsOpen())
		{
			SetState(StateStartProductionInit, StateStartProduction, 0.5f);
		}
	}

	//ゲームスタート
	private void StateStartProductionInit()
	{
		// Created as a child of uiAnchor, at the anchor's position.
		startProdution = Instantiate(startProdutionPref, uiAnchor.transform.position, Quaternion.identity, uiAnchor) as StartProduction;
	}
	private void StateStartProduction()
	{
		SetState(StateCheckGameEndInit, StateCheckGameEnd, 1.0f);
	}

	//ゲーム終了チェック
	private void StateCheckGameEndInit()
	{
		// Only from here does IsDuringGame() return true, so code gated on it (such as
		// ObjRotation) stays idle through the dialog and start effect.
		isGameStart = true;
		SingletonCustom<ChallengePlayerManager>.Instance.SetServeStandby(false);
	}
	private void StateCheckGameEnd()
	{

		// A once-failure takes priority and skips waiting for the ball; mIntervalTime is set after
		// SetState so the value applies to the new state.
		if (isStageOnceFailed)
		{
			//強制的に遷移
			isGameEnd = true;
			SetState(StateGameEndInit, StateStageFailed);
			mIntervalTime = 1.0f;
		}
		else if (isStageClear || isStageFailed)
		{
			// No init method is given, so the sequence moves straight into the waiting update.
			SetState(StateGameEndWait, 0.0f, false);
		}
	}
	public void StateGameEndWait()
	{
		//球が止まっていれば判定を行う
		if (SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStopCheck())
		{
			//クリアで止まってたら即クリア以外なら判定を行う
			if (!SingletonCustom<ChallengeStageManager>.Instance.GetStage().isStopNotWaitClear
			|| !isStageClear)
			{
				// Zeroing mStateTime holds off the 1.0 threshold below while IsStopCheck() is
				// true, except for a clear on a stage marked isStopNotWaitClear.
				mStateTime = 0.0f;
			}
		}

		// If both clear and failed are set, clear wins unless isStageOnceFailed is also set.
		if (isStageClear && !isStageOnceFailed)
		{
			if (mStateTime >= 1.0f)
			{
				isGameEnd = true;
				SetState(StateGameEndInit, StateStageClear);
			}
		}
		else if (isStageFailed)
		{
			if (mStateTime >= 1.0f)
			{
				isGameEnd = true;
				SetState(StateGameEndInit, StateStageFailed);
			}
		}
		else
		{
			// When neither outcome flag is still set, the game resumes and the end check starts
			// again.
			isGameEnd = false;
			SetState(StateCheckGameEnd, 0.0f, false);
		}
	}
	/// <summary>
	/// Empty; it is the shared init for both the clear and the failed end states.
	/// </summary>
	public void StateGameEndInit()
	{
	}
	public void StateStageFailed()
	{
		Debug.Log("StateGameFailed");
		// Shows the result panel, then passes a null state to SetState.
		ShowResult(false);
		SetState(null, 0.0f, false);
	}
	public void StateStageClear()
	{
		Debug.Log("StateGameClear");
		ShowResult(true);
		SetState(null, 0.0f, false);
	}

	private void ShowResult(bool _clear)
	{
		// The null check means a second call, from either end state, cannot create a second panel.
		if (resultManager == null)
		{
			resultManager = Instantiate(resultManagerPref, uiAnchor.transform.position, Quaternion.identity, uiAnchor) as ChallengeResult;
			resultManager.ShowResult(_clear);
			// The result panel receives the same objects to hide that this class hides during its
			// own screenshots.
			resultManager.SetInvisibleScreenShotObj(invisibleScreenShotObj);
		}
	}

	//ボタン作動
	public void ClickPauseBtn()
	{
		if (IsActive() == false) return;

		SingletonCustom<PauseManager>.Instance.OpenPause();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1);
	}
	public void ClickRetryBtn()
	{
		if (IsActive() == false) return;
		// Set before the reload, so the reloaded scene's StateCreateStage skips the description
		// dialog.
		isGameRetry = true;

		if(AdManager.Instance.IsShowNativeAd(AdManager.AD_TYPE.CHALLENGE_RETRY))
		{
			//リトライ広告非表示
			AdManager.Instance.ShowNativeAd(AdManager.AD_TYPE.CHALLENGE_RETRY, false);
		}

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.CHALLENGE, LoadingManager.FADE_TYPE.OUT, false, 0.0f);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1);
	}
	public void ClickScreenShotBtn()
	{
		if (IsActive() == false) return;

		// Captures the whole screen as JPEG, with the area and stage numbers in the file name.
		// ScreenShotBeforeAfter and CloseScreenShotDialog are passed as the callbacks.
		SingletonCustom<ScreenShotManager>.Instance.ScreenShot(ScreenShotBeforeAfter, CloseScreenShotDialog, 0, 0, Screen.width, Screen.height, "TTOD_Challenge[" + GameSaveData.GetSelectChallengeAreaNo() + "," + GameSaveData.GetSelectChallengeStageNo() + "]_[time]", ScreenShotManager.IMAGE_FORMAT_TYPE.JPEG);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1);
	}

	public void ScreenShotBeforeAfter(bool _before)
	{
		if (_before)
		{
			// The pause stays at ALL through the capture and the preview; only
			// CloseScreenShotDialog sets it back to NONE.
			StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.ALL);
			for (int i = 0; i < invisibleScreenShotObj.Length; i++)
			{
				invisibleScreenShotObj[i].SetActive(false);
			}
		}
		else
		{
			for (int i = 0; i < invisibleScreenShotObj.Length; i++)
			{
				invisibleScreenShotObj[i].SetActive(true);
			}
			// Restores the hidden objects before the preview is shown.
			SingletonCustom<ScreenShotManager>.Instance.ShowScreenShot(true);
		}
	}
	public void CloseScreenShotDialog()
	{
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
	}
}
