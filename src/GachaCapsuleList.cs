/*
 * Spawns six capsules and accepts the first hit. Init clears the hit flag, destroys any old
 * capsules, shuffles kinds 0–5 and spawns one capsule per slot every 0.1 s. HitCheck accepts only
 * the first report after Init, freezes all other capsules and passes slot and kind to the scene.
 * SlowMotion slows time briefly and reports a miss to the scene if no hit came in.
 */
using UnityEngine;
using System.Collections;

public class GachaCapsuleList : MonoBehaviour
{
    [SerializeField]
    private GameObject[] capsulePos = new GameObject[6];
    [SerializeField]
    private Scene_Gacha sceneGacha;
    public GachaCapsule[] capsule = new GachaCapsule[6];
    [SerializeField]
    private GachaCapsuleList capsuleList;

    private bool hitCheckFlg;
    private int hitNumCapsule;
    private int hitKindCapsule;

    public GameObject hitEffectPrefab;

    public void Init()
    {
        hitCheckFlg = false;
        StartCoroutine("_Init");
    }

    private IEnumerator _Init()
    {
        for (int i = 0; i < capsulePos.Length; i++)
        {
            if (capsule[i] != null) {
                Destroy(capsule[i].gameObject);
                capsule[i] = null;
            }
        }

        //シャッフル
        int[] ary = { 0, 1, 2, 3, 4, 5 };
        System.Random rng = new System.Random();
        int n = ary.Length;
        // A Fisher–Yates shuffle. Next(n + 1) picks from 0..n, so each ordering of the six kinds
        // is equally likely.
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            var tmp = ary[k];
            ary[k] = ary[n];
            ary[n] = tmp;
        }

        //カプセルの産出
        for (int i = 0; i < capsulePos.Length; i++)
        {
            yield return new WaitForSeconds(0.1f);
            // The kind is ary[i], so each of the first six prefabs is used once. Both
            // capsulePrefab and capsulePos need at least six entries.
            capsule[i] = Instantiate(sceneGacha.capsulePrefab[ary[i]]) as GachaCapsule;
            capsule[i].transform.parent = capsulePos[i].transform;
            capsule[i].transform.localPosition = new Vector3(0f, 5f, 0f);
            capsule[i].transform.localScale = Vector3.one * 0.7f;
            // Passes the serialized capsuleList reference rather than this, so hits are reported
            // to that list.
            capsule[i].Init(capsuleList, i, ary[i]);
        }
    }

    //当たり判定
    public void HitCheck(int _num, int _kind)
    {
        // Only the first hit since Init counts.
        if (hitCheckFlg == true)
        {
            return;
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_CAPSULE);

        hitCheckFlg = true;

        //当たったカプセルだけ残して凍らせる
        for (int i = 0; i < capsule.Length; i++)
        {
            if (i != _num)
            {
                capsule[i].Freeze();
            }
        }
        hitNumCapsule = _num;
        hitKindCapsule = _kind;
        //スポットライト演出
        sceneGacha.HitCapsule(hitNumCapsule, hitKindCapsule);
    }

    //スローモーション演出
    public void SlowMotion()
    {
        // Skipped once a hit is confirmed.
        if (hitCheckFlg == true)
        {
            return;
        }
        StartCoroutine("_SlowMotion");
    }

    private IEnumerator _SlowMotion()
    {
        Time.timeScale = 0.1f;
        sceneGacha.SlowMotion();
        // WaitForSeconds runs on scaled time, so at timeScale 0.1 this takes about 1.7 s of real
        // time.
        yield return new WaitForSeconds(0.17f);
        Time.timeScale = 1f;
        // A hit during the slow motion cancels the miss report.
        if (hitCheckFlg == false)
        {
            sceneGacha.NohitCapsule();
        }
    }
}
