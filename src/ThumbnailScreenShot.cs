/*
 * Saves a cropped screenshot when K is pressed. The file name depends on the selected mode and
 * area or desk, with the default name kept for other modes. Listed objects are hidden just before
 * the capture and shown again just after it, through the callback passed to the screenshot
 * manager.
 */
using UnityEngine;

/// <summary>
/// スクリーンショット撮影クラス
/// Kキーで撮影すると、決められた名前にて保存される
/// </summary>
public class ThumbnailScreenShot : MonoBehaviour
{
	[SerializeField,Header("スクショ時に非表示にするオブジェクト")]
	private GameObject [] hideObj = null;
	private string texName = "img_TTOD";

	void OnEnable()
	{
		if( GameSaveData.CheckSelectGameMode( GameSaveData.MainGameMode.SINGLE ) )
		{
			// Evaluated on each enable, so the name follows the current area or desk.
			texName = "single_area_" + SingletonCustom<MainGameManager>.Instance.SingleAreaNum;
		}
		else if( GameSaveData.CheckSelectGameMode( GameSaveData.MainGameMode.MULTI ) )
		{
			texName = "multi_desk_" + GameSaveData.GetSelectDeskNo();
		}
	}

	//-------------------------------------------------------
	// 更新
	//-------------------------------------------------------
	void Update()
	{

		// The crop is 95% of the screen in each direction. On 1920x1080 the x offset is 96 / 2 =
		// 48 and the y offset is 54, so only x is centered, and the size is 1824x1026.
		if( UnityEngine.Input.GetKeyDown( KeyCode.K ) )
		{
			// スクショ処理
			SingletonCustom<ScreenShotManager>.Instance.ScreenShot( ScreenShotBeforeAfter, null,
				(int)( Screen.width - Screen.width * 0.95f ) / 2,
				(int)( Screen.height - Screen.height * 0.95f ),
				(int)( Screen.width * 0.95f ),	// 切り出すスクショの横幅
				(int)( Screen.height * 0.95f ), // 切り出すスクショの縦幅
				texName );
		}
	}

	//-------------------------------------------------------
	// スクショ撮影前後
	//-------------------------------------------------------
	void ScreenShotBeforeAfter( bool _before )
	{
		// 撮影前
		if( _before )
		{
			Debug.Log( "撮影前" );

			// 非表示にするオブジェクトを非表示にする処理へ
			for( int i = 0; i < hideObj.Length; i++ )
			{
				if( hideObj[i] != null )
				{
					// Null entries are skipped. Objects are reactivated afterward regardless of
					// whether they were active before the capture.
					hideObj[i].SetActive( false );
				}
			}
		}
		// 撮影後
		else
		{
			Debug.Log( "撮影後" );

			// 非表示にしたオブジェクトを表示に戻す処理へ
			for( int i = 0; i < hideObj.Length; i++ )
			{
				if( hideObj[i] != null )
				{
					hideObj[i].SetActive( true );
				}
			}
		}
	}
}
