/*
 * Moves an object through a list of target points in straight lines from point to point,
 * optionally facing its heading or rolling, with random, looping or one-pass target order. Update
 * does the stepping after the game start and an optional delay, driving the ChallengeObj's
 * Rigidbody when one is present and the transform otherwise. Physics can interrupt it: hitting an
 * object tagged "Object" hands the body to gravity and stops stepping, and FixedUpdate resumes
 * stepping once the Rigidbody falls asleep, making it kinematic again. A ChallengeObj reporting a
 * fall or drop stops Update's stepping.
 */
using UnityEngine;

public class ObjMoveYOnObjHitVer : MonoBehaviour
{
    public Collision coll;

    [Header("移動開始遅延時間")]
    [SerializeField]
    private float START_DELAY;
    /// <summary>
    /// Countdown copy of START_DELAY, decremented in Update.
    /// </summary>
    private float startDelay;

    [Header("ゲーム開始を待つ")]
    [SerializeField]
    private bool START_WAIT = true;

    [Header("目標地点")]
    [SerializeField]
    private Transform[] moveTarget;

    /// <summary>
    /// 目標地点の配列番号
    /// </summary>
    private int moveTargetNo;

    [Header("重心")]
    [SerializeField]
    private Transform centerOfMassAnchor;
    /// <summary>
    /// Optional; when absent, movement goes through the transform and centerOfMassAnchor is
    /// ignored.
    /// </summary>
    private ChallengeObj obj;

    [SerializeField]
    [Header("移動速度")]
    private float MOVE_SPEED = 0.25f;

    [SerializeField]
    [Header("転がる")]
    private bool IS_ROLLING;

    [Header("移動方向を向く")]
    [SerializeField]
    private bool LOOK_AT_TARGET = true;

    [SerializeField]
    [Header("目標ランダム")]
    private bool IS_RANDOM_TARGET;

    [SerializeField]
    [Header("ループ")]
    private bool IS_LOOP;

    /// <summary>
    /// 移動フラグ
    /// </summary>
    private bool isMove = true;

    /// <summary>
    /// 移動方向
    /// </summary>
    private Vector3 moveDir;

    /// <summary>
    /// 移動の原点
    /// </summary>
    private Vector3 moveStartPos;

    /// <summary>
    /// デフォルト座標
    /// </summary>
    private Vector3 defPos;

    /// <summary>
    /// Both moveStartPos and defPos start at the spawn position; moveStartPos then moves to each
    /// point where a target is switched.
    /// </summary>
    void Start()
    {
        obj = GetComponent<ChallengeObj>();

        // 重心指針が設定されていて、取得できたなら
        if(centerOfMassAnchor != null && obj != null)
        {
            // 重心セット
            obj.Rigid.centerOfMass = centerOfMassAnchor.localPosition;
        }

		// 初期座標を原点とする
		moveStartPos = defPos = transform.position;

        startDelay = START_DELAY;
    }


