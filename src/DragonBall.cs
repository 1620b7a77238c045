/*
 * Moves a projectile forward at a steady speed and removes it, with an explosion effect and sound,
 * when it reaches the watched racket, meets a ball waiting to serve, or hits a target. Each frame,
 * Update checks the racket's hit area against the projectile's x and z, counts down DestroyTime,
 * and turns the collider into a trigger once the stage tally reaches 1. FixedUpdate restores the
 * speed whenever physics slows it. Reaching the racket also hides that racket and sets
 * Scene_Challenge.isStageOnceFailed.
 */
using UnityEngine;

public class DragonBall : MonoBehaviour
{
	private Racket.HitAreaData	RacketHitArea;
	
	private GameObject			Boom;
	
	private Rigidbody			SpeedControl;
	
	/**
		@brief 判定に使うラケット番号
	*/
	private int player;
	
	public GameObject ExploadObj;
	
	private float speed = 3f;
	public float DestroyTime = 6f;
	public Vector3 BallPosition = Vector3.zero;
	
	void Start()
	{
		SpeedControl = GetComponent<Rigidbody>();
		SpeedControl.velocity = transform.forward * speed;
	}
	
	void Update()
	{
		this.DestroyTime -= Time.deltaTime;
		this.RacketHitArea = SingletonCustom<ChallengePlayerManager>.Instance.arrayRacket[player].CheckArea( SingletonCustom<ChallengePlayerManager>.Instance.arrayRacket[player].transform.localPosition.x);
		this.Boom = SingletonCustom<ChallengePlayerManager>.Instance.arrayRacket[player].gameObject;
		this.BallPosition = gameObject.transform.position;
		
		// Counts as a hit when the projectile is within half the area's width in x and within 0.2
		// in z. For example, a width of 2 allows 1 on either side of pos.x.
		if( Mathf.Abs(this.RacketHitArea.pos.x - BallPosition.x) <= this.RacketHitArea.width / 2f &&
			Mathf.Abs(this.RacketHitArea.pos.z - BallPosition.z) <= 0.2)
		{
			// ラケットに触れたら消去
			Destroy( gameObject);
			
			Boom.SetActive(false);
			//エフェクト生成
			GameObject bom = ( GameObject)Instantiate( ExploadObj, transform.position, Quaternion.identity);
			bom.transform.parent = transform.parent;
			
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SE_EXPLOSION, false, 0f, 1f, 1f);
			Scene_Challenge.isStageOnceFailed = true;
		}
		   if (this.DestroyTime < 0)
		{
			   Destroy(this.gameObject);
		}
		   if (SingletonCustom<ChallengeStageManager>.Instance.GetStage().GetNowClearNum() == 1)
		{
			gameObject.GetComponent<SphereCollider>().isTrigger = true;
		}
	}
	
	void FixedUpdate()
	{
		// Below 2.9 the velocity is rescaled to speed (3) while keeping its direction.
		if( SpeedControl.velocity.magnitude < 2.9f)
		{
				SpeedControl.velocity = SpeedControl.velocity.normalized * speed;
		}
	}
	
	void OnCollisionEnter( Collision other)
	{
		if( !Scene_Challenge.isGameEnd)
		{
			// サーブ待機中のボールと当たると消去
			if( other.gameObject.tag == "Ball" && SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsServeStandby())
			{
				Destroy(this.gameObject);
				GameObject bom = ( GameObject)Instantiate( ExploadObj, transform.position, Quaternion.identity);
				bom.transform.parent = transform.parent;
				SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SE_EXPLOSION, false, 0f, 1f, 1f);
			}
			else
			{
				// Any collision other than with a ball waiting to serve resets the remaining
				// lifetime to 5 seconds.
				DestroyTime = 5f;
			}
			if( other.gameObject.tag == "Target")
			{
				Destroy(this.gameObject);
				GameObject bom = ( GameObject)Instantiate( ExploadObj, transform.position, Quaternion.identity);
				bom.transform.parent = transform.parent;
				SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SE_EXPLOSION, false, 0f, 1f, 1f);
			}
		}
		else
		{
			gameObject.GetComponent<SphereCollider>().isTrigger = true;
		}
	}
}
