/*
 * Adapts Racket for the tutorial. Init replaces the hit, serve and toss actions so that they act
 * on one TargetBall set from outside. Update adds up how far the held racket is dragged to finish
 * the movement lesson, and keeps the ball pinned before a serve. FixedUpdate runs the hit check
 * only while a tossed serve is in the air or, when receiving, after the ball has bounced.
 */
using UnityEngine;

/// <summary>
/// チュートリアル用ラケット。打ち返しと、移動・サーブの練習の進行を見る。
/// </summary>
public class TutorialRacket : Racket
{
	/// <summary>
	/// 移動の練習を終えるのに必要な移動量
	/// </summary>
	private const float BASIC_MOVE_NEED_LENGTH = 3.0f;

	/// <summary>
	/// Distance moved while gripped during the movement lesson; reset by Init and on each lesson
	/// completion.
	/// </summary>
	private float moveLength;

	/// <summary>
	/// 対象のボール
	/// </summary>
	public TutorialBall TargetBall { get; set; }

	/// <summary>
	/// 持っているか
	/// </summary>
	public bool IsGrip
	{
		get { return isGrip; }
		set { isGrip = value; }
	}

	public void SetBall(TutorialBall _ball)
	{
		TargetBall = _ball;
	}

	/// <summary>
	/// ラケットの初期化
	/// </summary>
	new public void Init()
	{
		// The base setup runs first, then flags and actions are overwritten with the tutorial
		// versions.
		base.Init();

		IsReceiveEnable = false;
		IsToss = false;
		IsServe = false;
		moveLength = 0f;

		// 受けたボールを打ち返す
		hitMethod = () => {
			TargetBall.SetRacketHit(racketNo);
			OnHit();
			if (TargetBall.IsSmashReady)
			{
				TargetBall.SetSmashEffect();
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SMASH);
				// isSmash records which of the two branches was taken.
				isSmash = true;
			}
			else
			{
				PlayReceiveSe();
				isSmash = false;
			}
			CreateHitEffect();
		};

		// タマを出して打つ
		serveMethod = (_velocity) => {
			TargetBall.Standby(false);
			TargetBall.Rigid.velocity = _velocity;
			TargetBall.SetRacketHit(racketNo, true);
			OnHit();
			CreateHitEffect();
		};

		// トス
		tossMethod = (_velocity) => {
			TargetBall.Standby(true);
			TargetBall.Rigid.velocity = _velocity;
		};
	}

	/// <summary>
	/// サービスを行う位置をセットする
	/// </summary>
	public void SetServe()
	{
		IsReceiveEnable = false;
		IsServe = true;
		TargetBall.SetAlpha(false);
		PinServeBall();
	}

	private void PinServeBall()
	{
		// Mathf.Sign of the racket's forward z puts the ball on this racket's side. A forward z of
		// -0.8 gives -1, so local z becomes -POS_DEFAULT.z.
		TargetBall.transform.SetLocalPositionZ(TutorialBall.POS_DEFAULT.z * Mathf.Sign(transform.forward.z));
		TargetBall.transform.SetLocalPositionX(ballServePos.x);
	}

	/// <summary>
	/// 打ったラケットは続けて受けられない。ボールの軌跡は打ったラケットの色になる。
	/// </summary>
	private void OnHit()
	{
		IsReceiveEnable = false;
		TargetBall.ChangeTrailColor(racketNo);
	}

	private void CreateHitEffect()
	{
		// The effect prefab is loaded by name from Resources using the selected racket's
		// hitEffect, then placed under TutorialManager's effect root at the ball.
		GameObject obj = Instantiate(Resources.Load("EffectReceive_" + GameDataParams.GetRacketData(selectNo).hitEffect)) as GameObject;
		obj.transform.parent = SingletonCustom<TutorialManager>.Instance.RootEffect;
		obj.transform.position = TargetBall.transform.position;
	}

	void Update()
	{
		if (SingletonCustom<DM>.Instance.IsOpen())
		{
			return;
		}

		Vector3 prevPos = transform.position;
		// Position and grip are sampled before base.Update, so this frame's movement can be
		// measured and counted only when the grip was held both before and after.
		bool wasGrip = isGrip;
		base.Update();

		// 移動の練習:持ったまま一定量動かしたら次へ(指へ飛びつく動きは数えない)
		if (SingletonCustom<TutorialManager>.Instance.IsWaitBasicMove && wasGrip && isGrip)
		{
			moveLength += (transform.position - prevPos).magnitude;
			// At 0.5 units per frame the lesson completes after six frames; any surplus is dropped
			// by the reset.
			if (moveLength >= BASIC_MOVE_NEED_LENGTH)
			{
				moveLength = 0f;
				SingletonCustom<TutorialManager>.Instance.CallNextTutorial();
			}
		}

		// サーブ前はボールを構えた位置に固定
		if (IsServe && !IsToss && TargetBall != null)
		{
			PinServeBall();
		}
	}

	void FixedUpdate()
	{
		if (TargetBall == null)
		{
			return;
		}
		base.FixedUpdate();
		if (isCheckServeStart)
		{
			TargetBall.SetAlpha(true);
		}
		if ((IsServe && IsToss) || (IsReceiveEnable && TargetBall.BoundCnt > 0))
		{
			HitCheck(TargetBall.Rigid);
		}
	}
}