    void Update()
    {
        //=============
        // ゲーム開始を待つ場合、開始まで処理しない
        //=============
        if(START_WAIT == true && Scene_Challenge.isGameStart == false)
        {
            return;
        }

        // The delay counts down only after the start wait has passed: with START_DELAY 1.5 and
        // START_WAIT set, stepping begins about 1.5 s after the game starts.
        if(startDelay > 0)
        {
            startDelay -= Time.deltaTime;
            return;
        }

        // ボール未移動時は処理スキップ
        if(Scene_Challenge.IsDuringGame(false) == false)
        {
            return;
        }

        //=============
        // 移動中ではなかったら処理しない
        //=============
        if(isMove == false)
        {
            return;
        }

        // After these checks the object steps while it is at least 0.1 from the current target and
        // no farther from moveStartPos than the target is: from (0,0,0) toward (2,0,0) it steps
        // until within 0.1 or past 2 units, then the else branch picks the next target.
        if(obj != null)
        {
            // A sleep seen by FixedUpdate can turn isMove back on, and this check then stops it
            // again on the next frame while the object still reports a fall or drop.
            if(obj.IsFall() == true || obj.IsDrop() == true)
            {
                isMove = false;
                return;
            }
        }

        //=============
        // 移動
        //=============
        if(CalcManager.Length(moveTarget[moveTargetNo].position, transform.position) >= 0.1f && CalcManager.Length(transform.position, moveStartPos) <= CalcManager.Length(moveTarget[moveTargetNo].position, moveStartPos))
        {
            //=============
            // 移動方向を取得
            //=============
            moveDir = (moveTarget[moveTargetNo].position - transform.position).normalized;

            //=============
            // 移動方向を向く場合
            //=============
            if(LOOK_AT_TARGET == true)
            {
                //=============
                // 移動方向を向く
                //=============
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(moveDir.x, 0, moveDir.z)), 0.1f);

                //=============
                // 力を加えて移動
                //=============
                if(obj != null)
                {
                    // MovePosition gets one frame's step along moveDir, so the Rigidbody path
                    // stays on the straight line while the facing turns only 10% per frame toward
                    // the horizontal heading.
                    obj.Rigid.MovePosition(transform.position + moveDir * MOVE_SPEED * Time.deltaTime);
                }
                else
                {
                    // Without a Rigidbody the step follows the object's own forward axis, so the
                    // path bends while the 10% turn catches up, and once the facing settles on the
                    // horizontal heading the step has no vertical part.
                    transform.Translate(Vector3.forward * MOVE_SPEED * Time.deltaTime);
                }
            }
            //=============
            // 移動方向を向かない場合
            //=============
            else
            {
                //=============
                // 力を加えて移動
                //=============
                if(obj != null)
                {
                    obj.Rigid.MovePosition(transform.position + moveDir * MOVE_SPEED * Time.deltaTime);
                }
                else
                {
                    // Here the step follows moveDir itself, vertical part included.
                    transform.position += moveDir * MOVE_SPEED * Time.deltaTime;
                }

                //=============
                // 転がる
                //=============
                if(IS_ROLLING == true)
                {
                    // Rolling turns by distance divided by an assumed radius of 1, converted to
                    // degrees: z motion rolls about x, x motion about z.
                    transform.Rotate(moveDir.z * MOVE_SPEED * Time.deltaTime * Mathf.Rad2Deg, 0f, -moveDir.x * MOVE_SPEED * Time.deltaTime * Mathf.Rad2Deg);
                }
            }
        }
        //=============
        // 移動目標地点を変更
        //=============
        else
        {
            // 現在位置を移動の原点とする
            moveStartPos = transform.position;

            //=============
            // 目標をランダム
            //=============
            if(IS_RANDOM_TARGET == true)
            {
                // A random pick can repeat the current index; if the target was reached within
                // 0.1, the next frame then picks again.
                moveTargetNo = Random.Range(0, moveTarget.Length);
            }
            //=============
            // 目標をランダムではない
            //=============
            else
            {
                //=============
                // 次の目標地点へ移動地点の配列番号を増やして移動地点の配列番号を次へ移動できるようにします
                //=============
                moveTargetNo++;

                //=============
                // 配列数がlengthを超えていると
                //=============
                if(moveTargetNo >= moveTarget.Length)
                {
                    //=============
                    // ループする
                    // 配列番号000に目標地点が帰還します
                    //=============
                    if(IS_LOOP == true)
                    {
                        // Without looping, isMove stays false until FixedUpdate sees the body fall
                        // asleep and turns it back on, at the last target.
                        moveTargetNo = 0;
                    }
                    //=============
                    // ループしない
                    // 移動を停止します
                    //=============
                    else
                    {
                        // Clamping to the last index keeps moveTarget[moveTargetNo] valid for the
                        // distance test in later frames.
                        moveTargetNo = moveTarget.Length - 1;
                        isMove = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each fixed step, a sleeping Rigidbody, such as one that has settled after the fall started
    /// by OnCollisionEnter, is made kinematic and gravity-free again, and stepping resumes from its
    /// resting position toward the current target.
    /// </summary>
    void FixedUpdate()
    {
        //=============
        // スリープ状態なら
        //=============
        if(gameObject.GetComponent<Rigidbody>() != null && gameObject.GetComponent<Rigidbody>().IsSleeping() == true)
        {
            //=============
            // 引力消す
            //=============
            gameObject.GetComponent<Rigidbody>().useGravity = false;

            //=============
            // kinematic有効
            //=============
            gameObject.GetComponent<Rigidbody>().isKinematic = true;

            //=============
            // 移動フラグ有効
            //=============
            isMove = true;
        }
    }

    void OnCollisionEnter(Collision other)
    {
        // Only contacts with objects tagged "Object" release the body to gravity; the Rigidbody is
        // fetched here without a null check, so the object needs one.
        if(other.gameObject.tag == "Object")
        {
            // kinematic無効
            gameObject.GetComponent<Rigidbody>().isKinematic = false;

            // 引力
            gameObject.GetComponent<Rigidbody>().useGravity = true;

            // 移動フラグ無効
            isMove = false;
        }
    }
}
