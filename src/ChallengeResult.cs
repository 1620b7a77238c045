/*
 * Drives the result screen of a challenge stage. ShowResult is called once the outcome is known:
 * it switches the BGM, flies and spins the result mark along one of two iTween paths, plays clear
 * or failure sounds and particles, shows the selected character and pops in the screenshot button.
 * On a clear it also saves the stage as cleared. The first time the area counts as cleared, it
 * grants 1000 points and opens a reward dialog. The isGotAreaClearReward flag is set with that
 * reward and reset only by the dialog's callback, and every button handler returns early while it
 * is set. The button handlers choose the next scene and hide native ad slot 2, which Update keeps
 * re-showing while the layer is active.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ChallengeResult : MonoBehaviourExtension {

	[SerializeField][Header("結果マークアンカー")]private GameObject	resultMarkAnchor				= null;		//結果マーク親アンカー
	[SerializeField][Header("結果マーク")]		private	tk2dSpriteController resultMark			= null;		//結果マーク
	[SerializeField][Header("結果マークエフェクト")]private ParticleSystem[]	resultMarkEffect	= null;		//結果マーク指定
	[SerializeField][Header("結果マーク移動パス")]	private	iTweenPath[]	resultMarkMovePath	= null;		//結果マーク移動パス
	[SerializeField][Header("リトライボタン")]	private GameObject	retryBtn				= null;		//リトライボタン
	[SerializeField][Header("スクショボタン")]	private GameObject	screenShotBtn			= null;		//スクショボタン
	private	bool	isGotAreaClearReward	= false;
	private	float	resultMarkRotTime		= 0.0f;		//結果マーク回転タイマー
	/// <summary>
	/// Objects switched off for the duration of a screenshot and back on afterwards; set through
	/// SetInvisibleScreenShotObj.
	/// </summary>
	private GameObject[] invisibleScreenShotObj = null;	//スクリーンショット前に非表示にしているオブジェクト

	[SerializeField][Header("キャラ表示アンカー")]private Transform	characterAnchor	= null;	//リザルトキャラ表示アンカー

	private bool isClear = false;

	[SerializeField][Header("演出遅延時間")]private float DIRECTION_WAIT		= 0.25f;		//演出インターバル
	[SerializeField][Header("結果マーク出現時間")]private float RESULT_MARK_APPEAR_TIME		= 0.25f;		//結果マーク演出出現時間
	private			float		CHARA_SCALE				= 0.75f;

	private void OnEnable() {
		OpenLayer();
	}
	
	private void OnDIsable() {
		CancelInvoke("OpenAreaClearRewardDialog");
	}

	/// <summary>
	/// Registered as the layer-close hook in OpenLayer, so closing the layer behaves like the
	/// back-to-select button, including its guards.
	/// </summary>
	private void LayerEnd( SceneManager.LayerCloseType _closeType ) {
		ClickChallengeBtn();
	}

	//レイヤー開く時の共通処理
	void OpenLayer() {
		if( !IsActive() ) {
			//レイヤー閉じるフックセット
			SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( LayerEnd );
		}	
	}

	public void ShowResult( bool _clear ) {
		isClear = _clear;

		//背景BGM切り替え
		SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM, true );
		SingletonCustom<AudioManager>.Instance.BgmPlay( AudioManager.BGM_INDEX.CHALLENGE, true, 0.0f, GameDataParams.BGM_VOLUME * 0.5f );

		// Overrides the serialized value: the mark travels and spins for 0.75 s on a clear and 1.0
		// s on a failure, and the later delays below are derived from it.
		RESULT_MARK_APPEAR_TIME = isClear ? 0.75f : 1.0f;


		// Index 0 of the paths and effects serves a clear and index 1 a failure; the mark is
		// snapped to the path object's position so the tween starts from there.
		resultMark.transform.position = resultMarkMovePath[isClear ? 0 : 1].transform.position;
		iTween.MoveTo( resultMark.gameObject, iTween.Hash(
			iTween.PARAM_LIST.DELAY, DIRECTION_WAIT,
			iTween.PARAM_LIST.PATH, iTweenPath.GetPath( resultMarkMovePath[isClear ? 0 : 1].pathName, resultMarkMovePath[isClear ? 0 : 1].transform.position ),
			iTween.PARAM_LIST.TIME, RESULT_MARK_APPEAR_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear ) );

		if( isClear ) {
			// Confetti is timed near the end of the flight, e.g. on a clear 0.75 × 0.8 + 0.25 =
			// 0.85 s after this call.
			StartCoroutine( _PlayResultMarkEffect(RESULT_MARK_APPEAR_TIME * 0.8f + DIRECTION_WAIT ) );
			//効果音
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.CHALLENGE_CLEAR );
			//クリアデータ更新&セーブ
			GameSaveData.SetChallengeClearData( GameSaveData.GetSelectChallengeAreaNo(), GameSaveData.GetSelectChallengeStageNo(), true ); 
			// The area reward is granted only once: only when it has not been taken yet and the
			// save data reports the area cleared, which already includes the stage saved just
			// above.
			if( GameSaveData.IsChallengeGotAreaClearReward( GameSaveData.GetSelectChallengeAreaNo() ) == false ) {
				if( GameSaveData.CheckChallengeClear( GameSaveData.GetSelectChallengeAreaNo() ) == true ) {
					// The dialog opens 0.75 + 0.5 = 1.25 s later. The flag is raised now, so the
					// buttons are already blocked during that wait. The points and the taken flag
					// are saved immediately, not when the dialog closes.
					Invoke( "OpenAreaClearRewardDialog", RESULT_MARK_APPEAR_TIME + 0.5f );
					isGotAreaClearReward = true;
					GameSaveData.AddHavePoint( 1000, true );
					GameSaveData.SetChallengeGotAreaClearReward( GameSaveData.GetSelectChallengeAreaNo(), true );
				}
			}

			// The character appears 100 units right of the anchor and slides onto it through the
			// MoveTo after both branches.
			SingletonCustom<CharacterManager>.Instance.Show( (int)GameSaveData.GetSelectCharacter(), characterAnchor.position + new Vector3( 100.0f, 0.0f, 0.0f ), CharacterManager.FaceType.SP_1, CHARA_SCALE, true, 0.5f );

			//レビューダイアログ表示
			WaitAfterExec( 1.5f, () => {
				ReviewDialog.Show();
			} );
		} else {
			retryBtn.SetActive( true );
			// Replaces every "0" in the sprite name with "1" to pick a different sprite for the
			// failure mark.
			resultMark.TextureName = resultMark.TextureName.Replace( "0", "1" );
			// Started here and restarted from Update whenever it stops, so the failure effect
			// loops while the layer is active.
			resultMarkEffect[1].Play();
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.CHALLENGE_FAILED );

			SingletonCustom<CharacterManager>.Instance.Show( (int)GameSaveData.GetSelectCharacter(), characterAnchor.position + new Vector3( 100.0f, 0.0f, 0.0f ), CharacterManager.FaceType.SP_3, CHARA_SCALE, true, 0.5f );
			SingletonCustom<CharacterManager>.Instance.SetEffectVisible( false );
		}
		SingletonCustom<CharacterManager>.Instance.MoveTo( characterAnchor.position, 1.0f, 0.0f, iTween.EaseType.easeOutQuad );

		//スクリーンショットボタンを表示
		iTween.ScaleTo( screenShotBtn, iTween.Hash(
			iTween.PARAM_LIST.DELAY, RESULT_MARK_APPEAR_TIME + DIRECTION_WAIT * 2.0f,
			iTween.PARAM_LIST.X, 1.0f,
			iTween.PARAM_LIST.Y, 1.0f,
			iTween.PARAM_LIST.TIME, 1.0f,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack ) );
		StartCoroutine( _RotResultMarkEffect( isClear ) );

		AdManager.Instance.ShowNativeAd( 2 );
	}

	void Update() {
		if( IsActive() ) {
			// Ad slot 2 is requested again on any frame it is not showing, except while a scene
			// fade is in progress.
			if( !AdManager.Instance.IsShowNativeAd( 2 ) && !SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) {
				AdManager.Instance.ShowNativeAd( 2 );
			}
			if( !isClear ) {
				//エフェクトループ再生
				if( !resultMarkEffect[1].isPlaying ) {
					resultMarkEffect[1].Play();
				}
			}
		} else if( ReviewDialog.IsOpen() ) {
			// Once the layer is inactive and the review dialog is open, ad slot 2 is hidden.
			AdManager.Instance.ShowNativeAd( 2, false );
		}
	}

	/// <summary>
	/// Also runs when ScreenShotBeforeAfter deactivates this object, which is why its after branch
	/// turns the character back on.
	/// </summary>
	void OnDisable() {
		SingletonCustom<CharacterManager>.Instance.SetVisible( false );
	}

	//エリアクリア報酬獲得ダイアログ
	void OpenAreaClearRewardDialog() {
		// GotAreaClearReward is passed as the dialog callback, and it is what lifts the button
		// block.
		SingletonCustom<DM>.Instance.OpenDialog( DM.PARAM_LIST.DIALOG_TEXT, "区域完成奖励！" + Environment.NewLine + "获得了1000P", DM.PARAM_LIST.POS_H, 0.6f,
			DM.PARAM_LIST.CALL_BACK, DM.List( GotAreaClearReward ) );
	}

	void GotAreaClearReward() {
		isGotAreaClearReward = false;
	}

	//結果マークエフェクト
	IEnumerator _RotResultMarkEffect( bool _clear ) {
		yield return new WaitForSeconds( DIRECTION_WAIT );
		//結果マーク回転
		while( resultMarkRotTime < RESULT_MARK_APPEAR_TIME ) {
			// The angle shrinks linearly from −1800° (five turns, clear) or −1080° (three turns,
			// failure) to 0; e.g. on a clear at 0.375 s of 0.75 s the mark sits at −900°.
			resultMark.transform.SetEulerAnglesZ( -( 360.0f * ( _clear == false ? 3.0f	: 5.0f ) ) * ( 1.0f - ( resultMarkRotTime / RESULT_MARK_APPEAR_TIME ) ) );
			resultMarkRotTime += Time.deltaTime;
			// Resumes on the next frame.
			yield return true;
		}
		// Snaps to exactly 0, because the last frame inside the loop stops with the ratio short of
		// 1.
		resultMark.transform.SetEulerAnglesZ( 0.0f );
	}

	//クリアした時だけパーティくらぴ～
	IEnumerator _PlayResultMarkEffect( float _waitTime ) {
		yield return new WaitForSeconds( _waitTime );
		resultMarkEffect[0].Play();
	}

	//チャレンジ選択に戻るボタンを押したら
	public void ClickChallengeBtn() {
		//レイヤーがアクティブでなかったら タップ出来ない
		if( IsActive() == false || isGotAreaClearReward ) return;
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.CHALLENGE_SELECT, LoadingManager.FADE_TYPE.OUT );
		AdManager.Instance.ShowNativeAd( 2, false );
		//効果音
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}
	
	//つぎへ押したら
	public void ClickNextBtn() {
		//レイヤーがアクティブでなかったら タップ出来ない
		if( IsActive() == false || isGotAreaClearReward ) return;
		int areaNo = GameSaveData.GetSelectChallengeAreaNo();
		int stageNo = GameSaveData.GetSelectChallengeStageNo();
		// Stages in an area run from 0 to STAGE_ONESET_NUM − 1, and any stage before the last
		// simply advances. After the last stage, play moves to stage 0 of the next area only if
		// CheckChallengeUnlockNeedClear passes and this is not the last area. Otherwise it returns
		// to challenge select.
		if( stageNo < ChallengeData.STAGE_ONESET_NUM - 1 ) {
			GameSaveData.SetSelectChallengeStageNo( stageNo + 1 );
			SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.CHALLENGE, LoadingManager.FADE_TYPE.OUT );
		} else if( GameSaveData.CheckChallengeUnlockNeedClear( areaNo ) && areaNo < SingletonCustom<ChallengeStageData>.Instance.GetAreaNum() - 1 ) {
			GameSaveData.SetSelectChallengeStageNo( 0 );
			GameSaveData.SetSelectChallengeAreaNo( areaNo + 1 );
			SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.CHALLENGE, LoadingManager.FADE_TYPE.OUT );
		} else {
			SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.CHALLENGE_SELECT, LoadingManager.FADE_TYPE.OUT );
		}
		AdManager.Instance.ShowNativeAd( 2, false );
		//効果音
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	public void ClickTitleBtn(){
		//レイヤーがアクティブでなかったら タップ出来ない
		if( IsActive() == false || isGotAreaClearReward ) return;
		//タイトルへ移動の処理を入れていく
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT );
		AdManager.Instance.ShowNativeAd( 2, false );
		//効果音
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	//リトライを押したら
	public void ClickRetryBtn() {
		//レイヤーがアクティブでなかったら タップ出来ない
		if( IsActive() == false || isGotAreaClearReward ) return;
		Scene_Challenge.isGameRetry	= true;
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.CHALLENGE, LoadingManager.FADE_TYPE.OUT );
		AdManager.Instance.ShowNativeAd( 2, false );
		//効果音
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	//LINEボタンを押したら
	public void ClickLineBtn() {
		//レイヤーがアクティブでなかったら タップ出来ない
		if( IsActive() == false || isGotAreaClearReward ) return;

		//シェア文章設定
		string shareSentence = string.Empty;

		PostShare.ToLINE( shareSentence );

		//効果音
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	//Twitterボタンを押したら
	public void ClickTwitterBtn() {
		//レイヤーがアクティブでなかったら タップ出来ない
		if( IsActive() == false || isGotAreaClearReward ) return;

		//シェア文章設定
		string text = string.Empty;

		PostShare.ToTwitter( text, string.Empty );

		//効果音
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	//スクリーンショットを押したら
	public void ClickScreenShotBtn() {
		//レイヤーがアクティブでなかったら タップ出来ない
		if( IsActive() == false || isGotAreaClearReward ) return;
		// The name embeds area and stage, e.g. area 2, stage 5 gives "TTOD_Challenge[2,5]_[time]";
		// ScreenShotBeforeAfter is handed over as the hook run around the capture.
		SingletonCustom<ScreenShotManager>.Instance.ScreenShot( ScreenShotBeforeAfter, null, 0, 0, Screen.width, Screen.height, "TTOD_Challenge[" + GameSaveData.GetSelectChallengeAreaNo().ToString() + "," + GameSaveData.GetSelectChallengeStageNo().ToString() + "]_[time]", ScreenShotManager.IMAGE_FORMAT_TYPE.JPEG );
		//効果音
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	//スクリーンショット前に非表示にしているオブジェクトをセットする
	public void SetInvisibleScreenShotObj( GameObject[] _objList ) {
		invisibleScreenShotObj = _objList;
	}

	//スクリーンショット時の表示、非表示を切り替える
	public void ScreenShotBeforeAfter( bool _before ) {
		//撮影前
		if( _before ) {
			// Requires SetInvisibleScreenShotObj to have been called beforehand, since the array
			// is read directly.
			for( int i = 0; i < invisibleScreenShotObj.Length; ++i ) {
				invisibleScreenShotObj[i].SetActive( false );
			}
			AdManager.Instance.ShowNativeAd( 2, false );
			// Deactivating this layer fires OnDisable, which hides the character as well.
			gameObject.SetActive( false );
		} else {
			for( int i = 0; i < invisibleScreenShotObj.Length; ++i ) {
				invisibleScreenShotObj[i].SetActive( true );
			}
			gameObject.SetActive( true );
			// Restores the character that OnDisable hid when the layer was switched off for the
			// capture.
			SingletonCustom<CharacterManager>.Instance.SetVisible( true );
			SingletonCustom<ScreenShotManager>.Instance.ShowScreenShot();
		}
	}
}
