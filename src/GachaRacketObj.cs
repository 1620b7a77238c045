/*
 * Shows a decorative racket. CreateRacket spawns a random racket model as a child and skips any
 * index that is a key in RACKET_UNLOCK_NEED_NUM. It then adds a Rigidbody and BoxCollider and
 * allows only vertical motion. Jump gives the model a random upward impulse and a small spin, and
 * ignores further calls for 0.7 s.
 */
using UnityEngine;
using System;
using System.Collections;

public class GachaRacketObj : MonoBehaviour
{
    Rigidbody Rigid = null;
    GameObject objModel = null;
    bool jumpWaitFlg;

    //----------------------------------------------------------.
    public void Init()
    {
        CreateRacket();
    }

    //----------------------------------------------------------.
    public void CreateRacket()
    {
        // The old model is removed, so only one child model exists after each call.
        if (objModel != null)
        {
            Destroy(objModel);
            objModel = null;
        }

        RacketListManager racketListManager = ((GameObject)Resources.Load("RacketListManager")).GetComponent<RacketListManager>();

        //選択可能なラケットから選んでいる
        int creratingRacketType = UnityEngine.Random.Range(0, GameDataParams.GetRacketNum());

        //解禁状態を調べる
        int[] keyArray = new int[GameDataParams.RACKET_UNLOCK_NEED_NUM.Count];
        GameDataParams.RACKET_UNLOCK_NEED_NUM.Keys.CopyTo(keyArray, 0);

        // Rerolls while the index is an unlock key. At least one index in the range must not be a
        // key, or this loop never ends.
        while (Array.IndexOf(keyArray, creratingRacketType) != -1)
        {
            creratingRacketType = UnityEngine.Random.Range(0, GameDataParams.GetRacketNum());
        }

        objModel = racketListManager.InstantiateObj<GameObject>(creratingRacketType, Vector3.zero, new Quaternion());
        objModel.transform.parent = transform;

        // selectOffset is scaled by 0.005. For example, (100, 0, -20) becomes (0.5, 0, -0.1).
        objModel.transform.localPosition = new Vector3(GameDataParams.GetRacketData(creratingRacketType).selectOffset.x * 0.005f, GameDataParams.GetRacketData(creratingRacketType).selectOffset.y * 0.005f, GameDataParams.GetRacketData(creratingRacketType).selectOffset.z * 0.005f);
        objModel.transform.localScale = Vector3.one;
        objModel.transform.SetLocalEulerAngles(GameDataParams.GetRacketData(creratingRacketType).eulerAngles.x, GameDataParams.GetRacketData(creratingRacketType).eulerAngles.y, GameDataParams.GetRacketData(creratingRacketType).eulerAngles.z);

        Rigid = objModel.AddComponent<Rigidbody>();

        objModel.AddComponent<BoxCollider>();

        // Only y movement is allowed. Rotation stays free, so the torque in _Jump spins the model.
        Rigid.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
    }

    //----------------------------------------------------------.
    public void Jump()
    {
        if (jumpWaitFlg) return;

        StartCoroutine("_Jump");
    }

    IEnumerator _Jump()
    {
        jumpWaitFlg = true;

        // The integer Random.Range gives an impulse of 4, 5 or 6.
        Rigid.AddForce(Vector3.up * UnityEngine.Random.Range(4, 7), ForceMode.Impulse);
        Rigid.AddRelativeTorque(UnityEngine.Random.Range(-0.05f, 0.05f), UnityEngine.Random.Range(-0.05f, 0.05f), UnityEngine.Random.Range(-0.05f, 0.05f), ForceMode.Impulse);

        // Calls to Jump that arrive before this delay ends return without doing anything.
        yield return new WaitForSeconds(0.7f);

        jumpWaitFlg = false;
    }
}
