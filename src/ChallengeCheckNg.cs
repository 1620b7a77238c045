using UnityEngine;

/// <summary>
/// チャレンジ用チェックNG
/// </summary>
public class ChallengeCheckNg : MonoBehaviour {

	/// <summary>
	/// 接触NG
	/// </summary>
	[Header("接触NG")]
	[SerializeField]
	private bool IS_CONTACT;
	/// <summary>
	/// 停止NG
	/// </summary>
	[Header("停止NG")]
	[SerializeField]
	private bool IS_STOP;

	/// <summary>
	/// ボールを確認
	/// </summary>
	[SerializeField, Header("ボールを確認")]
	private bool IS_BALL_CHECK;

	/// <summary>
	/// オブジェクトを確認
	/// </summary>
	[Header("オブジェクトを確認")]
	[SerializeField]
	private bool IS_OBJ_CHECK;
	/// <summary>
	/// ターゲットを確認
	/// </summary>
	[SerializeField, Header("ターゲットを確認")]
	private bool IS_TARGET_CHECK;


	/// <summary>
	/// ボールの２バウンドをNGにする
	/// </summary>
	[SerializeField, Header("バウンド２回NG")]
	private bool IS_BALL_TWO_BOUND;

	/// <summary>
	/// ngCntNum
	/// </summary>
	private int ngNum;

	// ============================================

	/// <summary>
	/// 更新
	/// </summary>
	private void Update(){
		// NG checks run only during play, so bounces outside the game never fail the stage.
		if(!Scene_Challenge.IsDuringGame(true)){
			return;
		}

		if(IS_BALL_TWO_BOUND && SingletonCustom<ChallengePlayerManager>.Instance.GetBall().GetBoundCnt() >= 2){
			Debug.Log ("２バウンドNG");
			Scene_Challenge.isStageOnceFailed = true;
		}

	}

	// ============================================

	/// <summary>
	/// 衝突したときのメソッド
	/// </summary>
	/// <param name="_col">Col.</param>
	private void OnTriggerEnter(Collider _col) {	
		NgCheck (_col.gameObject, true);
	}

	/// <summary>
	/// 衝突したときのメソッド
	/// </summary>
	/// <param name="_col">Col.</param>
	private void OnCollisionEnter(Collision _col) {
		NgCheck (_col.gameObject, true);
	}

	/// <summary>
	/// 連続で衝突しているときのメソッド
	/// </summary>
	/// <param name="_col">Col.</param>
	private void OnTriggerStay(Collider _col) {
		// Stay events pass false, so contact NG fires on the first frame of contact only.
		NgCheck (_col.gameObject, false);
	}

	/// <summary>
	/// 連続で衝突しているときのメソッド
	/// </summary>
	/// <param name="_col">Col.</param>
	private void OnCollisionStay(Collision _col) {
		NgCheck (_col.gameObject, false);
	}

	/// <summary>
	/// チェック
	/// </summary>
	/// <param name="_obj">Object.</param>
	/// <param name="_enter">入り時かどうか.</param>
	private void NgCheck(GameObject _obj, bool _enter){

		if( (IS_BALL_CHECK && _obj.tag == "Ball") || 
			(IS_OBJ_CHECK && _obj.tag == "Object") ||
			(IS_TARGET_CHECK && _obj.tag == "Target")){
			
			// 接触確認
			if(IS_CONTACT){
				if(_enter){
					Scene_Challenge.isStageOnceFailed = true;
				}
			}
			if(IS_STOP){
				// ボールが停止中
				if(	(IS_BALL_CHECK && _obj.tag == "Ball") && 
					SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStop() ||
					// オブジェクト
					(	(IS_OBJ_CHECK && _obj.tag == "Object") ||
						(IS_TARGET_CHECK && _obj.tag == "Target")) &&
					(SingletonCustom<ChallengeStageManager>.Instance.GetObj(_obj) != null &&
					SingletonCustom<ChallengeStageManager>.Instance.GetObj(_obj).IsStop())){

					Scene_Challenge.isStageOnceFailed = true;
				}
			}
		}
	}
}
