/*
 * Sets up the match scene each time it is enabled. It registers a close callback on the current
 * layer, shows the bottom banner (the second argument is false only in multi mode), starts the
 * main-game BGM, then resets and initializes the main game manager in that order. Closing the
 * layer leads to the pause action.
 */
using UnityEngine;

/// <summary>
/// 試合シーンクラス
/// </summary>
public class Scene_MainGame : MonoBehaviourExtension
{
	//-------------------------------------------------------
	// 起動
	//-------------------------------------------------------
	void OnEnable()
	{
		OpenLayer();
		var gameMode = GameSaveData.GetSelectMainGameMode();
		if( gameMode != GameSaveData.MainGameMode.MULTI )
		{
			// バナー広告を表示する
			AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, true );
		}
		else
		{
			AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, false );
		}
		// Checking first keeps the track from restarting when the scene is re-enabled while it
		// plays. Otherwise all BGM is stopped before the main track starts.
		if(!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MAIN_GAME))
		{
			// 全決め打ちBGM停止処理
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
			// メインゲームのBGM再生処理
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_GAME,true,0,GameDataParams.BGM_VOLUME);
		}
		// メインゲーム初期化
		SingletonCustom<MainGameManager>.Instance.Reset();
		SingletonCustom<MainGameManager>.Instance.Init();
	}

	/// <summary>
	/// レイヤー終了時の処理
	/// </summary>
	void LayerEnd( SceneManager.LayerCloseType _closeType )
	{
		// レイヤー閉じた後の処理
		ReturnScene();
	}

	/// <summary>
	/// レイヤーオープン
	/// </summary>
	void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( LayerEnd );
	}

	/// <summary>
	/// 戻るボタン
	/// </summary>
	private void ReturnScene()
	{
		SingletonCustom<LayoutManager>.Instance.ClickPause();
	}
}
