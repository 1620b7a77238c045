/*
 * Answers touch questions for the top and bottom halves of the screen and detects double taps.
 * CheckTouchDown and CheckTouchUp poll TouchManager for two touch slots and, in some game modes,
 * accept a touch anywhere; GetTouchPos reads Unity's Input directly. Update runs a per-half
 * double-tap timer on top of CheckTouchDown and latches a result that CheckDoubleTouch consumes.
 * The down, up and double-tap queries return false, and Update does nothing, while the GAME pause
 * level is set.
 */
using UnityEngine;

/// <summary>
/// タッチ補助のスクリプト
/// </summary>
public class TouchHelper : SingletonCustom<TouchHelper> {
    /// <summary>
    /// タッチの種類
    /// </summary>
    public enum TouchType {
        BOTTOM,
        TOP,
    }

    /// <summary>
    /// Captured once in Awake, so later resolution changes are not seen by GetTouchPos.
    /// </summary>
    Vector2 screenSize;
    float[] arrayPrevTouchTime;
    bool[] arrayStartDoubleTap;
    bool[] arrayIsDoubleTap;
    /// <summary>
    /// Serves both as the number of touch slots polled and as the number of TouchType values, since
    /// Update casts its slot index to TouchType.
    /// </summary>
    private readonly int TOUCH_MAX = 2;
    private readonly float DOUBLE_TAP_CHECK_TIME = 0.2f;


    /// <summary>
    /// タッチされているかを取得
    /// </summary>
    /// <returns></returns>
    public bool IsTouchInput() {
        return Input.touchCount > 0;
    }

    /// <summary>
    /// タッチ数を取得
    /// </summary>
    /// <returns></returns>
    public int GetTouchCount() {
        return Input.touchCount;
    }

    /// <summary>
    /// タッチの座標を取得
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public Vector3 GetTouchPos(TouchType _type) {
        for (int i = 0; i < GetTouchCount(); i++) {
            switch (_type) {
                case TouchType.BOTTOM:
                    // Unity screen y grows upward from the bottom, so BOTTOM means below half the
                    // height; a touch exactly at the midpoint matches neither half here.
                    if (Input.touches[i].position.y < screenSize.y / 2) {
                        return Input.touches[i].position;
                    }

                    break;
                case TouchType.TOP:
                    if (Input.touches[i].position.y > screenSize.y / 2) {
                        return Input.touches[i].position;
                    }
                    break;
            }
        }

        // With no touch in the requested half this falls back to the first touch; with no touches
        // at all the index throws, so check IsTouchInput first.
        return Input.touches[0].position;
    }

