/*
 * Counts contacts between this object and tagged balls, objects or targets, and reacts to each
 * counted contact by flagging stage failure, hiding itself, recoloring a sprite, playing a ball
 * effect or playing a sound, as the inspector flags select. IS_MOMENT picks the path: when set,
 * OnTriggerEnter and OnCollisionEnter count on first touch; when clear, OnTriggerStay and
 * OnCollisionStay count only while the touching ball or stage object has stopped. All four
 * callbacks feed AddHitCount, which is latched by isHit and remembers the last counted object in
 * checkObj. Update releases those latches each frame or at each serve standby, and GetHitCnt
 * exposes the running total to scripts such as Judgment.
 */
using UnityEngine;

public class ChallengeHitCheck : MonoBehaviour
{
    /// <summary>
    /// Set: only the Enter callbacks count, on first touch. Clear: only the Stay callbacks count,
    /// and only once the touching body reports it has stopped.
    /// </summary>
    [SerializeField]
    [Header("当たればOK")]
    private bool IS_MOMENT;

    [SerializeField]
    [Header("１ストック毎に色リセット")]
    private bool IS_RESET_COLOR = true;

    /// <summary>
    /// Only matters while IS_ONLY_ONCE_CHECK is clear: isHit is then released at serve standby
    /// instead of every frame, so at most one contact counts per serve.
    /// </summary>
    [SerializeField]
    [Header("１ストック１度のみ判定")]
    private bool IS_ONCE_ONLY_AT_STOCK;

    [SerializeField]
    [Header("１ストック毎に接触数リセット")]
    private bool IS_RESET_HIT_CNT = true;

    /// <summary>
    /// Switch for the serve-standby reset in Update; IS_RESET_COLOR and IS_RESET_HIT_CNT only take
    /// effect while this is set.
    /// </summary>
    [SerializeField]
    [Header("１ストック毎にリセット")]
    private bool IS_RESET_ONE_STOCK;

    [SerializeField]
    [Header("ボールを確認")]
    private bool IS_BALL_CHECK;

    [Header("オブジェクトを確認")]
    [SerializeField]
    private bool IS_OBJ_CHECK;

    [SerializeField]
    [Header("ターゲットを確認")]
    private bool IS_TARGET_CHECK;

    /// <summary>
    /// Keeps checkObj across the per-frame or per-stock isHit release, so the same object cannot be
    /// counted twice in a row while a different object still can.
    /// </summary>
    [SerializeField]
    [Header("１個のみ判定")]
    private bool IS_ONLY_ONE_CHECK;

    /// <summary>
    /// Added to hitCnt per counted contact; with the default 1, three counted contacts make
    /// GetHitCnt return 3, and with 2 they make it return 6.
    /// </summary>
    [SerializeField]
    [Header("当たったカウント加算値")]
    private int hitCntAddNum = 1;

    /// <summary>
    /// When set, Update never releases isHit on its own, so after the first counted contact nothing
    /// more counts unless IS_RESET_ONE_STOCK clears it at serve standby.
    /// </summary>
    [SerializeField]
    [Header("１度のみ判定")]
    private bool IS_ONLY_ONCE_CHECK;

    /// <summary>
    /// A counted contact sets the scene-wide Scene_Challenge.isStageOnceFailed flag.
    /// </summary>
    [SerializeField]
    [Header("接触NG")]
    private bool IS_CONTACT_NG;

    [SerializeField]
    [Header("接触時非表示にする")]
    private bool IS_HIT_INVISIBLE;

    [SerializeField]
    [Header("接触時色を変更する")]
    private bool IS_HIT_CHANGE_COLOR;

    /// <summary>
    /// Left at MAX_NUM, AddHitCount plays no sound.
    /// </summary>
    [SerializeField]
    [Header("接触時にならす音")]
    private AudioManager.SE_INDEX seIndex = AudioManager.SE_INDEX.MAX_NUM;

