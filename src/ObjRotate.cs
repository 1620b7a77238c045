/*
 * Spins the object by a fixed Euler step every frame during play, in local or world space. Start
 * builds the step from the axis freeze flags, the speed and the direction. Update applies it
 * unless the game has not started or has ended. With IS_FALL_STOP on, it also stops once the
 * object has tipped past FALL_CHECK_ROT. Child Rigidbodies in childRigidObjList that move faster
 * than 1 can be moved to the parent so they stop turning with it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// オブジェクトを回転させる
/// </summary>
public class ObjRotate : MonoBehaviour
{
    /// <summary>回転を無効にする0:x,1:y,2:z</summary>
    [SerializeField, Header("回転無効：X軸")] private bool FREEZE_ROT_IS_X;
    [SerializeField, Header("回転無効：Y軸")] private bool FREEZE_ROT_IS_Y;
    [SerializeField, Header("回転無効：Z軸")] private bool FREEZE_ROT_IS_Z;
    [SerializeField, Header("倒れたと判定する角度")] private Vector3 FALL_CHECK_ROT = new Vector3(45f, 0f, 45f);
    [SerializeField, Header("転倒時停止")] private bool IS_FALL_STOP;
    /// <summary>加算値</summary>
    private Vector3 addRotVec = new Vector3();
    /// <summary>時計回りかどうか</summary>
    [SerializeField, Header("時計回り")] private bool ROT_IS_CLOCKWISE = true;
    /// <summary>ローカル座標で回転するかどうか</summary>
    [Header("ローカル座標での回転"), SerializeField] private bool IS_LOCAL = true;
    /// <summary>回転速度</summary>
    [SerializeField, Header("回転速度"), Range(0, 10)] private int ROT_IS_SPEED = 1;
    /// <summary>子オブジェクトから切り抜き動的オブジェクトを検知するためのリスト </summary>
    [SerializeField, HideInInspector] private List<Rigidbody> childRigidObjList = new List<Rigidbody>();
    /// <summary>一緒に回転させる動的オブジェクトにボールが接触した場合の切り離し</summary>
    [SerializeField, Header("一緒に回転させる動的オブジェクトにボールが接触した場合の切り離し")] private bool IS_HIT_BALL;
    /// <summary> ゲーム開始後に動くかどうか </summary>
    [SerializeField, Header("ゲーム開始を待つ")] private bool START_WAIT = true;
    /// <summary> ゲーム終了時停止かどうか </summary>
    [SerializeField, Header("終了時停止")] private bool END_STOP = true;

    void Start()
    {
        // Each unfrozen axis gets ROT_IS_SPEED degrees per frame, so the rate depends on frame
        // rate. For example, speed 2 with only Y free and clockwise on gives (0, -2, 0).
        if (!FREEZE_ROT_IS_X) { addRotVec.x = ROT_IS_SPEED; }
        if (!FREEZE_ROT_IS_Y) { addRotVec.y = ROT_IS_SPEED; }
        if (!FREEZE_ROT_IS_Z) { addRotVec.z = ROT_IS_SPEED; }
        if (ROT_IS_CLOCKWISE) { addRotVec *= -1; }
    }

    private void Update()
    {
        if (START_WAIT && !Scene_Challenge.isGameStart) { return; }
        if (END_STOP && Scene_Challenge.isGameEnd) { return; }
        if(IS_FALL_STOP)
        {
            // Rotation continues only while both x and z lie within FALL_CHECK_ROT of zero on
            // either side; with the default 45, that means below 45 or above 315 degrees.
            if (!((transform.GetNegativeNumberRotation().x < FALL_CHECK_ROT.x || transform.GetNegativeNumberRotation().x > 360f - FALL_CHECK_ROT.x) &&
            (transform.GetNegativeNumberRotation().z < FALL_CHECK_ROT.z || transform.GetNegativeNumberRotation().z > 360f - FALL_CHECK_ROT.z))) { return; }
        }
        if (IS_LOCAL) { transform.localEulerAngles += addRotVec; }
        else { transform.eulerAngles += addRotVec; }
        if (IS_HIT_BALL)
        {
            for (int i = 0; i < childRigidObjList.Count; i++)
            {
                if (childRigidObjList[i].velocity.magnitude > 1f)
                {
                    // Moving the child to this object's parent keeps it in the scene but stops it
                    // following the rotation, and it stays in the list.
                    childRigidObjList[i].transform.parent = transform.parent;
                }
            }
        }
    }

    /// <summary>
    /// 子供のRigidbodyを取得。
    /// </summary>
    private void CheckChildRigidObj()
    {
        childRigidObjList.Clear();
        // GetComponentsInChildren also returns a Rigidbody on this object itself, so that one is
        // listed too.
        var childRigids = GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody childRigid in childRigids)
        {
            childRigidObjList.Add(childRigid);
        }
    }

    /// <summary>
    /// 子供のRigidbodyリストを削除
    /// </summary>
    private void ClearChildRigidObjList()
    {
        childRigidObjList.Clear();
    }
}
