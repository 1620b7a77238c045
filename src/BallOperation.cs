using UnityEngine;

/// <summary>
/// ボール接触
/// </summary>
public class BallOperation : MonoBehaviour {

	/// <summary>
	/// 接触時バウンド回数リセット
	/// </summary>
	[SerializeField, Header("接触時バウンド回数リセット")]
	private bool IS_HIT_BOUND_RESET;
	/// <summary>
	/// バウンド回数を加算する値
	/// </summary>
	[SerializeField, Header("バウンド回数加算値")]
	private int ADD_BOUND_CNT;

	// ===============================================

	/// <summary>
	/// 衝突したときのメソッド
	/// </summary>
	/// <param name="_col">Col.</param>
	private void OnTriggerEnter(Collider _col) {	
		// Only the entry events pass true, so the reset and the addition happen once per contact
		// and not on every stay frame.
		HitCheck (_col.gameObject,true);
	}

	/// <summary>
	/// 衝突したときのメソッド
	/// </summary>
	/// <param name="_col">Col.</param>
	private void OnCollisionEnter(Collision _col) {
		HitCheck (_col.gameObject,true);
	}

	/// <summary>
	/// 連続で衝突しているときのメソッド
	/// </summary>
	/// <param name="_col">Col.</param>
	private void OnTriggerStay(Collider _col) {
		HitCheck (_col.gameObject,false);
	}

	/// <summary>
	/// 連続で衝突しているときのメソッド
	/// </summary>
	/// <param name="_col">Col.</param>
	private void OnCollisionStay(Collision _col) {
		HitCheck (_col.gameObject,false);
	}

	/// <summary>
	/// 当たり判定のチェック
	/// </summary>
	/// <param name="_obj">Object.</param>
	/// <param name="_enter">入り時だったらtrue</param>
	private void HitCheck(GameObject _obj, bool _enter){
		if(_obj.tag == "Ball"){
			if(IS_HIT_BOUND_RESET){
				if (_enter) {
					Debug.Log ("バウンド回数リセット");
					// The reset comes before the addition, so if both are set, the count after a
					// hit equals ADD_BOUND_CNT.
					SingletonCustom<ChallengePlayerManager>.Instance.GetBall ().ResetBoundCnt();
				}
			}
			if(ADD_BOUND_CNT > 0){
				if (_enter) {	
					Debug.Log ("バウンド回数加算 : " + ADD_BOUND_CNT);
					SingletonCustom<ChallengePlayerManager>.Instance.GetBall().AddBoundCnt(ADD_BOUND_CNT);
				}
			}
		}
	}

}
