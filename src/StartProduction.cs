/*
 * Pops each start text in from zero scale, each 0.05 s after the previous one, and plays the start
 * sound. One second later it hides all the texts, and OnDisable cancels that pending hide.
 */
using UnityEngine;

public class StartProduction : MonoBehaviour {

	[SerializeField]	GameObject[]	text;

	// Use this for initialization
	public void Start () {
		//初期化
		for( int i = 0; i < text.Length; ++i ) {
			text[i].transform.SetLocalScale( 0.0f, 0.0f, 1.0f );
		}
		for( int i = 0; i < text.Length; ++i ) {
			iTween.ScaleTo( text[i], iTween.Hash(
				"x", 1.0f,
				"y", 1.0f,
				"time", 0.5f,
				"delay", 0.05f * i,
				"easetype", iTween.EaseType.easeOutBack ) );
		}
		//効果音
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.CHALLENGE_START );

		//１秒後にSTARTの文字を非表示に
		Invoke( "HideStartText", 1.0f );
	}

	//STARTの文字を非表示に
	void HideStartText() {
		for( int i = 0; i < text.Length; ++i ) {
			text[ i ].SetActive( false );
		}
	}
	
	void OnDisable() {
		CancelInvoke();
	}

}
