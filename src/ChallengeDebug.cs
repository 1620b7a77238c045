/*
 * Runs only when ChallengeData.DEBUG is set, since Awake switches the whole object on or off from
 * that flag. It gives UI buttons three jobs: showing or hiding the debug objects, taking a cropped
 * JPEG screenshot named after the current stage with some objects hidden during the capture, and
 * forcing a stage clear.
 */
using UnityEngine;

/// <summary>
/// チャレンジデバッグ
/// </summary>
public class ChallengeDebug : MonoBehaviour {

    public GameObject[] invisibleScreenShotObj;

    /// <summary>
    /// デバッグオブジェクトのリスト
    /// </summary>
    public GameObject[] debugBtnList;

    /// <summary>
    /// デバッグ時のみ表示する
    /// </summary>
    private void Awake(){
        // When DEBUG is false the object deactivates itself, so its buttons never appear in a
        // normal build.
        gameObject.SetActive(ChallengeData.DEBUG);
    }

	/// <summary>
	/// デバッグボタン切り替えボタンを押したとき
	/// </summary>
	public void ClickDebugBtn(){
		for(int i = 0; i < debugBtnList.Length; i++){
			// Each object flips from its own current state, so objects that start out of step stay
			// out of step.
			debugBtnList [i].SetActive (!debugBtnList [i].activeSelf);
		}
	}

    /// <summary>
    /// スクリーンショットボタンを押したとき
    /// </summary>
    public void ClickScreenShotBtn()
    {
        // The capture rectangle is 95% of the screen, centred horizontally and offset vertically
        // by the whole 5% margin. For example, at 1920x1080 that gives x 48, y 54, width 1824 and
        // height 1026. The file name is the stage object's name with "(Clone)" removed.
        SingletonCustom<ScreenShotManager>.Instance.ScreenShot(ScreenShotBeforeAfter,null,
            (int)((Screen.width  - Screen.width * 0.95f) * 0.5f),
            (int)( Screen.height - Screen.height * 0.95f),
            (int)( Screen.width * 0.95f), 
            (int)( Screen.height * 0.95f), 
            SingletonCustom<ChallengeStageManager>.Instance.GetStage().gameObject.name.Replace("(Clone)",string.Empty),
            ScreenShotManager.IMAGE_FORMAT_TYPE.JPEG
            );
    }


    /// <summary>
    /// ステージクリアボタンを押したとき
    /// </summary>
    public void ClickChallengeClear()
    {
        // Sets the same flag the stage scripts set when a goal is met.
        Scene_Challenge.isStageClear = true;
    }

    #region スクリーンショット撮影部分

    /// <summary>
    /// スクリーンショット撮影前
    /// </summary>
    /// <param name="_before">撮影前かどうか</param>
    public void ScreenShotBeforeAfter(bool _before){
        // Passed as the screenshot callback. true hides every listed object and false shows them
        // again, so the objects should be visible before the capture begins.
        if(_before){
            Debug.Log("撮影前");
            for(int i = 0; i < invisibleScreenShotObj.Length; i++){
                invisibleScreenShotObj[i].SetActive(false);
            }
        }else{
            Debug.Log("撮影後");
            for (int i = 0; i < invisibleScreenShotObj.Length; i++)
            {
                invisibleScreenShotObj[i].SetActive(true);
            }
        }
    }

    #endregion

}
