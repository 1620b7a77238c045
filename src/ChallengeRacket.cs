/*
 * Specializes the shared racket for challenge mode: Init resets the serve and toss state, installs
 * hit, serve and toss callbacks that report through ChallengePlayerManager, and configures the CPU
 * AI from the current scene and stage. SetServe re-runs Init and then puts the racket in serve
 * position with the ball aligned to it. Each frame Update drives either player input or the CPU
 * AI, pins the ball's X to the racket while a non-machine serve is pending, and applies
 * FixControl; FixedUpdate, gated on game start, runs the base physics step and tests the ball for
 * a hit while receiving is enabled.
 */
using UnityEngine;
#pragma warning disable 0618//古いバージョンの警告を無視

/// <summary>
/// 卓球ラケットクラス
/// </summary>
public class ChallengeRacket : Racket
{
    [Header("レシーブエフェクト")]
    [SerializeField]
    private GameObject effectReceiveDefault;

	/// <summary>
	/// 初期化
	/// </summary>
	public new void Init()
	{
        // Runs before the assignments below, so the flags and callbacks set here are the ones the
        // racket ends up with.
        base.Init();

        // 操作無効化
        IsReceiveEnable = false;

        // トス中ではない
        IsToss = false;

        // サーブではない
        IsServe = false;

        // 打つ
        hitMethod = delegate
        {
            // Each hit spawns the racket's receive effect at the ball, tells the player manager
            // which racket received, and plays the normal shot sound.
            PlayEffectReceiveDefault();
            SingletonCustom<ChallengePlayerManager>.Instance.OnReceive(racketNo);
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_SHOT_NORMAL, false, 0.0f, 1.0f, 1.0f);
        };

		// サーブ
		serveMethod = delegate(Vector3 _velocity)
		{
            PlayEffectReceiveDefault();
            // The serve velocity is written to the ball's Rigidbody last, after the stop-check
            // (called with false here, with true in the toss callback) and OnReceive.
            SingletonCustom<ChallengePlayerManager>.Instance.GetBall().STATE_STOP_CHECK(_velocity, false);
            SingletonCustom<ChallengePlayerManager>.Instance.OnReceive(racketNo);
            SingletonCustom<ChallengePlayerManager>.Instance.GetBall().Rigid.velocity = _velocity;
        };

		// ラリー開始
		tossMethod = delegate(Vector3 _velocity)
		{
            // The toss only hands the velocity to the stop-check; it plays no effect and reports
            // no receive.
            SingletonCustom<ChallengePlayerManager>.Instance.GetBall().STATE_STOP_CHECK(_velocity, true);
		};

