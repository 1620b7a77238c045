/*
 * Shows an item stock either as a row of marks or, for endless stock, as a single endless mark.
 * SetStockNum builds the row once by cloning a template mark, and UpdateStockNum later only
 * toggles those marks on and off, so it depends on SetStockNum having run first.
 */
using UnityEngine;

public class DisplayStockNum : MonoBehaviour {
	//アイテムストック個数を管理するクラスです。
	[SerializeField][Header("ストックマーク")]		private GameObject	stockMarkRoot			= null;		//ストックマーク用プレハブ
	[SerializeField][Header("無限マーク")]			private GameObject	endlessMark				= null;		//ストック無限用マーク
	private					GameObject[]			stockMarkList			= null;		//ストックマーク一覧
	private					bool					isEndlessStock			= false;	//無限ストック

	//---------------------------+
	// 定数
	//---------------------------+
	private			float	POS_CORR				= -58.0f;		//座標補正値

	//ストックを表示・設定します。
	public void SetStockNum( int _stockNum, bool _endless = false ) {
		//無限ストック状態なら「∞」表示
		if( _stockNum == ChallengeData.ENDLESS_STOCK_NUM || _endless ) {
			isEndlessStock = true;
			endlessMark.SetActive( true );
			return;
		}

		//2個以上あれば表示
		if( _stockNum > 1 ) {
			// One mark fewer than the stock: a stock of 4 gives 3 marks. The template is placed at
			// local x 0, and each copy is spawned on its predecessor and then shifted by −58,
			// giving −58 and −116.
			stockMarkList				= new GameObject[ _stockNum - 1 ];
			stockMarkRoot.transform.SetLocalPositionX( 0.0f );
			stockMarkList[ 0 ]			= stockMarkRoot;
			//ローカル座標でずらして表示する
			for( int i = 1; i < stockMarkList.Length; ++ i ) {
				stockMarkList[ i ]		= Instantiate( stockMarkRoot, stockMarkList[ i - 1 ].transform.position, Quaternion.identity, stockMarkRoot.transform.parent ) as GameObject;
				stockMarkList[ i ].transform.AddLocalPositionX( POS_CORR );
			}

		} else { //それ以外は非表示
			stockMarkRoot.SetActive( false );
		}
	}

	//ストックを更新します。(ボーナスゲーム参加ボタンによって消費されます)
	public void UpdateStockNum( int _stockNum ) {
		//無限用マークが存在しているので無限ストック中は以下処理をスキップします
		if( isEndlessStock ) return;
		//ストック更新
		if( stockMarkList != null ) {
			for( int i = 0; i < stockMarkList.Length; ++ i ) {
				// Mark i stays visible while i < stock − 1, e.g. a stock of 2 leaves only mark 0.
				// A stock of 1 or less left the list null, so nothing changes.
				stockMarkList[ i ].SetActive( i < ( _stockNum - 1 ) );
			}
		}
	}

	//無限ストック中かどうか取得
	public bool IsEndlessStock() {
		return isEndlessStock;
	}
}
