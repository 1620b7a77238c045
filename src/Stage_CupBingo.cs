/*
 * Each frame, once the ball has stopped or dropped, grades a grid of ChallengeHitCheck cups held
 * as bingoList entries, each with a bingo array. A line of three cups hit clears the stage.
 * Otherwise the remaining stock sets how strict the check is, and the result is written to the
 * Scene_Challenge flags. bingoCnt is a shared scratch counter reset before each line.
 */
using UnityEngine;

/// <summary>
/// ビンゴカップ
/// </summary>
public class Stage_CupBingo : MonoBehaviour {

	/// <summary>
	/// カップビンゴ構造体
	/// </summary>
	[System.Serializable]
	public struct CupBingo{
		/// <summary>
		/// One grid line of cups, indexed as bingoList[entry].bingo[position].
		/// </summary>
		public ChallengeHitCheck[] bingo; 
	}
	/// <summary>
	/// ビンゴリスト
	/// </summary>
	[SerializeField, Header("ビンゴリスト")]
	private CupBingo[] bingoList;

	/// <summary>
	/// ビンゴの横サイズ
	/// </summary>
	[SerializeField, Header("ビンゴ横サイズ")]
	private int BINGO_H_NUM = 3;
	/// <summary>
	/// ビンゴの縦サイズ
	/// </summary>
	[SerializeField, Header("ビンゴ縦サイズ")]
	private int BINGO_V_NUM = 3;

	/// <summary>
	/// ビンゴ計算
	/// </summary>
	private int bingoCnt;

	// ===================================================================

	private void Start () {
		
	}

	/// <summary>
	/// The check repeats every frame while the ball stays stopped or dropped, so the flags are set
	/// again each frame.
	/// </summary>
	private void Update () {

		// ボールが停止または落下していたら
		if(SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStop() || 
			SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsDrop()){

			if(CheckBingo()){
				Scene_Challenge.isStageClear = true;
			}else{
				// With stock 2 or fewer, some line must already have two hits. With stock 3, at
				// least one cup must be hit. With 4 or more, nothing fails here.
				if(SingletonCustom<ChallengePlayerManager>.Instance.GetStockNum() <= 2){
					if(!CheckReach()){
						Scene_Challenge.isStageOnceFailed = true;
					}
				}else if(SingletonCustom<ChallengePlayerManager>.Instance.GetStockNum() <= 3){
					if(!CheckCupIn()){
						Scene_Challenge.isStageOnceFailed = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// ビンゴをしているか
	/// </summary>
	/// <returns><c>true</c> if this instance is check bingo; otherwise, <c>false</c>.</returns>
	private bool CheckBingo(){
		
		// 縦確認
		for (int i = 0; i < BINGO_V_NUM; i++) {
			bingoCnt = 0;
			for(int j = 0; j < BINGO_H_NUM; j++){
				// Walks each bingoList entry across its bingo array, so the first loop checks the
				// lines as stored.
				if(bingoList [i].bingo [j].GetHitCnt() > 0){
					bingoCnt++;
				}
			}
			// The threshold is fixed at 3 hits, not taken from the size fields.
			if(bingoCnt >= 3){
				return true;
			}
		}

		// 横確認
		for (int i = 0; i < BINGO_H_NUM; i++) {
			bingoCnt = 0;
			for(int j = 0; j < BINGO_V_NUM; j++){
				// Swapping the indices checks the same position across every entry, which gives
				// the perpendicular lines.
				if(bingoList [j].bingo [i].GetHitCnt() > 0){
					bingoCnt++;
				}
			}
			if(bingoCnt >= 3){
				return true;
			}
		}

		// 斜め確認（左下）
		bingoCnt = 0;
		for(int i = 0; i < BINGO_V_NUM; i++){
			// The main diagonal, [0][0], [1][1], [2][2].
			if(bingoList [i].bingo [i].GetHitCnt() > 0){
				bingoCnt++;
			}
		}
		if(bingoCnt >= 3){
			return true;
		}
		// 斜め確認（左上）
		bingoCnt = 0;
		for(int i = 0; i < BINGO_V_NUM; i++){
			// With three entries this reads [0][2], [1][1], [2][0].
			if(bingoList [i].bingo [bingoList.Length - 1 - i].GetHitCnt() > 0){
				bingoCnt++;
			}
		}
		if(bingoCnt >= 3){
			return true;
		}

		return false;
	}

	/// <summary>
	/// リーチをしているか
	/// </summary>
	/// <returns><c>true</c> if this instance is check reach; otherwise, <c>false</c>.</returns>
	private bool CheckReach(){

		// 縦確認
		for (int i = 0; i < BINGO_V_NUM; i++) {
			bingoCnt = 0;
			for(int j = 0; j < BINGO_H_NUM; j++){
				if(bingoList [i].bingo [j].GetHitCnt() > 0){
					bingoCnt++;
				}
			}
			// Same line walk as CheckBingo, but two hits on any line count as a reach.
			if(bingoCnt >= 2){
				return true;
			}
		}

		// 横確認
		for (int i = 0; i < BINGO_H_NUM; i++) {
			bingoCnt = 0;
			for(int j = 0; j < BINGO_V_NUM; j++){
				if(bingoList [j].bingo [i].GetHitCnt() > 0){
					bingoCnt++;
				}
			}
			if(bingoCnt >= 2){
				return true;
			}
		}

		// 斜め確認（左下）
		bingoCnt = 0;
		for(int i = 0; i < BINGO_V_NUM; i++){
			if(bingoList [i].bingo [i].GetHitCnt() > 0){
				bingoCnt++;
			}
		}
		if(bingoCnt >= 2){
			return true;
		}
		// 斜め確認（左上）
		bingoCnt = 0;
		for(int i = 0; i < BINGO_V_NUM; i++){
			if(bingoList [i].bingo [bingoList.Length - 1 - i].GetHitCnt() > 0){
				bingoCnt++;
			}
		}
		if(bingoCnt >= 2){
			return true;
		}
		return false;
	}
		
	/// <summary>
	/// カップインしているか
	/// </summary>
	/// <returns><c>true</c> if this instance is check cup in; otherwise, <c>false</c>.</returns>
	private bool CheckCupIn(){
		// Ignores the size fields and scans every cup in every entry, so true means at least one
		// cup has been hit.
		for (int i = 0; i < bingoList.Length; i++) {
			for (int j = 0; j < bingoList[i].bingo.Length; j++) {
				if(bingoList[i].bingo[j].GetHitCnt() > 0){
					return true;
				}
			}
		}
		return false;
	}

}
