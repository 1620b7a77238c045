/*
 * Grants and shows online win-count rewards. A check walks the unlock thresholds in
 * GameDataParams.RACKET_UNLOCK_NEED_NUM and picks the first one the player's win count meets that
 * is not yet marked in PlayerPrefs. It unlocks that racket and marks it claimed. Showing the
 * dialog runs that check, builds a preview of the granted racket under an anchor and grows the
 * dialog from near zero scale. Closing shrinks the dialog, hides it after the same duration, then
 * shows it again, so pending rewards appear one after another until the check finds none.
 */
using UnityEngine;
using System.Collections;

public class OnlineRewardManager : MonoBehaviour {

    [SerializeField]
    Scene_Online mSceneOnline;
    /// <summary>
    /// Set by CheckReward and cleared at the start of each check, so it reflects only the latest
    /// call.
    /// </summary>
    bool mGetRewardFlg;
    /// <summary>
    /// Racket key of the last reward granted; ShowRewardDialog reads it right after CheckReward
    /// returns true to build the preview.
    /// </summary>
    int mGetRewardEraserNo;

    [SerializeField]
    GameObject mRewardDialog;
    [SerializeField]
    Transform mEraserCreateAnchor;

    /// <summary>
    /// Seconds for both the grow and the shrink tweens; _CloseDialog also waits this long, so the
    /// dialog is hidden only once shrinking ends.
    /// </summary>
    float DIALOG_SCALE_TIME = 0.2f;

    [SerializeField]
    TextMesh mHeadingText;

    GameObject mRewardEraserObj;
    GameObject mEraserEffect;

    [SerializeField]
    GameObject mBackBlock;

    /// <summary>
    /// Prefix of the per-reward PlayerPrefs key; the loop position is appended, e.g. position 2
    /// gives PREF_REWARD_GET2.
    /// </summary>
    static string PREF_REWARD_GET = "PREF_REWARD_GET";

    [SerializeField]
    RacketListManager racketListManager;