    [SerializeField]
    [Header("接触時変更色")]
    private Color CHANGE_COLOR = Color.white;

    [SerializeField]
    [Header("色変更オブジェクト")]
    private SpriteRenderer changeColorObj;
    /// <summary>
    /// Sprite color captured in Start and restored by the serve-standby reset; only filled when
    /// IS_HIT_CHANGE_COLOR is set.
    /// </summary>
    private Color defColor;

    /// <summary>
    /// Last object counted by AddHitCount; with IS_ONLY_ONE_CHECK the callbacks ignore further
    /// contacts from this same object until a reset clears it.
    /// </summary>
    private GameObject checkObj;

    [SerializeField]
    [Header("ボール接触エフェクト再生")]
    private bool IS_BALL_CONTACT_EFFECT;

    ///=================
    /// Change Hierarchy Parent
    //================
    [SerializeField]
    [Header("親を変更するか")]
    private bool changeParentSwitch;

    [SerializeField]
    [Header("親とするオブジェクトを指定")]
    private Transform parentObj;

    /// <summary>
    /// ヒット数
    /// </summary>
    private int hitCnt;

    /// <summary>
    /// ヒット判定
    /// </summary>
    bool isHit;

    /// <summary>
    /// changeColorObj must be assigned whenever IS_HIT_CHANGE_COLOR is set, because its color is
    /// read here and written in AddHitCount and Update.
    /// </summary>
    void Start()
    {
        // 接触時変更オブジェクトがあるなら
        if(IS_HIT_CHANGE_COLOR)
        {
            // デフォルトカラーを取得
            defColor = changeColorObj.color;
        }
    }

    /// <summary>
    /// Runs two resets in order: first the latch release chosen by IS_ONLY_ONCE_CHECK and
    /// IS_ONCE_ONLY_AT_STOCK, then the full serve-standby reset of IS_RESET_ONE_STOCK. The isHit
    /// latch lets AddHitCount count at most one contact between releases; with both flags clear it
    /// is released every frame, so a contact held over several frames in Stay mode adds
    /// hitCntAddNum once per frame unless IS_ONLY_ONE_CHECK keeps checkObj.
    /// </summary>
    void Update()
    {
        // ゲーム中ではない
        if(Scene_Challenge.IsDuringGame(true) == false)
        {
            // Outside play neither reset runs, so the latch, color and count keep their last
            // values.
            return;
        }

        // ヒットチェックが１度のみではない
        if(IS_ONLY_ONCE_CHECK == false)
        {
            // １ストックに付き１回だけ
            if(IS_ONCE_ONLY_AT_STOCK == true)
            {
                // サーブ状態
                if(SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsServeStandby() == true || SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStandby() == true)
                {
                    // ヒット判定リセット
                    isHit = false;

                    // ヒットヒットチェック対象１個のみなら
                    if(IS_ONLY_ONE_CHECK == true)
                    {
                        // ２重ヒットしないように一緒につかんでおく
                    }
                    else
                    {
                        // 最後にヒットしたオブジェクトリセット
                        checkObj = null;
                    }
                }
            }
            else
            {
                // 毎フレームヒット判定リセット
                isHit = false;

                // ヒットチェック対象１個のみなら
                if(IS_ONLY_ONE_CHECK == true)
                {
                    // ※２重ヒットしないように一緒につかんでおく
                }
                else
                {
                    // 最後にヒットしたオブジェクトリセット
                    checkObj = null;
                }
            }
        }

        // 色リセット
        if(IS_RESET_ONE_STOCK == true)
        {
            // サーブ状態
            if(SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsServeStandby() == true || SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStandby() == true)
            {
                // ヒット判定リセット
                isHit = false;

                // 最後にヒットしたオブジェクトリセット
                checkObj = null;

                // 色リセット
                if(IS_HIT_CHANGE_COLOR == true && IS_RESET_COLOR == true)
                {
                    // Restores the color captured in Start, undoing the change made by
                    // AddHitCount.
                    changeColorObj.color = defColor;
                }

                //カット回数リセット
                if(IS_RESET_HIT_CNT == true)
                {
                    // GetHitCnt then reports 0 until the next counted contact in the new serve.
                    hitCnt = 0;
                }
            }
        }
    }

