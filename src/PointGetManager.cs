/*
 * Runs the point-earning dialog: it scales the dialog in and out, polls the ad service once a
 * second for reward points, and grants points for a finished video ad. Reward points reach the
 * save through UpdatePoint whether the dialog is open or not. The dialog's point text and the
 * video button tint refresh only while mDialogShowFlg is set. That flag turns on 0.5 s after
 * OpenDialog and is cleared at the start of DialogContract.
 */
using UnityEngine;
using System.Collections;

public class PointGetManager : SingletonCustom< PointGetManager >
{
	[ SerializeField ]
	GameObject mDialogAnchor;
	[ SerializeField ]
	TextMesh mHavePointText;
	[ SerializeField ]
	GameObject mTouchBlock;
	
	bool mDialogShowFlg;
	
	[SerializeField]
	GameObject offerWallButton;
	
	[SerializeField]
	tk2dSprite videoAdButton;

	public void UpdatePoint( int _value )
	{
		// Callback handed to GetRewardPoint. Whatever value it receives is added to the save, and
		// the text follows only while the dialog is fully open.
		GameSaveData.AddHavePoint( _value );
		if( mDialogShowFlg == true )
		{
			mHavePointText.text = GameSaveData.GetHavePoint().ToString() + "P";
		}
	}

	float mPointCheckInterval;
	void Update()
	{
		//定期的に報酬ポイントを取得する
		mPointCheckInterval -= Time.deltaTime;
		// The timer starts at zero, so the first frame polls. It is then reset to 1 s, giving one
		// poll per second.
		if( mPointCheckInterval <= 0.0f )
		{
			//ポイント獲得ダイアログ
			if( mDialogShowFlg == true )
			{
				AdManager.Instance.GetRewardPoint( UpdatePoint );
				mHavePointText.text = GameSaveData.GetHavePoint().ToString() + "P";
				
				if( AdManager.Instance.IsCanPlayVideoAds() == true )
				{
					videoAdButton.color = Color.white;
				}
				else
				{
					// When video ads can't play, the button stays visible but is drawn at 60%
					// alpha.
					videoAdButton.color = new Color( 1.0f , 1.0f , 1.0f , 0.6f );
				}
			}
			//エラー防止のためシーンチェック
			if( mDialogAnchor.activeSelf == false )
			{
				// With the dialog closed, polling still runs, but only in these six scenes.
				if(
					 SingletonCustom< SceneManager >.Instance.CheckNowScene( SceneManager.SceneType.TITLE ) == true
					||
					 SingletonCustom< SceneManager >.Instance.CheckNowScene( SceneManager.SceneType.MAIN_GAME ) == true
					|| 
					 SingletonCustom< SceneManager >.Instance.CheckNowScene( SceneManager.SceneType.AREA_SELECT ) == true
					 ||
					 SingletonCustom< SceneManager >.Instance.CheckNowScene( SceneManager.SceneType.CLUB_SELECT ) == true
					 ||
					 SingletonCustom< SceneManager >.Instance.CheckNowScene( SceneManager.SceneType.MULTI_MENU ) == true
					 ||
					 SingletonCustom< SceneManager >.Instance.CheckNowScene( SceneManager.SceneType.GACHA ) == true
				)
				{
					AdManager.Instance.GetRewardPoint( UpdatePoint );
				}
			}
			
			mPointCheckInterval = 1.0f;
		}
	}
	
	public bool IsOpenDialog()
	{
		// Stays true during the 0.5 s shrink, because DialogClose deactivates the anchor only
		// after it.
		return mDialogAnchor.activeSelf;
	}

