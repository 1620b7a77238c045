using UnityEngine;

/// <summary>
/// チャレンジ用スイッチ
/// </summary>
public class ChallengeSwitch : MonoBehaviour {

	/// <summary>
	/// エフェクト再生アンカー
	/// </summary>
	[SerializeField, Header("スイッチエフェクト")]
	private ParticleSystem switchEffectAnchor;

	/// <summary>
	/// 指定のGetを確認する
	/// </summary>
	[SerializeField, Header("接触確認")]
	private ChallengeHitCheck challengeHitCheck;
	/// <summary>
	/// エフェクトを再生したかどうか
	/// </summary>
	private bool isPlayEffect;

	[SerializeField, Header("ボタン")]
	private MeshRenderer buttonObj;
	[SerializeField, Header("ON画像")]
	private Texture buttonOnTex;

	/// <summary>
	/// 更新
	/// </summary>
	private void Update(){

		// 接触判定
		if(challengeHitCheck.GetHitCnt() > 0){
			// Plays only on the rising edge of a hit. When the hit count drops back to 0, the
			// switch re-arms and plays again on the next hit.
			if(isPlayEffect == false){
				isPlayEffect = true;
				// エフェクト再生
				switchEffectAnchor.Play();
				// テクスチャ追加
				buttonObj.material.SetTexture("_MainTex",buttonOnTex);
				// 下げる
				transform.AddLocalPositionY(-0.1f);
				// SE再生
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SWITCH, false, 0f, 1f, 1f);
			}
		}else{
			isPlayEffect = false;
		}

	}

}
