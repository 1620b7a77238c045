using UnityEngine;

/// <summary>
/// 追加するポイント数を150ポイントにする
/// </summary>
public class Stage_GetPointOneHundredFifty : MonoBehaviour
{
    void Start()
    {
        SingletonCustom<ChallengePlayerManager>.Instance.SetCustomText("合計", "0", "999");

    }

    // Update is called once per frame
    void Update()
    {
        // Clears count for 10 points each, so 15 clears show 150.
        SingletonCustom<ChallengePlayerManager>.Instance.SetCustomText((SingletonCustom<ChallengeStageManager>.Instance.GetStage().GetNowClearNum() * 10).ToString());
    }
}