    /// <summary>
    /// 接触判定（体積あり）
    /// </summary>
    void OnTriggerEnter(Collider _col)
    {
        // Logs every trigger entry, before any flag or tag is tested.
        Debug.Log("OnTriggerEnter = " + _col.gameObject.name);

        // 当たればOKではない
        if(IS_MOMENT == false)
        {
            // With IS_MOMENT clear, counting is left to OnTriggerStay.
            return;
        }

        // ヒットヒットチェック対象１個のみなら
        if(IS_ONLY_ONE_CHECK == true && checkObj == _col.gameObject)
        {
            // Skips the object counted last, which IS_ONLY_ONE_CHECK keeps in checkObj across the
            // latch release.
            return;
        }

        // ボールを確認して、ボールならTrue
        // オブジェクトを確認して、ボールがオブジェクトならTrue
        // ターゲットを確認して、ボールがターゲットならTrue
        if((IS_BALL_CHECK == true && _col.tag == "Ball") ||
           (IS_OBJ_CHECK == true && _col.tag == "Object") ||
           (IS_TARGET_CHECK == true && _col.tag == "Target"))
        {
            // カット回数を計測
            AddHitCount(_col.gameObject, _col.transform.position);

            // 親を変更するなら
            if(changeParentSwitch == true)
            {
                // Runs whenever the tag test passes, even when AddHitCount did nothing because
                // isHit was already set; parentObj must be assigned while changeParentSwitch is
                // on.
                gameObject.AddComponent<Rigidbody>();
                gameObject.transform.parent = parentObj.transform;
            }
        }
    }

    /// <summary>
    /// 接触判定（体積あり）
    /// </summary>
    void OnCollisionEnter(Collision _col)
    {
        // 当たればOKではない
        if(IS_MOMENT == false)
        {
            return;
        }

        // ヒットヒットチェック対象１個のみなら
        if(IS_ONLY_ONE_CHECK == true && checkObj == _col.gameObject)
        {
            // Collisions carry contact points, so the first one is passed to AddHitCount as the
            // hit position; the trigger version passes the other collider's transform position
            // instead.
            return;
        }

        // ボールを確認して、ボールならTrue
        // オブジェクトを確認して、ボールがオブジェクトならTrue
        // ターゲットを確認して、ボールがターゲットならTrue
        if((IS_BALL_CHECK == true && _col.gameObject.tag == "Ball") ||
           (IS_OBJ_CHECK == true && _col.gameObject.tag == "Object") ||
           (IS_TARGET_CHECK == true && _col.gameObject.tag == "Target"))
        {
            // カット回数を計測
            AddHitCount(_col.gameObject, _col.contacts[0].point);

            // 親を変更するなら
            if(changeParentSwitch == true)
            {
                gameObject.AddComponent<Rigidbody>();
                gameObject.transform.parent = parentObj.transform;
            }
        }
    }