	//ポイント獲得ダイアログを開く
	public void OpenDialog()
	{
		mTouchBlock.SetActive( true );
		
		mDialogAnchor.SetActive( true );
		CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = CalcManager.mCalcVector3.z = 1.0f;
		mDialogAnchor.transform.localScale = CalcManager.mCalcVector3;
		mHavePointText.text = GameSaveData.GetHavePoint().ToString() + "P";
		
		// Leaves the shared CalcManager vector at (0, 0, 1), so the dialog starts collapsed in X
		// and Y. The tweens then grow it back to 1 over 0.5 s with an overshooting ease.
		CalcManager.mCalcVector3 = CalcManager.mVector3Zero;
		CalcManager.mCalcVector3.z = 1.0f;
		
		if( AdManager.Instance.IsCanPlayVideoAds() == true )
		{
			videoAdButton.color = Color.white;
		}
		else
		{
			videoAdButton.color = new Color( 1.0f , 1.0f , 1.0f , 0.6f );
		}
		
		mDialogAnchor.transform.localScale = CalcManager.mCalcVector3;
		
		iTween.ScaleTo( mDialogAnchor , iTween.Hash
		(
			iTween.PARAM_LIST.X, 0.0f,
			iTween.PARAM_LIST.Y, 0.0f,
			iTween.PARAM_LIST.TIME, 0.0f
		) );
		
		iTween.ScaleTo( mDialogAnchor , iTween.Hash
		(
			iTween.PARAM_LIST.X, 1.0f,
			iTween.PARAM_LIST.Y, 1.0f,
			iTween.PARAM_LIST.TIME, 0.5f,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
		) );
		
		// Started by name so DialogContract can stop it by name if the dialog closes before the
		// grow finishes.
		StartCoroutine( "_OpenDialogFinish" );
	}
	
	public IEnumerator _OpenDialogFinish()
	{
		yield return new WaitForSeconds( 0.5f );
		mDialogShowFlg = true;
	}

	public void DialogContract()
	{
		iTween.ScaleTo( mDialogAnchor , iTween.Hash
		(
			iTween.PARAM_LIST.X, 0.0f,
			iTween.PARAM_LIST.Y, 0.0f,
			iTween.PARAM_LIST.TIME, 0.5f,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack
		) );
		
		// The flag is cleared immediately so polling stops touching the text during the shrink, and
		// an open still finishing cannot set it again. DialogClose deactivates the dialog and the
		// touch block after the 0.5 s tween.
		StopCoroutine( "_OpenDialogFinish" );
		mDialogShowFlg = false;
		StartCoroutine( DialogClose() );
	   	//SE「ボタンを押す音」再生
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	//ダイアログを閉じるコルーチン
	public IEnumerator DialogClose()
	{
		yield return new WaitForSeconds( 0.5f );
		Debug.Log( "DialogClose" );
		mDialogAnchor.SetActive( false );
		mTouchBlock.SetActive( false );
	}
	
	//リワードボタンを押した時
	public void ClickRewardButton()
	{
		//ログを仕込んだ関数　adManager.ShowTapjoyOfferWall()を呼ぶ
		AdManager.Instance.ShowTapjoyOfferWall();

		Debug.Log( "ClickRewardButton" );
		//SE「ボタンを押す音」再生
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}
	
	//動画広告ボタンを押した時
	public void ClickMovieAdButton()
	{
		// When no video ad can play, does nothing, the button sound included.
		if( AdManager.Instance.IsCanPlayVideoAds() == true )
		{
			//NULLチェック
			if( SingletonCustom< AudioManager >.Instance != null )
			{
				SingletonCustom< AudioManager >.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM , true );
			}
			
			AdManager.Instance.PlayVideoAds( CompleteVideoAd );
			
			Debug.Log( "ClickMovieAdButton" );
			//SE「ボタンを押す音」再生
			SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
		}
	}
	
	//ビデオ広告の終了コールバック
	void CompleteVideoAd( bool _success )
	{
		//成功していたらポイントを与える
		if( _success )
		{
			// The reward is a fixed 100 points, and the same 100 is passed to
			// PointGetProduction.Start.
			GameSaveData.AddHavePoint( 100 );
			mHavePointText.text = GameSaveData.GetHavePoint().ToString() + "P";
      SingletonCustom<PointGetProduction>.Instance.Start(100);
		}
		
		//NULLチェック
		if( SingletonCustom< AudioManager >.Instance != null )
		{
			//サウンドオンだったら再生
			if( SingletonCustom< AudioManager >.Instance.IsSound() == true )
			{
				// Reached whether or not the ad succeeded, as long as sound is on. Restarts the
				// menu BGM that ClickMovieAdButton stopped.
				SingletonCustom< AudioManager >.Instance.BgmPlay( AudioManager.BGM_INDEX.MENU , true );
			}
		}
	}

}
