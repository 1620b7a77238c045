/*
 * Keeps a turret aimed at a target object and, once the challenge game has started, spawns a
 * bullet prefab at the muzzle every two seconds, parenting each bullet under SceneObj. The script
 * disables itself when the game ends, and a collision with an object tagged "Object" activates
 * burnObj.
 */
using UnityEngine;
 
public class DragonBreath : MonoBehaviour
{
    /// <summary>
    /// 子オブジェクトとして保持するTurretオブジェクトのTransform(砲台)
    /// </summary>
    public Transform turret;
 
    /// <summary>
    /// 子オブジェクトとして保持するMuzzleオブジェクトのTransform(砲口)
    /// </summary>
    public Transform muzzle;
 
    /// <summary>
    /// generate BulletPrefab
    /// </summary>
    public GameObject DragonBulletPrefab;

    /// <summary>
    /// シーンのゲームオブジェクトの保存
    /// </summary>
    public GameObject SceneObj;
    private GameObject Obj;
    public GameObject burnObj;

    /// <summary>
    /// 最後に弾を発射した時刻
    /// </summary>
    private float lastAttackTime;

    /// <summary>
    /// 攻撃のリロード時間
    /// </summary>
    private float attackInterval = 2.0f;

    /// <summary>
    /// ターゲットにする(ボール)
    /// </summary>
    public GameObject ObjectTarget;

    /// <summary>
    /// 砲台がターゲットに対し回転する速さ
    /// </summary>
    private float turretRotationSmooth = 99999f;
 
    void Start()
    {
    }
 
    /// <summary>
    /// With turretRotationSmooth at 99999, Slerp's factor is clamped to 1 for any normal frame (a
    /// 0.016 s frame gives about 1600), so the turret snaps onto the target every frame, even
    /// before the game starts.
    /// </summary>
    void Update()
    {
        // マズル部分をターゲットに焦点
        Quaternion turretTargetRotation = Quaternion.LookRotation(ObjectTarget.gameObject.transform.position - turret.position);
 
        // 砲台部分からターゲットに対し特定の回転数で回転
        turret.rotation = Quaternion.Slerp(turret.rotation, turretTargetRotation, Time.deltaTime * turretRotationSmooth);

        // lastAttackTime starts at 0, so the first bullet spawns on the first started frame where
        // Time.time exceeds 2; if the game starts at Time.time 5, it fires at once and next after
        // 7.
        if (Scene_Challenge.isGameStart == true)
        {
            // 経過時間が発射間隔を超えると
            if (Time.time > lastAttackTime + attackInterval)
            {
                // 弾を生成
                Obj = (GameObject)Instantiate(DragonBulletPrefab, muzzle.position, muzzle.rotation);
                Obj.transform.parent = SceneObj.transform;
                 //弾を発射した時刻を更新
                lastAttackTime = Time.time;
            }
            if (Scene_Challenge.isGameEnd == true)
            {
                // This end check sits inside the started block, so aiming and firing stop only
                // after the game has started.
                this.enabled = false;
            }
        }
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Object")
        {
            burnObj.SetActive(true);
        }
    }
}
