/*
 * Shows and hides the in-game pause screen and handles its buttons. OpenPause registers LayerEnd
 * as the scene's close callback, picks the single, multiplayer or challenge layout from the
 * current scene and game mode, fills the score sprites, moves the supporter frame, sets the GAME
 * pause level and shows the root last. ClosePause hides the root, reports the close to
 * SceneManager and clears the pause level. Button handlers toggle sound, open help, confirm
 * quitting or suspending through DM dialogs, or leave for another scene; each handler that leaves
 * calls ClosePause before asking for the next scene.
 */
using System;
using UnityEngine;

public class PauseManager : SingletonCustom<PauseManager> {
    [Header("一人用ポーズレイアウト")]
    [SerializeField]
    GameObject singleAnchor;
    [Header("チャレンジポーズレイアウト")]
    [SerializeField]
    GameObject challengeAnchor;
    [Header("対戦用ポーズレイアウト")]
    [SerializeField]
    GameObject multiAnchor;
    [Header("ポーズ表示ルート")]
    [SerializeField]
    private GameObject rootPause;
    [Header("サウンドボタン")]
    [SerializeField]
    public tk2dButtonController soundButton;
    [Header("中断ボタン")]
    [SerializeField]
    public tk2dSlicedSprite suspendButton;
    [Header("中断ボタンテキスト画像")]
    [SerializeField]
    public tk2dSprite suspendFont;
    [Header("一人用スコア表示")]
    [SerializeField]
    public ScoreSprite[] arraySinglePoint;
    [Header("対戦用スコア表示")]
    [SerializeField]
    public ScoreSprite[] arrayMultiPoint;
    [Header("サポーター選択ボタン")]
    [SerializeField]
    public Transform[] arraySupporterButton;
    [Header("サポーター選択フレーム")]
    [SerializeField]
    public tk2dSprite spSupporterFrame;

    /// <summary>
    /// Lets the scene layer system close the pause; the close type is ignored and the same
    /// ClosePause path runs.
    /// </summary>
    void LayerEnd(SceneManager.LayerCloseType _closeType) {
        ClosePause();
    }

    /// <summary>
    /// レイヤー開き。
    /// </summary>
    void OpenLayer() {
        // Registers LayerEnd on whatever layer SceneManager treats as current.
        SceneManager.Instance.AddNowLayerCloseCallBack( LayerEnd );
    }


    /// <summary>
    /// ポーズのページを開く
    /// </summary>
    public void OpenPause() {
        OpenLayer();
        switch (SceneManager.Instance.GetNowScene()) {
            case SceneManager.SceneType.MAIN_GAME:
                // While the main game is waiting this returns after the close callback is
                // registered but before any layout, pause level or root is touched, so no pause
                // screen appears.
                if (MainGameManager.Instance.IsWait) {
                    return;
                }
                challengeAnchor.SetActive(false);
                switch (GameSaveData.GetSelectMainGameMode()) {
                    case GameSaveData.MainGameMode.SINGLE:
                        // The button is only tinted gray when suspending isn't allowed; it stays
                        // clickable, and ClickInterruptionButton rechecks the same condition.
                        suspendButton.color = MainGameManager.Instance.IsSuspendTiming() ? Color.white : Color.gray;
                        suspendFont.color = MainGameManager.Instance.IsSuspendTiming() ? Color.white : Color.gray;
                        singleAnchor.SetActive(true);
                        multiAnchor.SetActive(false);
                        // Slot i shows ArrayPoint[i], so ArrayPoint needs at least as many entries
                        // as there are score sprites.
                        for (int i = 0; i < arraySinglePoint.Length; i++) {
                            arraySinglePoint[i].Set(MainGameManager.Instance.ArrayPoint[i]);
                        }
                        break;
                    case GameSaveData.MainGameMode.MULTI:
                        singleAnchor.SetActive(false);
                        multiAnchor.SetActive(true);
                        for (int i = 0; i < arrayMultiPoint.Length; i++) {
                            arrayMultiPoint[i].Set(MainGameManager.Instance.ArrayPoint[i]);
                        }
                        break;
                }
                break;
            // In challenge mode only the challenge layout is shown; scenes other than MAIN_GAME
            // and CHALLENGE leave all three anchors as they were.
            case SceneManager.SceneType.CHALLENGE:
                challengeAnchor.SetActive(true);
                singleAnchor.SetActive(false);
                multiAnchor.SetActive(false);
                break;
        }
        // The saved character's enum value is used as the button index; the supporter handlers
        // below put GIRL at 0, BOY at 1 and RANDOM at 2, so the frame lands on the same button
        // only if the enum follows that order.
        spSupporterFrame.transform.localPosition = arraySupporterButton[(int)GameSaveData.GetSelectCharacter()].localPosition;

        // Sets the GAME pause level that TouchHelper checks, so its touch down, up and double-tap
        // queries return false while paused.
        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);

