/*
 * Creates the stage prefab chosen by the saved area and stage numbers under stageCreateAnchor, and
 * answers type queries about that stage. CreateStage must run before any other member, because
 * every other member reads challengeStage. It also keeps serveMachineNo, a random index into the
 * stage's serve machines. StartingServeMachine uses that index and then replaces it with a new
 * random pick after the serve.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
	@file ChallengeStageManager.cs
	@brief チャレンジモードのステージ管理クラス
*/
public class ChallengeStageManager : SingletonCustom<ChallengeStageManager>
{
#region SerializeField
	[SerializeField]
	[Header("チャレンジ生成アンカー")]
	private Transform stageCreateAnchor;
#endregion
	private ChallengeStage challengeStage;
	private int serveMachineNo;
	
	/**
		@brief ステージ作成
	*/
	public void CreateStage()
	{
		// Random.Range with int bounds excludes the upper bound, so the pick below is a valid
		// index into serveMachineList.
		challengeStage = Instantiate( SingletonCustom<ChallengeStageData>.Instance.GetStagePrefab(GameSaveData.GetSelectChallengeAreaNo(), GameSaveData.GetSelectChallengeStageNo()), this.stageCreateAnchor.transform.position, Quaternion.identity, stageCreateAnchor) as ChallengeStage;
		// The first machine is picked once the stage and its serve machines exist.
		this.serveMachineNo = Random.Range(0, challengeStage.serveMachineList.Count);
	}
	
	/**
		@brief 全てのオブジェクトを確認
		@return 停止可能な状態ならtrue
	*/
	public bool IsAllObjStopOrDrop()
	{
		for( int i = 0; i < challengeStage.objList.Count; i++)
		{
			if( !challengeStage.objList[i].IsStop() &&
				!challengeStage.objList[i].IsDrop())
			{
				return false;
			}
		}
		return true;
	}
	
	/**
		@brief ステージチャレンジ取得
	*/
	public ChallengeStage GetStage()
	{
		return challengeStage;
	}
	
	/**
		@brief 挑戦タイプの真偽を確認
		@return 引数と一致する挑戦タイプならtrue
	*/
	public bool CheckPlayType(ChallengeData.PlayType _type)
	{
		return challengeStage.playType == _type;
	}
	
	/**
		@brief クリアタイプの真偽を確認
		@return 引数と一致するクリアタイプならtrue
	*/
	public bool CheckClearType(ChallengeData.ClearType _type)
	{
		return challengeStage.clearType == _type;
	}
	
	/**
		@brief サーブタイプの真偽を確認
		@return 引数と一致するサーブタイプならtrue
	*/
	public bool CheckServeType(ChallengeData.ServeType _type)
	{
		return challengeStage.serveType == _type;
	}
	
	public void StartingServeMachine( ChallengeBall _ball)
	{
		_ball.STATE_STANDBY( this.challengeStage.serveMachineList[this.serveMachineNo].transform.position);
		StartCoroutine( _StartingServeMachine( _ball));
	}
	
	public IEnumerator _StartingServeMachine( ChallengeBall _ball)
	{
		// Waits one frame after the ball is placed at the machine, then launches it using the
		// serve the machine computes from the ball's Rigidbody, and picks the next machine at
		// random.
		yield return null;
		_ball.STATE_STOP_CHECK( this.challengeStage.serveMachineList[this.serveMachineNo].SeekServePos( _ball.Rigid), false);
		this.serveMachineNo = Random.Range(0, challengeStage.serveMachineList.Count);
	}
	
	/// <summary>
	/// Reports the current pick, which Init uses for the first standby position. It matches the
	/// machine StartingServeMachine will use until the coroutine picks again.
	/// </summary>
	public Vector3 GetStartingServeMachinePos()
	{
		return this.challengeStage.serveMachineList[this.serveMachineNo].transform.position;
	}
	
	public ChallengeObj GetObj( GameObject _obj)
	{
		return this.challengeStage.GetObj( _obj);
	}
}
