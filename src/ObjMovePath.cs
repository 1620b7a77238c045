/*
 * Moves the object along an iTweenPath with iTween once play has started and an optional delay has
 * passed. The tween is started a single time. After that, Update only turns the object to face its
 * travel direction when LOOK_AT_TARGET is set. When the game ends with END_STOP on, the tween is
 * stopped once and Update does nothing more.
 */
using UnityEngine;

/// <summary>
/// パスを使った移動
/// </summary>
public class ObjMovePath : MonoBehaviour
{
    /// <summary>動いているかどうか</summary>
    private bool isMoveStart;
    /// <summary> ゲーム開始後に動くかどうか </summary>
    [SerializeField, Header("ゲーム開始を待つ")] private bool START_WAIT = true;
    /// <summary>開始までの遅延時間</summary>
    [SerializeField, Header("移動開始遅延時間")] private float START_DERAY;
    private float delayTime;
    [SerializeField, Header("ループの種類")] private iTween.LoopType loopType;
    [SerializeField, Header("Easeの種類")] private iTween.EaseType easeType;
    [SerializeField, Header("移動する時間")] private float MOVE_TIME = 2f;
    [SerializeField, Header("終了時停止")] private bool END_STOP = true;
    [SerializeField, Header("移動パス")] private iTweenPath movePath;
    /// <summary> 移動方向を向く </summary>
    [SerializeField, Header("移動方向を向く")] private bool LOOK_AT_TARGET;
    /// <summary>iTweenが止まっているかどうか</summary>
    private bool isItweenStop;
    private Vector3 prevPos;


    private void Awake()
    {
        delayTime = START_DERAY;
        prevPos = transform.position;
        
    }

    private void Update()
    {
        if (START_WAIT && !Scene_Challenge.isGameStart) { return; }
        // This check comes before the delay, so a game end during the delay keeps the tween from
        // ever starting.
        if(END_STOP && Scene_Challenge.isGameEnd)
        {
            if(!isItweenStop) { isItweenStop = true; iTween.Stop(this.gameObject); }
            return;
        }
        
        if(delayTime > 0) { delayTime -= Time.deltaTime;return; }
        if (!isMoveStart)
        {
            // Time, path, loop and ease come from the inspector, and the path is fetched with
            // movePath's pathName and its transform position.
            iTween.MoveTo(this.gameObject, iTween.Hash(
                iTween.PARAM_LIST.TIME, MOVE_TIME,
            iTween.PARAM_LIST.PATH, iTweenPath.GetPath(movePath.pathName, movePath.transform.position),
            iTween.PARAM_LIST.LOOP_TYPE, loopType,
            iTween.PARAM_LIST.EASE_TYPE, easeType));
            isMoveStart = true;
        }
        else if(LOOK_AT_TARGET)
        {
            Vector3 moveDir = prevPos - transform.position;
            // prevPos updates only after at least 0.01 of movement, so the facing follows a
            // direction measured over that distance rather than over tiny steps.
            if (moveDir.magnitude >= 0.01f)
            {
                // Slerp clamps its factor to 1, so 1.1 makes the object face the new direction
                // fully at once.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(transform.position.x - prevPos.x, 0, transform.position.z - prevPos.z)), 1.1f);
                prevPos = transform.position;
            }

        }
    }
}
