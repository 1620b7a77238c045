/*
 * Hides a ball, stage object or target when it touches this area, and can play a particle effect
 * and sound at the contact point. With IS_MOMENT on, the first enter event is enough. Without it,
 * the object must be stopped inside the area during a stay event. Every accepted contact goes
 * through AddHitCount, which the isHit latch guards so only one object is hidden per latch period.
 * During play, Update reopens the latch every frame, or only while the ball is on standby when
 * IS_ONCE_ONLY_AT_STOCK is set, or never when IS_ONLY_ONCE_CHECK is set.
 */
using UnityEngine;

/// <summary>
/// 範囲に入ったものを見えなくする
/// </summary>
public class InvisibleArea : MonoBehaviour
{
    /// <summary>一瞬OKにするかどうか</summary>
    [SerializeField]
    [Header("当たればOK")]
    private bool IS_MOMENT = default;
    /// <summary>コライダーのみ見えるかどうか</summary>
    [SerializeField]
    [Header("コライダーのみ")]
    private bool IS_COLLIDER_ONLY = default;
    
    /// <summary>ボール入れるかどうか</summary>
    [Header("ボールを確認"), SerializeField] private bool IS_BALL_CHECK = default;
    /// <summary>オブジェクト入れるかどうか</summary>
    [Header("オブジェクトを確認"), SerializeField] private bool IS_OBJ_CHECK = default;
    /// <summary>ターゲット入れるかどうか</summary>
    [Header("ターゲットを確認"), SerializeField] private bool IS_TARGET_CHECK = default;

    /// <summary>毎ストックリセットで判定を行るかどうか</summary>
    [Header("１ストック１度のみ判定")]
    [SerializeField] private bool IS_ONCE_ONLY_AT_STOCK = default;
    /// <summary>一度判定したら二度と処理をしない</summary>
    [Header("１度のみ判定")]
    [SerializeField] private bool IS_ONLY_ONCE_CHECK = default;
    /// <summary>一度当たったかどうか</summary>
    private bool isHit = default;

    /// <summary>接触時エフェクトを再生するかどうか</summary>
    [Header("接触時エフェクト表示")]
    [SerializeField] private bool IS_PLAY_EFFECT = default;
    /// <summary>接触時エフェクト</summary>
    [SerializeField]
    [Header("接触時エフェクト")]
    private ParticleSystem contactEffect = default;

    /// <summary>
    /// Leaving this at MAX_NUM means no sound plays with the effect.
    /// </summary>
    [Header("再生音"), SerializeField] private AudioManager.SE_INDEX seIndex = AudioManager.SE_INDEX.MAX_NUM;

    private void Update()
    {
        // Outside play the latch is not reset, so its state carries over into the next play
        // period.
        if (!Scene_Challenge.IsDuringGame()) { return; }
        if (!IS_ONLY_ONCE_CHECK)
        {
            if (IS_ONCE_ONLY_AT_STOCK)
            {
                // The latch reopens only while the ball is serving or on standby, so at most one
                // hide happens between standby phases.
                if (SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsServeStandby() || SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStandby())
                {
                    isHit = false;
                }
            }
            else
            {
                // Cleared every frame, so the latch only limits hides to one per frame.
                isHit = false;
            }
        }
    }

    private void OnTriggerEnter(Collider _col)
    {
        Debug.Log("OnTriggerEnter = " + _col.gameObject.name);
        if (!IS_MOMENT) { return; }
        if (IS_BALL_CHECK && _col.tag == "Ball") { AddHitCount(_col.gameObject, _col.transform.position); }
        else if ((IS_OBJ_CHECK && _col.tag == "Object") || (IS_TARGET_CHECK && _col.tag == "Target")) { AddHitCount(_col.gameObject, _col.transform.position); }
    }
    private void OnCollisionEnter(Collision _col)
    {
        Debug.Log("OnCollisionEnter = " + _col.gameObject.name);
        if (!IS_MOMENT) { return; }
        // Collisions use the first contact point for the effect position. Triggers have no contact
        // point, so the trigger handlers pass the other object's position instead.
        if (IS_BALL_CHECK && _col.gameObject.tag == "Ball") { AddHitCount(_col.gameObject, _col.contacts[0].point); }
        if ((IS_OBJ_CHECK && _col.gameObject.tag == "Object") || (IS_TARGET_CHECK && _col.gameObject.tag == "Target")) { AddHitCount(_col.gameObject, _col.contacts[0].point); }
    }
    private void OnTriggerStay(Collider _col)
    {
        if (IS_MOMENT) { return; }
        // The ball counts only once the player manager's ball reports that it has stopped.
        if (IS_BALL_CHECK && _col.tag == "Ball" && SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStop())
        { AddHitCount(_col.gameObject, _col.transform.position); }
        else if ((IS_OBJ_CHECK && _col.tag == "Object") || (IS_TARGET_CHECK && _col.tag == "Target"))
        {
            // A stage object must be registered with the stage manager and stopped before it is
            // hidden.
            if (SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject) != null)
            {
                if (SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject).IsStop())
                {
                    AddHitCount(SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject).gameObject, _col.transform.position);
                }
            }
        }
    }
    private void OnCollisionStay(Collision _col)
    {
        if (IS_MOMENT) { return; }
        if (IS_BALL_CHECK && _col.gameObject.tag == "Ball" && SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStop())
        { AddHitCount(_col.gameObject, _col.contacts[0].point); }
        else if ((IS_OBJ_CHECK && _col.gameObject.tag == "Object") || (IS_TARGET_CHECK && _col.gameObject.tag == "Target"))
        {
            if (SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject) != null)
            {
                if (SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject).IsStop())
                {
                    AddHitCount(SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject).gameObject, _col.contacts[0].point);
                }
            }
        }
    }

    private void AddHitCount(GameObject _obj, Vector3 _contactPos)
    {
        if (isHit) { return; }
        // An object the stage has not registered is neither hidden nor counted, as in the stay checks.
        if (_obj.tag != "Ball" && SingletonCustom<ChallengeStageManager>.Instance.GetObj(_obj) == null) { return; }
        Debug.Log("_obj = " + _obj.name);
        isHit = true;
        // IS_COLLIDER_ONLY decides whether true is passed to the invisibility call, and the ball
        // and stage-object paths follow the same rule.
        if (IS_COLLIDER_ONLY)
        {
            if (_obj.tag == "Ball") { SingletonCustom<ChallengePlayerManager>.Instance.GetBall().BallInvisible(); }
            else { SingletonCustom<ChallengeStageManager>.Instance.GetObj(_obj).SetInvisible(); }
        }
        else
        {
            if (_obj.tag == "Ball") { SingletonCustom<ChallengePlayerManager>.Instance.GetBall().BallInvisible(true); }
            else { SingletonCustom<ChallengeStageManager>.Instance.GetObj(_obj).SetInvisible(true); }
        }
        // The sound is tied to the effect: with IS_PLAY_EFFECT off or no effect assigned, no sound
        // plays either.
        if (IS_PLAY_EFFECT && contactEffect != null)
        {
            // The single effect instance is moved to each new contact point before it replays.
            contactEffect.transform.position = _contactPos;
            contactEffect.Play();
            if (seIndex != AudioManager.SE_INDEX.MAX_NUM) { SingletonCustom<AudioManager>.Instance.SePlay(seIndex); }
        }
    }
}
