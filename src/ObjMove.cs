/*
 * Moves an object through the moveTarget transforms in order or at random. It uses
 * Rigidbody.MovePosition when a ChallengeObj is present and moves the transform otherwise. Each
 * frame, Update passes a chain of gates: game start, start delay, stage clear or failure, and a
 * permanent stop once the object falls, drops or runs out of targets. Each leg runs from
 * moveStartPos to the current target. A leg ends when the object is within 0.1 of the target or
 * has gone farther from the start than the target lies. Optional facing, rolling and
 * centre-of-mass settings shape how it looks while moving.
 */
using UnityEngine;

public class ObjMove : MonoBehaviour
{
    [SerializeField, Header("移動開始遅延時間")] private float START_DELAY = 0f;
    /// <summary>開始までの遅延時間</summary>
    float startDelay = 0f;
    /// <summary> 目的地 </summary>
    [SerializeField, Header("目標地点")] private Transform[] moveTarget = null;
    /// <summary>
    /// Index into moveTarget; the first leg goes to element 0, so the array needs at least one
    /// element.
    /// </summary>
    int moveTargetNo = 0;
    /// <summary> 速さ </summary>
    [SerializeField, Header("移動速度")] private float MOVE_SPEED = 0.25f;
    /// <summary> ゲーム開始後に動くかどうか </summary>
    [SerializeField, Header("ゲーム開始を待つ")] private bool START_WAIT = true;
    /// <summary> ゲームクリア時停止かどうか </summary>
    [SerializeField, Header("ゲームクリア時停止")] private bool CLEAR_STOP = true;
    /// <summary> ゲーム失敗時停止かどうか </summary>
    [SerializeField, Header("ゲーム失敗時停止")] private bool FIELD_STOP = true;
    /// <summary>重心となるアンカー</summary>
    [SerializeField, Header("重心")] private Transform centerOfMassAnchor = null;
    /// <summary> こまの挙動 </summary>
    private ChallengeObj obj;
    /// <summary> 目的地の方向を向く </summary>
    [SerializeField, Header("移動方向を向く")] private bool LOOK_AT_TARGET = true;
    /// <summary> 転がるかどうか </summary>
    [SerializeField, Header("転がる")] private bool IS_ROLLING = false;
    /// <summary> 移動しているか </summary>
    private bool isMove = true;
    /// <summary> ランダムで移動目標を切り替えるかどうか </summary>
    [SerializeField, Header("目標ランダム")] private bool IS_RANDOM_TARGET;
    /// <summary> ループの切り替え </summary>
    [SerializeField, Header("ループ")] private bool IS_LOOP;
    /// <summary> 移動方向格納変数 </summary>
    private Vector3 moveDir = new Vector3();
    /// <summary>移動開始点 </summary>
    private Vector3 moveStartPos = new Vector3();
    /// <summary>配置位置</summary>
    private Vector3 defPos = new Vector3();

    void Start()
    {
        obj = GetComponent<ChallengeObj>();
        // The anchor's local position becomes the Rigidbody's centre of mass, so a child anchor
        // sets the balance point.
        if(centerOfMassAnchor != null && obj != null) { obj.Rigid.centerOfMass = centerOfMassAnchor.localPosition; }
        moveStartPos = defPos = transform.position;
        startDelay = START_DELAY;
    }

    private void Update()
    {
        if (START_WAIT && !Scene_Challenge.isGameStart) { return; }
        // The delay counts down only after the game-start wait has passed.
        if (startDelay > 0) { startDelay -= Time.deltaTime; return; }
        if ((Scene_Challenge.isStageClear && CLEAR_STOP) || ((Scene_Challenge.isStageFailed || Scene_Challenge.isStageOnceFailed) && FIELD_STOP)) { return; }
        if (!isMove) { return; }
        // Falling or dropping ends movement for good, because nothing sets isMove back to true.
        if (obj != null) { if (obj.IsFall() || obj.IsDrop()) { isMove = false; return; } }

        // The second test catches overshoot: if a frame's step carries the object past the target,
        // its distance from the start exceeds the leg length and the leg ends. For example, a leg
        // of length 5 ends when the object is within 0.1 of the target or more than 5 from where
        // the leg began.
        if (CalcManager.Length(moveTarget[moveTargetNo].position, transform.position) >= 0.1f
            && CalcManager.Length(transform.position, moveStartPos) <= CalcManager.Length(moveTarget[moveTargetNo].position, moveStartPos))
        {
            moveDir = (moveTarget[moveTargetNo].position - transform.position).normalized;
            if (LOOK_AT_TARGET)
            {
                // Turns 10% of the way each frame toward the horizontal direction of travel,
                // ignoring height.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(moveDir.x, 0, moveDir.z)), 0.1f);
                // With a Rigidbody the object moves straight along moveDir. Without one it moves
                // along its own forward axis, so its path follows the gradual turn instead.
                if (obj != null) { obj.Rigid.MovePosition(transform.position + moveDir * MOVE_SPEED * Time.deltaTime); }
                else { transform.Translate(Vector3.forward * MOVE_SPEED * Time.deltaTime); }
            }
            else
            {
                // MOVE_SPEED is in units per second; 0.25 at 60 fps gives about 0.004 units per
                // frame.
                if (obj != null) { obj.Rigid.MovePosition(transform.position + moveDir * MOVE_SPEED * Time.deltaTime); }
                else { transform.position += moveDir * MOVE_SPEED * Time.deltaTime; }
                // 57.29578 turns radians into degrees, so the roll angle matches the distance
                // travelled for a radius of 1: z motion rolls about x, x motion about z.
                if (IS_ROLLING) { transform.Rotate(moveDir.z * MOVE_SPEED * Time.deltaTime * 57.29578f, 0f, -moveDir.x * MOVE_SPEED * Time.deltaTime * 57.29578f); }
            }
        }
        else
        {
            // The new leg starts from where the object actually stopped, not from the target's
            // exact position.
            moveStartPos = transform.position;
            if (IS_RANDOM_TARGET)
            {
                moveTargetNo = Random.Range(0, moveTarget.Length);
                // Retries until it lands on an active target, so at least one target must be
                // active. It may pick the target just reached; the next frame then ends that leg
                // at once and picks again.
                while (!moveTarget[moveTargetNo].gameObject.activeInHierarchy) { moveTargetNo = Random.Range(0, moveTarget.Length); }
            }
            else
            {
                moveTargetNo++;
                // Without IS_LOOP, reaching past the last target stops movement permanently.
                if (moveTargetNo >= moveTarget.Length) { if (IS_LOOP) { moveTargetNo = 0; } else { isMove = false; } }
            }
        }
        
    }
}
