/*
 * Sets up the tutorial scene each time this component is enabled. It registers a layer-close
 * callback and shows the bottom banner ad. It switches the background music to the main-game track
 * unless that track is already playing, marks the game mode as TUTORIAL, and then lets
 * TutorialManager start the scripted lesson.
 */
using UnityEngine;

public class Scene_Tutorial : MonoBehaviour
{
    #region MonoBehaviourEvents

    private void OnEnable()
    {
        //レイヤー見せるよ
        OpenLayer();

        //バナー
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

        //バックミュージック切り替え
        if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MAIN_GAME))
        {
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_GAME, true, 0, GameDataParams.BGM_VOLUME);
        }

        GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL);
        SingletonCustom<TutorialManager>.Instance.Init();
    }

    #endregion // MonoBehaviourEvents

    #region PublicMethods

    #endregion // PublicMethods

    #region PrivateMethods

    /// <summary>
    /// Runs when the current layer closes; the close type is ignored and control goes straight to
    /// ReturnScene.
    /// </summary>
    private void LayerEnd( SceneManager.LayerCloseType _closeType )
    {
        ReturnScene();
    }

    /*
     * =============================
     *        レイヤー関連
     * =============================
     */

    //レイヤー表示
    void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( LayerEnd );
    }

    void ReturnScene()
    {
    }

    #endregion // PrivateMethods
}
