/*
 * Shows the saved point total as text. When the total changes, the shown number counts toward the
 * new value over several frames instead of jumping to it.
 */
using UnityEngine;

//所持ポイントディスプレイ
public class HavePointDisplay : MonoBehaviour
{
	//所持ぽいんとのそいつ
	[SerializeField][Header( "所持ポイント" )]
	TextMesh havePointText = null;
	[ SerializeField][Header( "追加テキスト" ) ]
	string addText = null;

	//表示ポイント
	int havePoint;
	//一時停止表示ポイント
	int	showHavePoint;
	//更新間隔
	float UPDATE_INTERVAL;
	float updateInterval	= 0.0f;

	//一時停止状態でも更新するか
	bool IS_UN_TIMESCALE = false;

	//起動時
	void OnEnable()
	{
		// Enabling snaps both the shown value and the target to the saved total, so no count-up
		// plays on first display.
		showHavePoint	= havePoint = GameSaveData.GetHavePoint();
		havePointText.text = showHavePoint.ToString() + addText;
	}

	void Update()
	{
		if( showHavePoint != havePoint )
		{
			if( IS_UN_TIMESCALE == true )
			{
				updateInterval -= Time.unscaledDeltaTime;
			}
			else
			{
				updateInterval -= Time.deltaTime;
			}

			{
				// Each frame steps by 9 while the gap is 9 or more, then by 1. Counting from 0 to
				// 20, the text reads 9, 18, 19, 20.
				if( showHavePoint < havePoint )
				{
					if( havePoint - showHavePoint >= 9 )
					{
						showHavePoint += 9;
					}
					else
					{
						showHavePoint ++;
					}
				}
				else
				{
					if( showHavePoint - havePoint >= 9 )
					{
						showHavePoint -= 9;
					}
					else
					{
						showHavePoint --;
					}
				}
				havePointText.text = showHavePoint.ToString() + addText;
			}

		}
	}
	
	//こうしんじかんだきく
	public void UpdateDisplay()
	{
		// Only moves the target; Update does the counting.
		havePoint	= GameSaveData.GetHavePoint();
	}

	//デバッグ用ポイント追加ボタン
	public void ClickDebug()
	{
		GameSaveData.AddHavePoint( 100000 );
		SingletonCustom< DM >.Instance.OpenDialog( new object[]{DM.PARAM_LIST.DIALOG_TEXT , "获得了" + System.Environment.NewLine + "100000P"} );
		UpdateDisplay();
	}
}
