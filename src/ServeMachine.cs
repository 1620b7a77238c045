/*
 * Works out a launch velocity that sends a ball to a randomly chosen serve point near this
 * machine. SeekServePos picks a point and a random flight time between serveTime.min and
 * serveTime.max. It asks CalcManager for the velocity under Physics.gravity.y, stores the result
 * in serveVec and returns it, and the caller applies it. With IS_TEST on, Start applies the result
 * to testObj.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラクターのサーブ過程
/// </summary>
public class ServeMachine : MonoBehaviour
{
    /// <summary>
    /// ボール発射点の時間で管理する
    /// </summary>
    [System.Serializable]
    public struct ServeTime
    {
        /// <summary>最小時間</summary>
        public float min;
        /// <summary>最大時間</summary>
        public float max; 
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_min">最小時間</param>
        /// <param name="_max">最大時間</param>
        public ServeTime(float _min, float _max) { min = _min; max = _max; }
    }
    /// <summary>サーブ点</summary>
    [SerializeField, Header("サーブ点")] List<Vector3> servePos = new List<Vector3>();
    /// <summary>サーブ時間</summary>
    [SerializeField, Header("サーブ時間")] private ServeTime serveTime = new ServeTime(0.25f, 0.50f);
    /// <summary>サーブNo</summary>
    private int serveNo;
    /// <summary>サーブ速度ベクトル</summary>
    Vector3 serveVec = new Vector3();
    /// <summary>テスト可能にするかどうか</summary>
    [SerializeField, Header("テスト")] private bool IS_TEST;
    /// <summary>テストオブジェクト</summary>
    [SerializeField, Header("テストオブジェクト")] private Rigidbody testObj;

    void Start()
    {
        if (IS_TEST) { testObj.velocity = SeekServePos(testObj); }
    }

    void Update()
    {
    }

    /// <summary>
    /// サーブの目的位置を検索
    /// </summary>
    public Vector3 SeekServePos(Rigidbody _ball)
    {
        // servePos needs at least one entry.
        serveNo = Random.Range(0, servePos.Count);
        // Serve points are offsets from this machine's position, so moving the machine moves all
        // of them.
        serveVec = CalcManager.GetVelocityPositionVec(_ball.transform.position, transform.position + servePos[serveNo], Random.Range(serveTime.min, serveTime.max), Physics.gravity.y, true);
        return serveVec;
    }

    void OnDrawGizmos()
    {
        // Draws each serve point as a wire sphere of radius 0.2 and the machine as a thin box,
        // both in the editor.
        for(int i = 0; i < servePos.Count; i++) { Gizmos.DrawWireSphere(transform.position + servePos[i], 0.2f); }
        Gizmos.DrawCube(transform.position, new Vector3(0.25f, 1, 0.25f));
    }
}
