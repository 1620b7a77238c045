/*
 * Fails the stage if a glue stick falls or drops before the wall has registered a hit. Each frame,
 * a stick that goes down after a wall hit is recorded in glueStickClear and never checked again. A
 * stick that goes down earlier sets isStageOnceFailed, and keeps setting it every frame.
 */
using UnityEngine;

/// <summary>
/// 壁に当たる前にスティックのりが倒れた場合は失敗にする
/// </summary>
public class Stage_ReclectFallGlueStick : MonoBehaviour
{
    /// <summary>
    /// 壁
    /// </summary>
    [Header("壁")]
    [SerializeField] private ChallengeHitCheck wall = default;

    /// <summary>
    /// スティックのり
    /// </summary>
    [Header("スティックのり")]
    [SerializeField] private ChallengeObj[] glueStick = default;

    private ChallengeObj[] glueStickClear;

    void Awake()
    {
        // Parallel to glueStick; a null slot means that stick has not been cleared yet.
        glueStickClear = new ChallengeObj[glueStick.Length];
    }

    void Update()
    {
        for(int i = 0; i < glueStick.Length; i++)
        {
            if (glueStickClear[i] == null)
            {
                if (glueStick[i].IsFall() || glueStick[i].IsDrop())
                {
                    if (wall.GetHitCnt() > 0)
                    {
                        glueStickClear[i] = glueStick[i];
                    }
                    else if (glueStickClear[i] == null)
                    {
                        Scene_Challenge.isStageOnceFailed = true;
                    }
                }
            }
        }
    }

}