        if (AudioManager.Instance.IsSound() == false) {
            soundButton.TextureName = "btn_sound_off";
        }
        else {
            soundButton.TextureName = "btn_sound_on";
        }
        // The root is shown last, after the layout and button states are set.
        rootPause.SetActive(true);
    }

    /// <summary>
    /// サウンドボタンがクリックされた際に呼ばれます。
    /// </summary>
    public void ClickSoundButton() {
        // BGM and SE flags are flipped together, so sound acts as one on/off setting; IsSound then
        // decides the texture and whether BGM stops or restarts.
        AudioManager.Instance.ReverseBgmFlg();
        AudioManager.Instance.ReverseSeFlg();
        if (AudioManager.Instance.IsSound() == false) {
            soundButton.TextureName = "btn_sound_off";
            AudioManager.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
        }
        else {
            soundButton.TextureName = "btn_sound_on";
            AudioManager.Instance.RestartPlay();
        }
        // The click sound is requested after the toggle.
        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// ヘルプボタンがクリックされた際に呼ばれます。
    /// </summary>
    public void ClickHelpButton() {
        Scene_Help.Instance.ShowHelp();
        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// CloseButtonがクリックされた際に呼ばれます。
    /// </summary>
    public void ClickCloseButton() {
        ClosePause();
        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// ポーズを閉じる
    /// </summary>
    public void ClosePause() {
        // Hides the screen, tells SceneManager the layer has closed, then clears the pause level
        // so game input resumes.
        rootPause.SetActive(false);
        SceneManager.Instance.CloseComplete();
        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
    }

    /// <summary>
    /// タイトルへボタンが呼ばれたときに呼ばれます。
    /// </summary>
    public void ClickTitleButton() {
        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // Asks before quitting to the title; the callback list and the button text list are given
        // in the same order, yes then no, and the no action is empty.
        DM.Instance.OpenDialog(
            DM.PARAM_LIST.DIALOG_TEXT, "结束这局比试" + Environment.NewLine + "返回标题画面",
            DM.PARAM_LIST.SHOW_BACK_FADE, true,
            DM.PARAM_LIST.DIALOG_SIZE_H, 380f,
            DM.PARAM_LIST.DIALOG_SIZE_W, 600f,
            DM.PARAM_LIST.CALL_BACK, DM.List(
                                                 new Action(delegate () {
                                                     // Resets the video continue value to 0 before
                                                     // closing the pause and fading out to the title.
                                                     GameSaveData.SetVideoContinue(0);
                                                     ClosePause();
                                                     SceneManager.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT,false,0);
                                                 }),
                                                 new Action(delegate () {
                                                 })
                                                 ),
            DM.PARAM_LIST.BUTTON_TEXT, DM.List("是", "否"));
    }
    /// <summary>
    /// 中断ボタンが呼ばれたときに呼ばれます。
    /// </summary>
    public void ClickInterruptionButton() {
        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // The same condition that greyed the button in OpenPause decides between the confirmation
        // and a one-button notice.
        if (MainGameManager.Instance.IsSuspendTiming()) {
            DM.Instance.OpenDialog(
            DM.PARAM_LIST.DIALOG_TEXT, "中断游戏" + Environment.NewLine + "返回标题画面",
            DM.PARAM_LIST.SHOW_BACK_FADE, true,
            DM.PARAM_LIST.DIALOG_SIZE_H, 380f,
            DM.PARAM_LIST.DIALOG_SIZE_W, 600f,
            DM.PARAM_LIST.CALL_BACK, DM.List(
                                                    new Action(delegate () {
                                                        // Suspend data is created before the pause closes
                                                        // and the scene changes.
                                                        MainGameManager.Instance.CreateSuspendData();
                                                        ClosePause();
                                                        SceneManager.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false, 0);
                                                    }),
                                                    new Action(delegate () {
                                                    })
                                                    ),
            DM.PARAM_LIST.BUTTON_TEXT, DM.List("是", "否"));
        }
        else {
            // A shorter dialog (height 300 instead of 380) with a single button whose action does
            // nothing.
            DM.Instance.OpenDialog(
              DM.PARAM_LIST.DIALOG_TEXT, "现在无法中断",
              DM.PARAM_LIST.SHOW_BACK_FADE, true,
              DM.PARAM_LIST.DIALOG_SIZE_H, 300f,
              DM.PARAM_LIST.DIALOG_SIZE_W, 600f,
              DM.PARAM_LIST.CALL_BACK, DM.List(
                                                      new Action(delegate () {
                                                      })
                                                      ),
              DM.PARAM_LIST.BUTTON_TEXT, DM.List("关闭"));
        }
    }


    /// <summary>
    /// リトライボタンが押された際に呼ばれます。
    /// </summary>
    public void ClickRetryButton() {
        // Restarts the challenge scene; closing first clears the pause level before the transition
        // starts.
        ClosePause();
        SceneManager.Instance.NextScene(SceneManager.SceneType.CHALLENGE,LoadingManager.FADE_TYPE.OUT,false,0);
        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// チャレンジボタンが押された際に呼ばれます。
    /// </summary>
    public void ClickChallengeButton() {
        ClosePause();
        // Returns to challenge selection in the same order as retry.
        SceneManager.Instance.NextScene(SceneManager.SceneType.CHALLENGE_SELECT,LoadingManager.FADE_TYPE.OUT,false,0);
        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

    }

    public void ClickSupporterMaleButton() {
        // Saves the choice and moves the frame to slot 1; unlike the other buttons, no click sound
        // is requested here.
        GameSaveData.SetSelectCharacter(GameSaveData.CharacterType.BOY, true);
        spSupporterFrame.transform.localPosition = arraySupporterButton[1].localPosition;
    }
    public void ClickSupporterFemaleButton() {
        GameSaveData.SetSelectCharacter(GameSaveData.CharacterType.GIRL, true);
        spSupporterFrame.transform.localPosition = arraySupporterButton[0].localPosition;
    }
    public void ClickSupporterRandomButton() {
        GameSaveData.SetSelectCharacter(GameSaveData.CharacterType.RANDOM, true);
        spSupporterFrame.transform.localPosition = arraySupporterButton[2].localPosition;
    }

}
