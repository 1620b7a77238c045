/*
 * Slows balls, stage objects and targets that touch this area by dividing their Rigidbody velocity
 * by a factor. Enter events apply REDUCE_SPEED_HIT once per contact when IS_HIT_EFFECT is on. Stay
 * events apply REDUCE_SPEED_STAY repeatedly when IS_STAY_EFFECT is on, limited by one
 * decayInterval timer that Update counts down. The three tag check flags choose which kinds of
 * object are affected. For the ball, the Rigidbody changed comes from the player manager; for
 * other objects it comes from the stage manager lookup.
 */
using UnityEngine;

/// <summary>
/// 範囲内に入ったObjの速度を減衰させる
/// </summary>
public class CushionArea : MonoBehaviour
{
    /// <summary>接触時減衰効果のON・OFF</summary>
    [Header("接触時")]
    [SerializeField] private bool IS_HIT_EFFECT = default;
    /// <summary>接触時の減衰値</summary>
    [SerializeField, Header("接触時の減衰値")] private float REDUCE_SPEED_HIT = 1.1f;

    /// <summary>接触中減衰効果のON・OFF</summary>
    [Header("接触中"), SerializeField] private bool IS_STAY_EFFECT = default;
    /// <summary>接触中の減衰値</summary>
    [SerializeField, Header("接触中の減衰値")] private float REDUCE_SPEED_STAY = 1.1f;
    /// <summary>接触中の減衰感覚</summary>
    [SerializeField] private float DECAY_INTERVAL = 0.1f;
    /// <summary>接触中の減衰感覚</summary>
    private float decayInterval = 0f;

    /// <summary>ボール入れるかどうか</summary>
    [Header("ボールを確認"), SerializeField] private bool IS_BALL_CHECK = default;
    /// <summary>オブジェクト入れるかどうか</summary>
    [Header("オブジェクトを確認"), SerializeField] private bool IS_OBJ_CHECK = default;
    /// <summary>ターゲット入れるかどうか</summary>
    [Header("ターゲットを確認"), SerializeField] private bool IS_TARGET_CHECK = default;


    private void OnTriggerEnter(Collider _col)
    {
        if (!IS_HIT_EFFECT) { return; }
        ReduceSpeed(_col.gameObject, true);
    }
    private void OnCollisionEnter(Collision _col)
    {
        if (!IS_HIT_EFFECT) { return; }
        ReduceSpeed(_col.gameObject, true);
    }
    private void OnTriggerStay(Collider _col)
    {
        if (!IS_STAY_EFFECT) { return; }
        ReduceSpeed(_col.gameObject);
    }
    private void OnCollisionStay(Collision _col)
    {
        if (!IS_STAY_EFFECT) { return; }
        ReduceSpeed(_col.gameObject);
    }
    /// <summary>
    /// 減衰
    /// </summary>
    /// <param name="hit">接触時効果ならtrue、接触中効果ならfalse</param>
    private void ReduceSpeed(GameObject _obj, bool _hit = false)
    {
        // Dividing by the factor means 1.1 leaves about 0.909 of the speed per contact, and a
        // factor below 1 would raise the speed instead.
        if (_hit && IS_HIT_EFFECT)
        {
            if (_obj.tag == "Ball" && IS_BALL_CHECK) { SingletonCustom<ChallengePlayerManager>.Instance.GetBall().Rigid.velocity *= 1 / REDUCE_SPEED_HIT; }
            if ((_obj.tag == "Object" && IS_OBJ_CHECK) || (_obj.tag == "Target" && IS_TARGET_CHECK))
            {
                // Objects the stage manager does not return are left untouched.
                if (SingletonCustom<ChallengeStageManager>.Instance.GetObj(_obj) != null)
                {
                    Debug.Log("クッション反映 : " + _obj.name);
                    SingletonCustom<ChallengeStageManager>.Instance.GetObj(_obj).Rigid.velocity *= 1 / REDUCE_SPEED_HIT;
                }
            }
        }
        else
        {
            // One timer is shared by every object in the area, so after any stay decay all objects
            // wait DECAY_INTERVAL for the next. For example, 0.1 with REDUCE_SPEED_STAY 1.1 cuts
            // about 9% of speed at most once every 0.1 seconds.
            if (IS_STAY_EFFECT && decayInterval <= 0f)
            {
                if (_obj.tag == "Ball" && IS_BALL_CHECK) { SingletonCustom<ChallengePlayerManager>.Instance.GetBall().Rigid.velocity *= 1 / REDUCE_SPEED_STAY; decayInterval = DECAY_INTERVAL; }
                if ((_obj.tag == "Object" && IS_OBJ_CHECK) || (_obj.tag == "Target" && IS_TARGET_CHECK))
                {
                    if (SingletonCustom<ChallengeStageManager>.Instance.GetObj(_obj) != null)
                    {
                        Debug.Log("クッション反映 : " + _obj.name);
                        SingletonCustom<ChallengeStageManager>.Instance.GetObj(_obj).Rigid.velocity *= 1 / REDUCE_SPEED_STAY;
                        decayInterval = DECAY_INTERVAL;
                    }
                }
            }
        }
    }
    private void Update()
    {
        // Runs every frame with no lower bound, so the timer goes negative while idle and the next
        // stay contact decays at once.
        decayInterval -= Time.deltaTime;
    }
}
