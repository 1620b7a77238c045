/*
 * A capsule that GachaCapsuleList spawns in one slot. Init records the slot, the kind and the
 * owning list, turns physics on, and grows the capsule in from zero scale. When a collider named
 * PIngPong_Ball hits a capsule that is not kinematic, the capsule reports to the list, gets pushed
 * forward, and shows a hit effect for 0.5 s. Freeze, Open and Jump are called from outside. Freeze
 * makes the capsule kinematic so further hits are ignored. Open shakes it and flings its lids
 * apart, and Jump hops it straight up.
 */
using UnityEngine;
using System.Collections;

public class GachaCapsule : MonoBehaviour
{
    [SerializeField]
    public int num;
    [SerializeField]
    private Rigidbody Rigid;
    [SerializeField]
    private GameObject upperLid;
    [SerializeField]
    private GameObject lowerLid;


    private GachaCapsuleList capsuleList;

    private int kindCapsule;

    private GameObject effect;


    private bool jumpWaitFlg;


    public void Init(GachaCapsuleList _capsuleList, int _num, int _kind)
    {
        num = _num;
        capsuleList = _capsuleList;
        kindCapsule = _kind;
        Rigid.isKinematic = false;
        // _Init reads the current scale, so the caller must set localScale before Init
        // (GachaCapsuleList sets 0.7).
        StartCoroutine("_Init");
    }

    private IEnumerator _Init()
    {

        // Captures the target scale before zeroing it. E.g. 0.7 grows from 0 to 0.7 over 0.5 s
        // after a 0.1 s pause, and the sound plays about 0.8 s after Init.
        float scale = transform.localScale.x;
        transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(0.1f);
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(scale, scale, scale), "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.7f);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_SHOT_HEAVY);
    }




    /*
     * 以下当たり判定
     */

    private void OnCollisionEnter(Collision collision)
    {
        // A frozen capsule ignores all collisions, so only one capsule can take part after the
        // list freezes the others.
        if (Rigid.isKinematic == true)
        {
            return;
        }
        if (collision.gameObject.name == "PIngPong_Ball")
        {
            Debug.Log("ボールに当たった");
            // Reports first so the list can freeze the other capsules; the list ignores any report
            // after the first.
            capsuleList.HitCheck(num, kindCapsule);
            Rigid.AddForce(Vector3.forward * 2f, ForceMode.VelocityChange);
            
            effect = Instantiate(capsuleList.hitEffectPrefab) as GameObject;
            effect.transform.parent = this.transform;
            Vector3 effectPos = collision.contacts[0].point;//当たっているところの座標（ワールド座標）を返す
            effectPos.y += 1f;
            // The effect is placed 1 unit above and 0.6 units toward -z of the first contact
            // point, in world space.
            effectPos.z -= 0.6f;
            effect.transform.position = effectPos;
            StartCoroutine("_Effect");
        }
    }

    private IEnumerator _Effect()
    {
        // The effect object lives for 0.5 s, even when a later hit makes a new one.
        GameObject hitEffect = effect;
        yield return new WaitForSeconds(0.5f);
        Destroy(hitEffect);
    }


     /*
      * ギフトが取れた時の演出
      */

    //球を止める
    public void Freeze()
    {
        Rigid.isKinematic = true;
    }

    //箱を開ける
    public void Open()
    {
        StartCoroutine("_Open");
    }

    private IEnumerator _Open()
    {

        //ターンシェイク
        iTween.ShakePosition(gameObject, iTween.Hash("x", -0.3f,"time",0.6f));

        //0.6秒待つ
        yield return new WaitForSeconds(1f*0.6f);
        //ふた1
        iTween.MoveTo(upperLid, iTween.Hash("position", new Vector3(0.1f, 5f, 0f), "islocal", true, "time", 2.5f, "easetype", iTween.EaseType.easeOutElastic));
        iTween.RotateTo(upperLid, iTween.Hash("rotation", new Vector3(12f, 359f, 0f), "islocal", true, "time", 0.05f, "onComplete", "ballrot", "easetype", iTween.EaseType.easeOutElastic));
        //ふた2
        iTween.MoveTo(lowerLid, iTween.Hash("position", new Vector3(0f, -5f, -0.1f), "islocal", true, "time", 2.5f, "easetype", iTween.EaseType.easeOutElastic));
        iTween.RotateTo(lowerLid, iTween.Hash("rotation", new Vector3(324f, 330f, 10f), "islocal", true, "time", 0.05f, "onComplete", "ballrot", "easetype", iTween.EaseType.easeOutElastic));
        //1秒待つ
        yield return new WaitForSeconds(1f);
    }

    //ジャンプ
    public void Jump()
    {
        // While the 0.3 s jump runs, further Jump calls are dropped.
        if (jumpWaitFlg == true)
        {
            return;
        }
        StartCoroutine("_Jump");
    }

    private IEnumerator _Jump()
    {

        // Locking x, z and rotation during the jump makes the capsule rise straight up. The random
        // torque is given once the constraints are lifted.
        Rigid.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        jumpWaitFlg = true;
        Rigid.AddForce(Vector3.up * 2f, ForceMode.Impulse);
        yield return new WaitForSeconds(0.3f);
        jumpWaitFlg = false;

        Rigid.constraints = RigidbodyConstraints.None;
        // Each axis gets a random impulse between -0.05 and 0.05, so the capsule tumbles slightly
        // as it lands.
        Rigid.AddRelativeTorque(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), ForceMode.Impulse);
    }
}