		// CPUセットなら
		if(playType == PlayType.Cpu)
        {
            // チャレンジモードなら
            if(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.CHALLENGE))
            {
                // ミッションがラリーなら
                if(SingletonCustom<ChallengeStageManager>.Instance.GetStage().clearType == ChallengeData.ClearType.RALLY)
                {
                    // A rally mission always uses the weakest strength and rally tactics, ignoring
                    // the stage's aiStrength and aiTacticsType.
                    cpuAi.Init
                    (
                        SingletonCustom<ChallengePlayerManager>.Instance.DeskColliderList,
                        CpuArtificialIntelligence.AiStrength.NOOB,
                        CpuArtificialIntelligence.AiType.NORMAL,
                        CpuArtificialIntelligence.AiTacticsType.RALLY
                    );
                }
                // ラリー以外なら
                else
                {
                    // Other missions take strength and tactics from the stage data.
                    cpuAi.Init
                    (
                        SingletonCustom<ChallengePlayerManager>.Instance.DeskColliderList,
                        SingletonCustom<ChallengeStageManager>.Instance.GetStage().aiStrength,
                        CpuArtificialIntelligence.AiType.NORMAL,
                        SingletonCustom<ChallengeStageManager>.Instance.GetStage().aiTacticsType
                    );
                }
            }
            else
            {
		        // Outside the challenge scene the CPU gets the weakest strength with balanced
		        // tactics.
		        cpuAi.Init
		        (
			        SingletonCustom<ChallengePlayerManager>.Instance.DeskColliderList,
			        CpuArtificialIntelligence.AiStrength.NOOB,
			        CpuArtificialIntelligence.AiType.NORMAL,
			        CpuArtificialIntelligence.AiTacticsType.BALANCE
		        );
            }
		}

        // CPUセットなら
        if(playType == PlayType.Cpu)
        {
			// チェックポイントを奥側に
			checkPoint.transform.SetLocalPositionZ(0.25f);
        }
    }

	/// <summary>
	/// レシーブエフェクトを再生（デフォルトエフェクト）
	/// </summary>
	private void PlayEffectReceiveDefault()
	{
        // エフェクト生成
        GameObject obj = Instantiate(Resources.Load("EffectReceive_" + GameDataParams.GetRacketData(selectNo).hitEffect)) as GameObject;

        // 親セット
        obj.transform.parent = SingletonCustom<ChallengePlayerManager>.Instance.RootEffect;

        // 座標セット
        obj.transform.position = SingletonCustom<ChallengePlayerManager>.Instance.GetBall().transform.position;
    }

    /// <summary>
    /// サーブセット状態
    /// </summary>
	new public void SetServe()
	{
        // Init clears IsServe, so it must run before IsServe is set true below. The ball is then
        // placed at 1.6 times the racket's local X: a racket at local X 0.5 puts the ball at local
        // X 0.8.
        Init();

		// 操作無効化
		IsReceiveEnable = false;

        // サーブ
        IsServe = true;

        // トス中ではない
        IsToss = false;

        // ボールのアルファ無効化
        SingletonCustom<ChallengePlayerManager>.Instance.GetBall().SetAlpha(false);

		// ボールの位置をラケットに合わせる
		SingletonCustom<ChallengePlayerManager>.Instance.GetBall().transform.SetLocalPositionX(transform.localPosition.x * 1.6f);
	}

    void FixedUpdate()
    {
        // Before the game starts nothing runs, not even the base step; afterwards a CPU racket
        // saves its checkPoint position as posPrevCheck after each base step.
        if(Scene_Challenge.isGameStart == false)
        {
            return;
        }

        // ベースのFixedUpdate処理
        base.FixedUpdate();

        // CPUなら
        if(playType == PlayType.Cpu)
        {
            // 前回位置を保存
            posPrevCheck = checkPoint.position;
        }

        // サーブチェック開始
        if(isCheckServeStart == true)
        {
            // ボールのアルファ有効化
            SingletonCustom<ChallengePlayerManager>.Instance.GetBall().SetAlpha(true);
        }

		// ヒットチェック
		if(SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStopCheck() == true && IsReceiveEnable == true)
		{
			// Hit testing happens only while the ball reports IsStopCheck and this racket has
			// receiving enabled.
			HitCheck(SingletonCustom<ChallengePlayerManager>.Instance.GetBall().Rigid);
		}
    }

    /// <summary>
    /// Both branches run the same steps in a different order: the player runs the base update and
    /// FixControl before the serve follow, while the CPU acts through its AI first and runs the
    /// base update and FixControl last.
    /// </summary>
    void Update()
    {
        switch(playType)
        {
            // Releasing the touch during a serve before the toss hides the ball by switching its
            // alpha off; the touch is looked up by casting racketNo to TouchHelper.TouchType.
            case PlayType.Player:
				// ベースのUpdate処理
				base.Update();

                // 移動補正
                FixControl();

                // ミッションがサーブ、プレイヤーはサーブ中に指を離した場合、ボールを透明にする
                if(IsServe == true && IsToss == false && SingletonCustom<TouchHelper>.Instance.CheckTouchUp((TouchHelper.TouchType)racketNo) == true)
                {
                    // ボールのアルファ無効化
                    SingletonCustom<ChallengePlayerManager>.Instance.GetBall().SetAlpha(false);
                }

                // サーブ状態で、サーバーがプレイヤーなら
                if(SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStandby() == true || SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsServeStandby() == true)
                {
                    // サーバーはプレイヤーである
                    if(SingletonCustom<ChallengePlayerManager>.Instance.ServeRacketNo == racketNo)
                    {
                        // マシンサーブ以外なら
                        if(SingletonCustom<ChallengeStageManager>.Instance.CheckServeType(ChallengeData.ServeType.MACHINE) == false)
                        {
                            // X軸位置をラケットに固定する
                            SingletonCustom<ChallengePlayerManager>.Instance.GetBall().transform.SetLocalPositionX(ballServePos.x);
                        }
                    }
                }
                break;

            case PlayType.Cpu:

                // ゲーム中なら
                if(Scene_Challenge.IsDuringGame(true) == true)
                {
				    // The AI gets the ball's Rigidbody, bounce count and serve-bind state, along
				    // with the racket at index 0 of arrayRacket and this racket's servePoint.
				    cpuAi.CpuAction
				    (
					    this,
					    SingletonCustom<ChallengePlayerManager>.Instance.GetBall().Rigid,
					    SingletonCustom<ChallengePlayerManager>.Instance.GetBall().GetBoundCnt(),
					    IsReceiveEnable,
					    PosDefaultY,
					    SingletonCustom<ChallengePlayerManager>.Instance.arrayRacket[0],
					    SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsServeBind(),
                        servePoint,
                        false
				    );
                }

                // サーブ状態で、サーバーがCPUなら
                if(SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStandby() == true || SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsServeStandby() == true)
                {
                    // サーバーはCPUである
                    if(SingletonCustom<ChallengePlayerManager>.Instance.ServeRacketNo == racketNo)
                    {
                        // マシンサーブ以外なら
                        if(SingletonCustom<ChallengeStageManager>.Instance.CheckServeType(ChallengeData.ServeType.MACHINE) == false)
                        {
                            // While a non-machine serve by this racket is pending, the ball's X is
                            // pinned to ballServePos.x every frame, as in the player branch.
                            Debug.Log("ボール追従");

                            // X軸位置をラケットに固定する
                            SingletonCustom<ChallengePlayerManager>.Instance.GetBall().transform.SetLocalPositionX(ballServePos.x);
                        }
                    }
                }

				// ベースのUpdate処理
				base.Update();

                // 移動補正
                FixControl();
                break;
        }
    }

	/// <summary>
	///移動補正
	/// </summary>
	private void FixControl()
	{
		// 反響時のみ
		if(isReceiveReverberation == true)
		{
			// Predicts where the ball's current flight reaches the top of the opposite desk
			// collider: DeskColliderList[1 - racketNo] picks index 1 for racket 0 and index 0 for
			// racket 1, and the height is the desk's world Y plus that collider's size.y.
			Vector3 impactPos = CalcManager.GetVelocityFallPositionY
			(
				SingletonCustom<ChallengePlayerManager>.Instance.GetBall().Rigid.velocity,
				SingletonCustom<ChallengePlayerManager>.Instance.GetBall().Rigid.transform.position,
				SingletonCustom<ChallengePlayerManager>.Instance.WorldPosDesk.y + SingletonCustom<ChallengePlayerManager>.Instance.DeskColliderList[1 - racketNo].size.y,
				Physics.gravity.y,
				true
			);

			Vector3 ballVelocity = SingletonCustom<ChallengePlayerManager>.Instance.GetBall().Rigid.velocity;
			// A landing past the desk's low-X edge (center X minus half the collider width) has
			// its X velocity scaled down; only this edge and the high-Z edge are tested.
			if(impactPos.x < SingletonCustom<ChallengePlayerManager>.Instance.WorldPosDesk.x - SingletonCustom<ChallengePlayerManager>.Instance.DeskColliderList[1 - racketNo].size.x / 2)
			{
				// The scale is 1 - 0.02 * control for the racket's color: with control 5, an X
				// velocity of 3.0 becomes 3.0 * 0.9 = 2.7.
				ballVelocity.x *= (1.0f - 0.02f * BaseData.control[colorNo]);
			}
			if(impactPos.z > SingletonCustom<ChallengePlayerManager>.Instance.WorldPosDesk.z + SingletonCustom<ChallengePlayerManager>.Instance.DeskColliderList[1 - racketNo].size.z / 2)
			{
				// Same scaling on Z for a landing beyond the desk's far-Z edge.
				ballVelocity.z *= (1.0f - 0.02f * BaseData.control[colorNo]);
			}
			// FixControl runs every frame, so the damping compounds while isReceiveReverberation
			// stays set: with control 5, two frames leave 0.9 * 0.9 = 0.81 of the velocity.
			SingletonCustom<ChallengePlayerManager>.Instance.GetBall().Rigid.velocity = ballVelocity;
		}
	}

    /// <summary>
    /// サーブ位置を取得
    /// </summary>
	public Vector3 GetServePoint()
	{
		// World position of servePoint, the same transform handed to the CPU AI.
		return servePoint.position;
	}
}
