/*
 * Fails the stage when erasers fall out of order: each frame, any eraser that has fallen while the
 * one listed before it hasn't sets the shared stage-failed flag.
 */
using UnityEngine;

/// <summary>
/// 消しゴム右から左に順次落下スクリプト
/// </summary>
public class Stage_EraserFallFromRightToLeft : MonoBehaviour {
    [SerializeField]
    [Header("消しゴムリスト")]
    private ChallengeObj[] eraseList;

    public Stage_EraserFallFromRightToLeft() { }

    void Update() {
        for (int i = 1; i < eraseList.Length; i++) {
            if (!eraseList[i - 1].IsFall() && eraseList[i].IsFall()) {
                Scene_Challenge.isStageOnceFailed = true;
            }
        }
    }


}