    /// <summary>
    /// 接触判定（体積なし）
    /// </summary>
    void OnTriggerStay(Collider _col)
    {
        // 当たればOK
        if(IS_MOMENT == true)
        {
            // In moment mode the Enter callbacks do the counting, so Stay is ignored.
            return;
        }

        // ヒットヒットチェック対象１個のみなら
        if(IS_ONLY_ONE_CHECK == true && checkObj == _col.gameObject)
        {
            // Because && binds tighter than ||, the test reads: a Ball counts only while the
            // player manager's ball reports IsStop, and an Object or Target counts only when
            // ChallengeStageManager.GetObj returns an object for it that reports IsStop.
            return;
        }

        // ボールを確認して、ボールならTrue
        // オブジェクトを確認して、ボールがオブジェクトならTrue
        // ターゲットを確認して、ボールがターゲットならTrue
        if((IS_BALL_CHECK == true && _col.tag == "Ball" && SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStop()) ||
           ((IS_OBJ_CHECK == true && _col.tag == "Object") ||
           (IS_TARGET_CHECK == true && _col.tag == "Target")) && SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject) != null && SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject).IsStop())
        {
            // カット回数を計測
            AddHitCount(_col.gameObject, _col.transform.position);
        }
    }

    /// <summary>
    /// 接触判定（体積なし）
    /// </summary>
    void OnCollisionStay(Collision _col)
    {
        // 当たればOK
        if(IS_MOMENT == true)
        {
            return;
        }

        // ヒットヒットチェック対象１個のみなら
        if(IS_ONLY_ONE_CHECK == true && checkObj == _col.gameObject)
        {
            // Same stopped-body rule as OnTriggerStay, with the first contact point as the hit
            // position.
            return;
        }

        // ボールを確認して、ボールならTrue
        // オブジェクトを確認して、ボールがオブジェクトならTrue
        // ターゲットを確認して、ボールがターゲットならTrue
        if((IS_BALL_CHECK == true && _col.gameObject.tag == "Ball" && SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStop()) ||
           ((IS_OBJ_CHECK == true && _col.gameObject.tag == "Object") ||
           (IS_TARGET_CHECK == true && _col.gameObject.tag == "Target")) && SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject) != null && SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject).IsStop())
        {
            // カット回数を計測
            AddHitCount(_col.gameObject, _col.contacts[0].point);
        }
    }

    /// <summary>
    /// カット回数を計測
    /// </summary>
    void AddHitCount(GameObject _obj, Vector3 _hitPos)
    {
        // ヒット判定が無い
        if(isHit == false)
        {
            // 接触NGなら
            if(IS_CONTACT_NG == true)
            {
                // 失敗
                Scene_Challenge.isStageOnceFailed = true;
            }

            // デバッグメッセージ
            Debug.Log("_obj = " + _obj.name);

            // ヒット判定をいれる
            isHit = true;

            // 最後にヒットしたオブジェクトを詰める
            checkObj = _obj;

            // カット回数を加算
            hitCnt += hitCntAddNum;

            // 接触時非表示なら
            if(IS_HIT_INVISIBLE == true)
            {
                // オブジェクト非表示
                gameObject.SetActive(false);
            }

            // 接触時色変更なら
            if(IS_HIT_CHANGE_COLOR == true)
            {
                // Deactivating the object above does not end this method, so the recolor, effect
                // and sound still run for that contact; the sprite keeps CHANGE_COLOR until
                // Update's serve-standby reset restores defColor.
                changeColorObj.color = CHANGE_COLOR;
            }

            // もし、相手がボールなら
            if(_obj.tag == "Ball")
            {
                // ボール接触エフェクト再生
                if(IS_BALL_CONTACT_EFFECT == true)
                {
                    // The effect plays at the position handed in by the callback: the ball's
                    // position for triggers, the first contact point for collisions.
                    SingletonCustom<ChallengePlayerManager>.Instance.GetBall().PlayHitEffect(_hitPos);
                }
            }

            // 接触時にならすSEを発音
            if(seIndex != AudioManager.SE_INDEX.MAX_NUM)
            {
                SingletonCustom<AudioManager>.Instance.SePlay(seIndex, false, 0.0f, 1.0f, 1.0f);
            }
        }
    }

    /// <summary>
    /// ヒット数取得
    /// </summary>
    public int GetHitCnt()
    {
        // The total grows by hitCntAddNum per counted contact and returns to 0 only through
        // Update's serve-standby reset.
        return hitCnt;
    }
}
