/*
 * Places the object at a random start position in Awake, before the Start methods of other scripts
 * run. One entry of randomPosData is chosen at random. Its anchor position is used when an anchor
 * is set; otherwise the object's own position plus centerPos is used. Each axis is then offset by
 * up to half of randomRange either way.
 */
using UnityEngine;

/// <summary>
/// ランダムな開始位置に配置
/// </summary>
public class ObjRandomStartPos : MonoBehaviour
{
    /// <summary> ランダム座標情報 </summary>
    [System.Serializable]
    private struct RANDOM_POS_DATA
    {
        /// <summary>ランダムスタート位置</summary>
        public Vector3 centerPos;
        /// <summary>アンカー</summary>
        public Transform anchor;
        /// <summary>ランダム範囲</summary>
        public Vector3 randomRange;
    }
    /// <summary>ランダム座標情報</summary>
    [SerializeField, Header("ランダム座標情報")] private RANDOM_POS_DATA[] randomPosData;
    private int randomNo = 0;
    private Vector3 posTemp;
    private void Awake()
    {
        // Needs at least one entry; this integer overload excludes the upper bound, so every index
        // is valid.
        randomNo = Random.Range(0, randomPosData.Length);
        posTemp = (!randomPosData[randomNo].anchor) ? posTemp = transform.position + randomPosData[randomNo].centerPos : posTemp = randomPosData[randomNo].anchor.position;
        // For example, a randomRange.x of 2 moves x by a value between -1 and 1.
        posTemp.x += Random.Range(-randomPosData[randomNo].randomRange.x * 0.5f, randomPosData[randomNo].randomRange.x * 0.5f);
        posTemp.y += Random.Range(-randomPosData[randomNo].randomRange.y * 0.5f, randomPosData[randomNo].randomRange.y * 0.5f);
        posTemp.z += Random.Range(-randomPosData[randomNo].randomRange.z * 0.5f, randomPosData[randomNo].randomRange.z * 0.5f);
        transform.SetPosition(posTemp.x, posTemp.y, posTemp.z);
    }

    /// <summary>
    /// エディタを表示するとき
    /// </summary>
    private void OnDrawGizmos()
    {
    }
}
