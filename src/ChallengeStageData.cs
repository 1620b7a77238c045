/*
 * Holds an inspector-filled table of challenge stage prefabs grouped by area and returns them by
 * area and stage index; indexes are not range-checked, so out-of-range values throw.
 */
using UnityEngine;

public class ChallengeStageData : SingletonCustom<ChallengeStageData> {
    [Header("チャレンジステージデータ")]
    public AreaList[] stageList;

    public ChallengeStage GetStagePrefab(int _areaNo,int _stageNo) {
        return stageList[_areaNo].stagePrefab[_stageNo];
    }

    public int GetAreaNum() {
        return stageList.Length;
    }

    public int GetStageNum(int _areaNum = 0) {
        return stageList[_areaNum].stagePrefab.Length;
    }

    [System.Serializable]
    public struct AreaList {
        [Header("ステージデータ")]
        public ChallengeStage[] stagePrefab;
    }


} 
