/*
 * Stops racket 0 from receiving when a Ball-tagged object first touches this racket area and
 * IS_DONT_RECEIVE is on.
 */
using UnityEngine;

/// <summary>
/// ラケットの挙動を司る
/// </summary>
public class RacketOperation : MonoBehaviour
{
    /// <summary>
    /// レシーブ禁止
    /// </summary>
    [Header("レシーブ不可")]
    [SerializeField] private bool IS_DONT_RECEIVE = default;

    private void OnTriggerEnter(Collider _col)
    {
        HitCheck(_col.gameObject);
    }
    private void OnCollisionEnter(Collision _col)
    {
        HitCheck(_col.gameObject);
    }
    private void OnTriggerStay(Collider _col)
    {
        // Stay events pass false, and HitCheck acts only on enter, so they change nothing.
        HitCheck(_col.gameObject, false);
    }
    private void OnCollisionStay(Collision _col)
    {
        HitCheck(_col.gameObject, false);
    }
    
    /// <summary>ラケットに触れた時の挙動</summary>
    private void HitCheck(GameObject _obj, bool _enter = true)
    {
        if (_obj.tag == "Ball" && IS_DONT_RECEIVE) { if (_enter) { SingletonCustom<ChallengePlayerManager>.Instance.GetRacket(0).IsReceiveEnable = false; } }
    }
}