    /// <summary>
    /// タッチしたかどうかを取得
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public bool CheckTouchDown(TouchType _type) {
        if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME)) {
            return false;
        }
        for (int i = 0;i < TOUCH_MAX ;i++) {
            // For mode value 0, CHALLENGE and TUTORIAL, a down on either slot counts anywhere on
            // screen, so TOP and BOTTOM both report true.
            if(GameSaveData.GetSelectMainGameMode() == 0 || GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.CHALLENGE || GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.TUTORIAL) {
                if (TouchManager.Instance.CheckTouchDown(i)) {
                    return true;
                }
            }
            switch (_type) {
                case TouchType.BOTTOM:
                    if (TouchManager.Instance.CheckTouchDown(i)) {
                        Vector3 pos = TouchManager.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN, i);

                        // Splits at half the tk2d camera's native height rather than the screen
                        // size; with a native height of 640, y = 320 counts as TOP because TOP
                        // uses >=.
                        if (pos.y < TouchManager.Instance. mTk2dCamera.nativeResolutionHeight / 2f) {
                            return true;
                        }
                    }
                    break;
                case TouchType.TOP:
                    if (TouchManager.Instance.CheckTouchDown(i)) {
                        if (TouchManager.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN, i).y >= TouchManager.Instance.mTk2dCamera.nativeResolutionHeight / 2f) {

                            return true;
                        }
                    }

                    break;
            }
        }



        return false;
    }

    /// <summary>
    /// タッチを離したかどうかを取得
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public bool CheckTouchUp(TouchType _type) {
        if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME)) {
            return false;
        }

        for (int i = 0; i < TOUCH_MAX; i++) {
            if (GameSaveData.GetSelectMainGameMode() == 0 || GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.CHALLENGE || GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.TUTORIAL) {
                if (TouchManager.Instance.CheckTouchUp(i)) {
                    return true;
                }
            }
            switch (_type) {
                case TouchType.BOTTOM:
                    if (TouchManager.Instance.CheckTouchUp(i)) {
                        // The half is judged from the TOUCH_TYPE.DOWN position, the same one
                        // CheckTouchDown reads.
                        Vector3 pos = TouchManager.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN, i);

                        if (pos.y < TouchManager.Instance.mTk2dCamera.nativeResolutionHeight / 2f) {
                            return true;
                        }
                    }
                    break;
                case TouchType.TOP:
                    if (TouchManager.Instance.CheckTouchUp(i)) {
                        if (TouchManager.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN, i).y >= TouchManager.Instance.mTk2dCamera.nativeResolutionHeight / 2f) {

                            return true;
                        }
                    }
                    break;
            }
        }

        return false;
    }

    /// <summary>
    /// ダブルタッチしたかどうかを取得
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public bool CheckDoubleTouch(TouchType _type) {
        if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME)) {
            return false;
        }
        // The latch is cleared on read, so one double tap is reported only to the first caller.
        if (arrayIsDoubleTap[(int)_type]) {
            arrayIsDoubleTap[(int)_type] = false;
            return true;
        }
        return false;
    }






    /// <summary>
    /// Returning here freezes the double-tap timers while paused.
    /// </summary>
    void Update() {
        if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME)) {
            return;
        }

        for (int i = 0; i < TOUCH_MAX; i++) {
            if (arrayStartDoubleTap[i]) {
                // Time is added before the check: after a first tap at t = 0, a second down at
                // 0.15 s latches a double tap, while one at 0.25 s only ends the wait.
                arrayPrevTouchTime[i] += Time.deltaTime;

                if (arrayPrevTouchTime[i] < DOUBLE_TAP_CHECK_TIME) {
                    if (CheckTouchDown((TouchType)i)) {
                        arrayIsDoubleTap[i] = true;
                        arrayStartDoubleTap[i] = false;
                        arrayPrevTouchTime[i] = 0;
                    }
                }
                else {
                    // The expiring frame doesn't look for a tap, so a new first tap is picked up
                    // from the next frame.
                    arrayIsDoubleTap[i] = false;
                    arrayStartDoubleTap[i] = false;
                    arrayPrevTouchTime[i] = 0;
                }
            }
            else {
                // A new first tap also drops any latched double tap not yet read; in modes where
                // any touch counts, one tap starts both halves' timers.
                if (CheckTouchDown((TouchType)i)) {
                    arrayIsDoubleTap[i] = false;
                    arrayStartDoubleTap[i] = true;
                    arrayPrevTouchTime[i] = 0;
                }
            }
        }

    }

    void Awake() {
        screenSize = new Vector2(Screen.width, Screen.height);
        arrayPrevTouchTime =new float[TOUCH_MAX];
        arrayIsDoubleTap = new bool[TOUCH_MAX];
        arrayStartDoubleTap = new bool[TOUCH_MAX];

        for (int i = 0;i < arrayPrevTouchTime.Length; i++) {
            // Timers are reset to 0 on each first tap before they are ever read, so this starting
            // value only matters as the idle state.
            arrayPrevTouchTime[i] = DOUBLE_TAP_CHECK_TIME;
            arrayIsDoubleTap[i] = false;
            arrayStartDoubleTap[i] = false;
        }
    }


}
