/*
 * Runs a memory challenge over a set of hit-check boxes: Start picks three distinct box indices as
 * the correct order, and once the game starts a coroutine flashes those boxes in that order, each
 * with its own sound. The "Target" tag is added box by box, the first pick at Start and the second
 * and third by TargetOrder as the stage's clear count reaches 1 and then 2. Update flags the stage
 * failed as soon as any box still without the tag reports a hit through
 * ChallengeHitCheck.GetHitCnt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 219

public class Judgment : MonoBehaviour
{
    [Header("接触時変更色")]
    [SerializeField]
    private Color CHANGE_COLOR = Color.white;

    [Header("tag変更時、色を変更する")]
    [SerializeField]
    private bool IS_TAG_CHANGE_COLOR;

    /// <summary>
    /// 指定 Box
    /// </summary>
    [SerializeField]
    [Header("色変更オブジェクト")]
    public ChallengeHitCheck[] hitCheckList;

    /// <summary>
    /// 指定 Box 番号
    /// </summary>
    private int[] TargetNo = new int[3];

    /// <summary>
    /// 2解答目の番号
    /// </summary>
    private int SecondQuestion = 1;

    /// <summary>
    /// 3解答目の番号
    /// </summary>
    private int ThirdQuestion = 2;

    /// <summary>
    /// decide color
    /// </summary>
    private Color defColor;

    /// <summary>
    /// numbering array
    /// </summary>
    private int shareRandomBox;

    /// <summary>
    /// decide target number
    /// </summary>
    private int FirstQuestion;

    /// <summary>
    /// ON/OFF JudgmentColorChange
    /// </summary>
    private bool OrderFlag;

    /// <summary>
    /// １回だけ Order を処理する
    /// </summary>
    private bool OneTurnFlag = true;

    public static int clearNeedNumTemp { get; set; }

    void Start()
    {
        defColor = Color.white;
        shareRandomBox = 0;

        for(shareRandomBox = 0; shareRandomBox < TargetNo.Length; shareRandomBox++)
        {
            do
            {
                // Integer Random.Range excludes its upper bound, so picks run 0 to 7 and
                // hitCheckList needs at least eight entries; the loop re-rolls until Suffer finds
                // no earlier pick with the same value.
                TargetNo[shareRandomBox] = Random.Range(0, 8);
            } while(Suffer(shareRandomBox));

            // FirstQuestion stays 0, so every pass tags the first pick; at Start only that box is
            // a Target.
            hitCheckList[TargetNo[FirstQuestion]].gameObject.tag = "Target";
        }
    }

    void Update()
    {
        // ゲームが開始された
        if(Scene_Challenge.isGameStart && OneTurnFlag == true)
        {
            // フラッシュの順序の処理スタート
            StartCoroutine(FlashingOrder());
            // Cleared right after starting the coroutine, so the flash sequence starts only once.
            OneTurnFlag = false;
        }

        // TAG ターゲットに接触して、失敗判定に追加
        // なおかつ接触しているのは「正しい順番ではない」
        for(int i = 0; i < hitCheckList.Length; i++)
        {
            // A box counts against the player only while it lacks the tag, so hitting a later box
            // in the order before TargetOrder tags it fails the stage; this script only ever sets
            // the flag to true.
            if(hitCheckList[i].GetHitCnt() > 0 && hitCheckList[i].tag != "Target")
            {
                // 失敗にする
                Scene_Challenge.isStageOnceFailed = true;
            }
        }
        TargetOrder();
    }

    /// <summary>
    /// 指定 Box を切り替える
    /// </summary>
    bool Suffer(int _nowNo)
    {
        // 初回はEXIT
        if(_nowNo == 0)
            return false;

        // Compares the newest pick with every earlier one: for picks 3, 5 and then 3 again, the
        // third call returns true and forces another roll.
        for(int i = 0; i < _nowNo; i++)
        {
            if(TargetNo[_nowNo] == TargetNo[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 正解の順番通りにフラッシング
    /// </summary>
    /// <returns></returns>
    public IEnumerator FlashingOrder()
    {
        // Timing is a 0.5 s lead-in, then 1.0 s lit and 0.5 s dark per box, so three boxes finish
        // 5 s after the game starts; defColor is white, so each flashed box returns to white
        // whatever its earlier color.
        yield return new WaitForSeconds(0.5f);

        // The sound index is offset from SE_PIANO_DO by the box index, so box 4 plays the entry
        // four places after it.
        for(int Flash = 0; Flash < TargetNo.Length; Flash++)
        {
            // 正解の順番通りに色を変える
            hitCheckList[TargetNo[Flash]].GetComponent<SpriteRenderer>().color = CHANGE_COLOR;
            // 対象の場所のSEを鳴らしたいです
            SingletonCustom<AudioManager>.Instance.SePlay((AudioManager.SE_INDEX)((int)AudioManager.SE_INDEX.SE_PIANO_DO + TargetNo[Flash]), false, 0.0f, 1.0f, 1.0f);
            // ちょっと待つ
            yield return new WaitForSeconds(1.0f);
            // 色をデフォルトに戻す
            hitCheckList[TargetNo[Flash]].GetComponent<SpriteRenderer>().color = defColor;
            // ちょっと待つ
            yield return new WaitForSeconds(0.5f);
        }
        yield break;
    }

    /// <summary>
    /// 正解の順番が記憶され、タグ付けされます。
    /// </summary>
    public void TargetOrder()
    {
        // クリア数が 1 の時、2解答目の番号をターゲット付けする
        if(SingletonCustom<ChallengeStageManager>.Instance.GetStage().GetNowClearNum() == 1)
            hitCheckList[TargetNo[SecondQuestion]].gameObject.tag = "Target";
        // クリア数が 2 の時、3解答目の番号をターゲット付けする
        if(SingletonCustom<ChallengeStageManager>.Instance.GetStage().GetNowClearNum() == 2)
            hitCheckList[TargetNo[ThirdQuestion]].gameObject.tag = "Target";
    }
}
