/*
 * Shows a paged help screen. ShowHelp registers CloseHelp with the scene manager, turns the
 * overlay on, and shows page 0 in English or Japanese. ClickHelp hides the current page icon and
 * advances mHelpNo. Past the last page, it hides everything, reports CloseComplete and returns to
 * page 0. mHelpNo indexes both the sprites and mSelectedIconList, so the icon list needs one entry
 * per page.
 */
using UnityEngine;

public class Scene_Help : SingletonCustom<Scene_Help> {
	[SerializeField]
	private Sprite[] helpSpriteJp;
	[SerializeField]
	private Sprite[] helpSpriteEn;
	[SerializeField]
	private SpriteRenderer spriteRenderer;

	[SerializeField]
	private GameObject mSelectedIcon;
	[SerializeField]
	private GameObject[] mSelectedIconList;
	[SerializeField]
	private GameObject mReturnButton;
	[SerializeField]
	public GameObject mBackGround;
	private int mHelpNo;
	public void ShowHelp()
    {
		//シーンマネージャに閉じるときのコールバックを登録
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( this.CloseHelp );
		this.mHelpNo = 0;
		mReturnButton.SetActive(true);
		mBackGround.SetActive(true);
		mSelectedIcon.SetActive(true);
		spriteRenderer.gameObject.SetActive(true);
		// English pages are used when the device language is English or when the localizer's debug
		// flag is set.
		if(Define.IsEnglishLanguage() || tk2dLocalizer.isDebug) {	// 英語表示かどうか
			this.spriteRenderer.sprite = this.helpSpriteEn[mHelpNo];
			mSelectedIconList[mHelpNo].SetActive(true);
		}
		else {
			this.spriteRenderer.sprite = this.helpSpriteJp[this.mHelpNo];
			mSelectedIconList[mHelpNo].SetActive(true);
		}
		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM , true );
    }

	public void ClickCloseHelp()
	{
		this.CloseHelp();
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}
	
	public void ClickHelp()
	{
		mSelectedIconList[mHelpNo].SetActive(false);
		this.mHelpNo++;
		if(Define.IsEnglishLanguage() || tk2dLocalizer.isDebug) {	// 英語表示かどうか
			// Equivalent to mHelpNo < Length. For example, with 3 pages, a click on page 2 makes
			// mHelpNo 3, which fails the test and closes the help.
			if ( this.mHelpNo <= this.helpSpriteEn.Length - 1 ) {
				this.spriteRenderer.sprite = this.helpSpriteEn[mHelpNo];
				mSelectedIconList[mHelpNo].SetActive(true);
			}else{
				this.spriteRenderer.gameObject.SetActive( false );
				mReturnButton.SetActive(false);
				mBackGround.SetActive(false);
				mSelectedIcon.SetActive(false);
				SingletonCustom<SceneManager>.Instance.CloseComplete();
				mHelpNo = 0;
			}
		} else {
			if ( this.mHelpNo <= this.helpSpriteJp.Length - 1 ) {
				this.spriteRenderer.sprite = this.helpSpriteJp[this.mHelpNo];
				mSelectedIconList[mHelpNo].SetActive(true);
			}else{
				this.spriteRenderer.gameObject.SetActive( false );
				mReturnButton.SetActive(false);
				mBackGround.SetActive(false);
				mSelectedIcon.SetActive(false);
				SingletonCustom<SceneManager>.Instance.CloseComplete();
				mHelpNo = 0;
			}
		}
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}
		
	public bool IsShowHelp()
	{
		return this.mBackGround.activeSelf;
	}

	public void CloseHelp( SceneManager.LayerCloseType _closeType = SceneManager.LayerCloseType.NORMAL )
    {
		// Already closed means nothing is done, so a second close cannot report CloseComplete
		// twice.
		if( false == this.spriteRenderer.gameObject.activeSelf ) return;
		this.spriteRenderer.gameObject.SetActive( false );
		mSelectedIconList[mHelpNo].SetActive(false);
		mReturnButton.SetActive(false);
		mBackGround.SetActive(false);
		mSelectedIcon.SetActive(false);
		// During a scene change, the scene manager is not told the layer closed. Any other close
		// reports completion.
		if( _closeType != SceneManager.LayerCloseType.CHANGE_SCENE ) {
			SingletonCustom<SceneManager>.Instance.CloseComplete();
		}
    }
}
