/*
 * Tosses the ball toward a target on a fixed cycle. TossStart runs a loop that waits 1.5 s once,
 * then in each pass turns the trail off, waits 0.7 s, tosses, and waits 3.3 s, so a toss comes
 * every 4 s until TossEnd stops the stored coroutine.
 */
using UnityEngine;
using System.Collections;

public class GachaBallToss : MonoBehaviour
{
    [SerializeField, Header("ボール")]
    private GachaBall ball;

    [SerializeField, Header("リジッドボディ")]
    private Rigidbody rigid;
    public Rigidbody Rigid { get { return rigid; } set { rigid = value; } }

    [SerializeField, Header("ターゲット")]
    private GameObject Target;

    private Coroutine loopCoroutine;

    void Start()
    {
        ball.gameObject.SetActive(false);
    }

    //タマ打ち始め
    public void TossStart()
    {
        this.loopCoroutine = StartCoroutine("TossLoop");
    }

    //タマ打ち終わり
    public void TossEnd()
    {
        StopCoroutine(this.loopCoroutine);
    }

    //タマ投げる
    void Toss()
    {
        ball.gameObject.SetActive(true);
        ball.transform.position = this.transform.position;
        // Re-arms the ball so its next racket hit or collision is processed.
        ball.hitEnable = true;
        Rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;

        Vector3 direction = Target.transform.position - this.transform.position;
        // The velocity change is four times the offset to the target, e.g. a target 2 units away
        // gives 8 units/s.
        Rigid.AddForce(direction * 4f, ForceMode.VelocityChange);
        ball.SetSmashEffect(false);
        ball.SetTrailEffect(true);
    }

    // ループ処理
    IEnumerator TossLoop()
    {
        yield return new WaitForSeconds(1.5f);

        while (true)
        {
            ball.SetTrailEffect(false);
            yield return new WaitForSeconds(0.7f);
            this.Toss();
            yield return new WaitForSeconds(3.3f);
        }

    }
}
