/*
 * Holds one challenge stage's settings, which are set on the prefab, and decides when the stage is
 * cleared. Awake picks a clear-check method from clearType. Update calls that method each frame,
 * unless isNotClearCheckBallMove is set and the ball is in stop-check state. The target-drop,
 * target-fall and contact checks each rebuild clearNeedNumTemp from zero and hand it to
 * CheckClear, which sets Scene_Challenge.isStageClear. The rally check compares the ball's rally
 * count directly instead. GetClearNeedRestNum and GetNowClearNum expose the same tally to other
 * objects.
 */
using UnityEngine;
using System.Collections.Generic;

/**
	@file ChallengeStage.cs
	@brief チャレンジシーンのステージ管理クラス
*/
public class ChallengeStage : MonoBehaviour
{
	// ステージで使用する様々なフラグ
	public int						stockNum;
	public int						limitTime;
	public ChallengeData.PlayType	playType;
	public ChallengeData.ClearType	clearType;

	public CpuArtificialIntelligence.AiStrength	aiStrength;
	public CpuArtificialIntelligence.AiTacticsType	aiTacticsType = CpuArtificialIntelligence.AiTacticsType.RALLY;
	public int						racketNo;
	public int						racketColor;
	public bool						receiveEnableAutoReset;
	public bool 					isSleepCloneBall = true;
	public ChallengeData.ServeType	serveType;
	public string					clearConditions;
	
	public List<ChallengeObj>		objList;				// オブジェクトを参照
	
	public List<ChallengeHitCheck>	hitCheckList;			// 接触判定を参照
	
	public Texture2D				thumbnail;				// サムネイル

	public int						clearNeedNum;			// クリアに必要な数
	/// <summary>
	/// Tally recomputed each frame by the active clear check. RALLY stages never set it, so there
	/// it stays 0.
	/// </summary>
	private int						clearNeedNumTemp;		// クリア数仮保管

	public bool						isJustSameClearNum = false;	// クリアに必要な数になった場合のみクリア扱いにするフラグ
	public bool						isNotClearCheckBallMove = false;		// クリア確認をボールの移動に関係させないフラグ
	public float					stopTimeLimit = 1.0f;				// 停止を検知する時間
	public bool						isCreateCloneBall = false;			// クローンボールを生成するか
	
	public bool						isEnemy = false;				// CPUがいるか
	public int						racketNoEnemy;
	public int						racketColorEnemy;
	public List<ServeMachine>		serveMachineList;
	
	public bool						isStopNotWaitClear = false;	// ボールが止まるのを待たずに終了する
	public bool						isFailureStockNotEnough = false;	// ストックを使用し切ったら失敗
	
	
	// クリア確認ステート
	public delegate void ClearCheckState();
	/// <summary>
	/// Left null when clearType matches no case in Awake, and Update then runs no clear check.
	/// </summary>
	private ClearCheckState clearCheckState;
	
	
	void Awake()
	{
		switch( clearType)
		{
			case ChallengeData.ClearType.TARGET_DROP:
				clearCheckState = CheckTargetDrop;
				break;
				
			case ChallengeData.ClearType.TARGET_FALL:
				clearCheckState = CheckTargetFall;
				break;
				
			case ChallengeData.ClearType.CONTACT_CHECK:
				clearCheckState = CheckContactCheck;
				break;
				
			case ChallengeData.ClearType.RALLY:
				clearCheckState = CheckRally;
				break;
		}
	}
	
	
	void Update()
	{
		if( isNotClearCheckBallMove)
		{
			if( SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStopCheck())
			{
				return;
			}
		}

		// クリアステートが存在する場合
		if( clearCheckState != null)
		{
			// クリアチェック
			clearCheckState();
		}
	}
	
	/**
		@brief 全てのオブジェクトを確認
		@return 停止可能な状態ならtrue
	*/
	public bool IsAllObjStopOrDrop()
	{
		// True when each object is either stopped or dropped. An empty objList gives true.
		for( int i = 0; i < objList.Count; i++)
		{
			if( !objList[i].IsStop() &&
				!objList[i].IsDrop())
			{
				return false;
			}
		}
		return true;
	}
	
	/**
		@brief ターゲット(落下させればクリアのオブジェクト)落下(CLEAR_TYPE_CHECK_TARGET_DROP)の計算処理
	*/
	private void CheckTargetDrop()
	{
		clearNeedNumTemp = 0;
		for( int i = 0; i < objList.Count; i++)
		{
			if( objList[i].tag == "Target")
			{
				if( objList[i].IsDrop())
				{
					clearNeedNumTemp++;
				}
			}
		}
		CheckClear();
	}
	
	/**
	*@brief ターゲット(落下させればクリアのオブジェクト)分散(CLEAR_TYPE_CHECK_TARGET_FALL)の計算処理
	*/
	private void CheckTargetFall()
	{
		clearNeedNumTemp = 0;
		for( int i = 0; i < objList.Count; i++)
		{
			if( objList[i].tag == "Target")
			{
				if( objList[i].IsFall())
				{
					// Each fallen target adds its own GetAddValue rather than 1, so targets can
					// carry different weights.
					clearNeedNumTemp += objList[i].GetAddValue();
				}
			}
		}
		CheckClear();
	}
	
	/**
	*@brief 接触判定チェックの計算処理
	*/
	private void CheckContactCheck()
	{
		clearNeedNumTemp = 0;
		for( int i = 0; i < hitCheckList.Count; i++)
		{
			if( hitCheckList[i].tag == "Target")
			{
				// Sums the hit counts of all hit checks tagged Target.
				clearNeedNumTemp += hitCheckList[i].GetHitCnt();
			}
		}
		CheckClear();
	}
	
	private void CheckRally()
	{
		if( SingletonCustom<ChallengePlayerManager>.Instance.GetBall().GetRallyCnt() >= this.clearNeedNum)
		{
			Scene_Challenge.isStageClear = true;
		}
	}
	
	/// <summary>
	/// With isJustSameClearNum the tally must equal clearNeedNum exactly. For example, with 3
	/// needed, a tally of 4 clears in the normal mode but not in exact mode.
	/// </summary>
	private void CheckClear()
	{		
		// クリアならフラグ
		if( ( clearNeedNumTemp >= clearNeedNum && !isJustSameClearNum) ||
			( clearNeedNumTemp == clearNeedNum && isJustSameClearNum))
		{
			{			
				Scene_Challenge.isStageClear = true;
			}
		}
	}
	
	
	/**
		@brief クリアに必要な残りの数を取得
		@return クリアに必要な残りの数
	*/
	public int GetClearNeedRestNum()
	{
		// Negative when the tally exceeds clearNeedNum. For example, 3 needed with a tally of 5
		// gives -2.
		return clearNeedNum - clearNeedNumTemp;
	}
	
	/**
		@brief クリア対象となった数を取得
		@return クリア対象となった数
	*/
	public int GetNowClearNum()
	{
		return clearNeedNumTemp;
	}
	
	/// <summary>
	/// Linear search by GameObject that returns null when the object is not in objList.
	/// </summary>
	public ChallengeObj GetObj( GameObject _obj)
	{
		for( int i = 0; i < this.objList.Count; i++)
		{
			if( _obj == this.objList[i].gameObject)
			{
				return this.objList[i];
			}
		}
		return null;
	}
	
	/**
		@brief サムネイル取得
		@return サムネイル
	*/
	public Texture2D GetThumbnail()
	{
		return thumbnail;
	}
}