    /// <summary>
    /// 报酬の確認
    /// </summary>
    public bool CheckReward()
    {
        mGetRewardFlg = false;

        // Keys are copied into an array so they can be visited by position; that position, not the
        // key, is what the claimed flag is stored under.
        int[] eraserNoKey = new int[GameDataParams.RACKET_UNLOCK_NEED_NUM.Count];
        //键名的一维数组中使用Keys获得字典
        GameDataParams.RACKET_UNLOCK_NEED_NUM.Keys.CopyTo(eraserNoKey, 0);

        for(int i = 0;i<eraserNoKey.Length;i++)
        {
            if(!IsAlreadyGetReward(i))
            {
                // Equal counts qualify, since the comparison is greater-or-equal.
                if (mSceneOnline.myData.win >= GameDataParams.RACKET_UNLOCK_NEED_NUM[eraserNoKey[i]])
                {
                    mGetRewardFlg = true;
                    mGetRewardEraserNo = eraserNoKey[i];
                    mHeadingText.text = GameDataParams.RACKET_UNLOCK_NEED_NUM[eraserNoKey[i]].ToString() + "胜奖励！";
     
                    // The racket is unlocked and the claim saved before returning, so a later
                    // check skips this entry and moves on to the next one.
                    GameSaveData.SetUnlockRacket(eraserNoKey[i], true, false, GameSaveData.RACKET_COLOR_TYPE.COLOR_0);
                    GetRewardFlg(i);

                    Debug.Log("获得奖励");
                    // Returns on the first match, so one call grants at most one reward even when
                    // several thresholds are met.
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 報酬が存在するかのフラグを返す
    /// </summary>
/// <returns></returns>
    public bool IsGetRewardFlg()
    {
        return mGetRewardFlg;
    }

    /// <summary>
    /// 報酬画面を表示する
    /// </summary>
    public void ShowRewardDialog()
    {
        if(CheckReward())
        {
            mRewardDialog.SetActive(true);

            // The dialog starts at 0.01 on x and y, and a zero-time tween sets that size at once,
            // so the grow below always starts from near zero.
            CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
            CalcManager.mCalcVector3.z = 1;
            mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
            
            //GameObjectの大きさの状態を最小まで変化させる
            iTween.ScaleTo(mRewardDialog,
                iTween.Hash(iTween.PARAM_LIST.X, 0.01f,
                iTween.PARAM_LIST.Y, 0.01f,
                iTween.PARAM_LIST.TIME, 0.0f));


            // Any preview left from an earlier reward is destroyed before the new one is made.
            if (mRewardEraserObj != null)
            {
                Destroy(mRewardEraserObj);
            }
            mRewardEraserObj = racketListManager.InstantiateObj<GameObject>(mGetRewardEraserNo, transform.position, Quaternion.identity);
            mRewardEraserObj.transform.parent = mEraserCreateAnchor.transform;
            // The preview uses the racket's selection scale reduced to 70%.
            mRewardEraserObj.transform.localScale = GameDataParams.GetRacketData(mGetRewardEraserNo).selectScale * 0.7f;
            mRewardEraserObj.transform.eulerAngles = GameDataParams.GetRacketData(mGetRewardEraserNo).eulerAngles;
            mRewardEraserObj.transform.localPosition = GameDataParams.GetRacketData(mGetRewardEraserNo).buttonOffset;
            // The button offset is stretched by 1.6 on x and y and flattened to z 0; e.g. an
            // offset of (0.5, -0.25) ends at (0.8, -0.4, 0).
            mRewardEraserObj.transform.SetLocalPositionX(mRewardEraserObj.transform.localPosition.x * 1.6f);
            mRewardEraserObj.transform.SetLocalPositionY(mRewardEraserObj.transform.localPosition.y * 1.6f);
            mRewardEraserObj.transform.SetLocalPositionZ(0.0f);
            mRewardEraserObj.GetComponent<RacketScript>().ChangeColor(0);

            iTween.ScaleTo(mRewardDialog,
                iTween.Hash(iTween.PARAM_LIST.X, 1.0f,
                iTween.PARAM_LIST.Y, 1.0f,
                iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME,
                iTween.PARAM_LIST.EASE_TYPE,iTween.EaseType.easeOutQuad));

            // 背景ブロック表示
            mBackBlock.SetActive(true);
        }
    }

    /// <summary>
    /// 報酬画面を閉じる
    /// </summary>
    public void CloseDialog()
    {
        iTween.ScaleTo(mRewardDialog,
            iTween.Hash(iTween.PARAM_LIST.X, 0.01f,
            iTween.PARAM_LIST.Y, 0.01f,
            iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));

        // 背景ブロック非表示
        mBackBlock.SetActive(false);

        // 光エフェクトを非表示
        if (mEraserEffect != null)
        {
            mEraserEffect.SetActive(false);
        }


        // Deactivation waits in the coroutine so the shrink tween can finish first.
        StartCoroutine(_CloseDialog());

    }

    public IEnumerator _CloseDialog()
    {
        yield return new WaitForSeconds(DIALOG_SCALE_TIME);
        // After hiding, ShowRewardDialog runs CheckReward again; if another threshold is met the
        // dialog reopens for it, otherwise nothing is shown.
        mRewardDialog.SetActive(false);
       
        //check other reward
        ShowRewardDialog();
    }

    void OnDestroy()
    {
        // On destroy the dialog is left shrunk and inactive, the same state ShowRewardDialog
        // starts from.
        CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
        CalcManager.mCalcVector3.z = 1;
        mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
        mRewardDialog.SetActive(false);

    }

    /// <summary>
    /// もう取った報酬かどうか
    /// </summary>
    public static bool IsAlreadyGetReward(int _no)
    {
        // A missing key reads as 0, so only a stored 1 counts as claimed.
        return PlayerPrefs.GetInt(PREF_REWARD_GET + _no) == 1;
    }

    void GetRewardFlg(int _no)
    {
        // Saved at once, so the claim is written out now rather than waiting for a later save.
        PlayerPrefs.SetInt(PREF_REWARD_GET + _no,1);
        PlayerPrefs.Save();
    }

    public static void DataReset()
    {
        return;
    }
}
