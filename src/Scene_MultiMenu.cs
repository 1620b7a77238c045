/*
 * Runs the multiplayer menu as pages on one sliding strip: scrollObj is moved so the page for the
 * current PageType sits in view, while the title sprite spins and swaps its image. Button handlers
 * check IsActive, write player, CPU, point, set and desk choices to GameSaveData, then switch page
 * or scene. Returning from racket selection reopens the desk page or the game page, depending on a
 * PlayerPrefs flag. Picking a table shows a native ad, and the main game is loaded only from the
 * ad's load callback, after which this menu is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Scene_MultiMenu : MonoBehaviourExtension
{
    private bool areaCreateFlg;

	[SerializeField][Header("スクロールオブジェクト")]
	private GameObject					scrollObj;

	/// <summary>
	/// Indexed by (int)PageType, so the array order must follow the enum order.
	/// </summary>
	[Header("各ページオブジェクト")][SerializeField]
	private GameObject[]				pageObj;

	[SerializeField][Header("ラケットセレクトボタン")]
	private GameObject					racketSelectButton;

	private enum PageType
	{
		MODE_SELECT,
		DOUBLES_TYPE,
		GAME_SELECT,
		DESK_SELECT,
	}
	/// <summary>
	/// Current page; ChangePage and the back handlers keep it in step with the strip position.
	/// </summary>
	private PageType		pageType;

	[Header("ポイント選択フレーム")][SerializeField]
	private Transform		pointSelectFrame;
	
	[SerializeField][Header("ポイントボタンアンカー")]
	private Transform[]		pointButtonAnchor;
	
	[SerializeField][Header("セット選択フレーム")]
	private Transform		setSelectFrame;
	
	[Header("セットボタンアンカー")][SerializeField]
	private Transform[]		setButtonAnchor;

	[SerializeField][Header("ページタイトルスプライト")]
	private tk2dSprite		pageTitleSprite;
	
	[Header("タイトルボタン")][SerializeField]
	private GameObject		titleButton;

	[Header("もどるボタン")][SerializeField]
	private GameObject		backButton;

	/// <summary>
	/// Starts at 0.4 seconds and is counted down each frame in Update until it reaches zero or just
	/// below.
	/// </summary>
	private float			waitTime	= WAIT_TIME;
	/// <summary>
	/// PlayerPrefs key read by IsDeskSelectFlg, stored as 1 for true and 0 for false.
	/// </summary>
	public static string	PREF_IS_DESK_SELECT	= "PREF_IS_DESK_SELECT";
	private static float	WAIT_TIME			= 0.4f;
	
	void OnEnable ()
	{
		// The menu BGM is restarted only when coming back from the main game.
		if(SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.MAIN_GAME))
		{
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true, 0.0f, GameDataParams.BGM_VOLUME, 1.0f);
		}
        OpenLayer();

        AdManager.Instance.ShowFullScreen();
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

		pageType	= PageType.MODE_SELECT;
		// Negating the page's x slides the strip so that page lands at the strip origin; for
		// example, a page at x 1000 puts the strip at -1000.
		scrollObj.transform.SetLocalPositionX(pageObj[(int)pageType].transform.localPosition.x * -1.0f);
		racketSelectButton.SetActive(false);
        StartCoroutine(ChangePageTitle(pageType, 0.0f));
		racketSelectButton.GetComponent<ObjectStress>().enabled	= true;
		titleButton.SetActive(true);
		backButton.SetActive(false);

		// Coming back from racket selection skips mode selection and jumps straight to the desk
		// page or the game page, chosen by the stored flag.
		if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.RACKET_SELECT))
		{
			if (IsDeskSelectFlg())
			{
				pageType	= PageType.DESK_SELECT;
				// Desk 0 is stored as the starting desk choice.
				GameSaveData.SetSelectDeskNo(0, true);
				racketSelectButton.SetActive(false);
			}
			else
			{
				pageType	= PageType.GAME_SELECT;
				racketSelectButton.SetActive(true);
				racketSelectButton.GetComponent<ObjectStress>().ResetScale();
			}

			scrollObj.transform.SetLocalPositionX(pageObj[(int)pageType].transform.localPosition.x * -1.0f);
			StartCoroutine(ChangePageTitle(pageType, 0.0f));
			titleButton.SetActive(false);
			backButton.SetActive(true);
		}
		// Clears any rotation left by a title spin that OnDisable stopped partway.
		pageTitleSprite.transform.SetLocalEulerAngles(0.0f, 0.0f, 0.0f);
	}

    void OnDisable()
    {
        // Stops the slide and spin tweens so they do not keep running while the menu is disabled.
        iTween.Stop(scrollObj);
        iTween.Stop(pageTitleSprite.gameObject);
        StopCoroutine("ChangePageTitle");
	}

	/// <summary>
	/// Called by SceneManager when the current layer closes; it steps back a page unless native ad
	/// slot 0 is showing.
	/// </summary>
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
        if (!AdManager.Instance.IsShowNativeAd(0))
        {
            ReturnScene();
        }
	}



	/// <summary>
	/// レイヤー表示
	/// </summary>
	private void OpenLayer()
	{
		// Registers LayerEnd so that closing the layer acts like a back press.
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}



    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // Resets the shared CalcManager vector's z and sets the default match rules of 3 points
        // and 1 set, the values that point button 0 and set button 0 store.
        CalcManager.mCalcVector3.z = 0.0f;
        areaCreateFlg = true;
		GameSaveData.SetMainGamePointSetting(3);
		GameSaveData.SetMainGameSetSetting(1);
    }

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		if (waitTime > 0.0f)
		{
			waitTime	-= Time.deltaTime;
		}
	}

	/// <summary>
	/// クリックされた
	/// </summary>
	public void ClickTitleButton()
	{
		if(!IsActive())
		{
			return;
		}

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickRacketSelectButton()
	{
		if(!IsActive())
		{
			return;
		}

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.RACKET_SELECT, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// 前のページへ戻る
	/// </summary>
	private void ReturnScene()
	{
		// From the game page, both member counts lead back to mode selection.
		if (pageType == PageType.GAME_SELECT)
		{
			if (GameSaveData.GetMemberNum() == 2)
			{
				pageType	= PageType.MODE_SELECT;
			}
			else
			{
				pageType	= PageType.MODE_SELECT;
			}
		}
		else if (pageType == PageType.DESK_SELECT)
		{
			// From the desk page it leaves for racket selection; pageType stays DESK_SELECT, and
			// ChangePage below still runs.
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.RACKET_SELECT, LoadingManager.FADE_TYPE.OUT);
		}
		else if (pageType == PageType.DOUBLES_TYPE)
		{
			// The doubles page keeps its page, so the calls below only replay the slide and spin.
			pageType	= PageType.DOUBLES_TYPE;
		}
		else if (pageType == PageType.MODE_SELECT)
		{
			// From mode selection the back action leaves for the title scene.
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
		}
		
		ChangePage(pageType);
		RotPageTitleText(pageType);
	}




	/// <summary>
	/// はじめるボタン押した
	/// </summary>
	public void ClickStartButton()
	{
		if(!IsActive())
		{
			return;
		}
        // Only plays the button sound; it changes neither the page nor any saved data.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        return;
	}

	/// <summary>
	/// 一個前のページに戻るボタン押した
	/// </summary>
	public void ClickReturnButton()
	{
		if(!IsActive())
		{
			return;
		}
		// Same page steps as ReturnScene, except that on the mode page nothing leaves the scene
		// and only the slide and spin replay.
		if (pageType == PageType.GAME_SELECT)
		{
			if (GameSaveData.GetMemberNum() == 2)
			{
				pageType	= PageType.MODE_SELECT;
			}
			else
			{
				pageType	= PageType.MODE_SELECT;
			}
		}
		else if (pageType == PageType.DESK_SELECT)
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.RACKET_SELECT, LoadingManager.FADE_TYPE.OUT);
		}
		else if (pageType == PageType.DOUBLES_TYPE)
		{
			pageType	= PageType.DOUBLES_TYPE;
		}
		
		ChangePage(pageType);
        RotPageTitleText(pageType);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

	/// <summary>
	/// ページを変更する
	/// </summary>
	private void ChangePage(PageType _type)
	{
		pageType	= _type;
		// Tweens the strip in 0.3 s with ease-out to the negated x of the target page, the same
		// position OnEnable sets instantly.
		iTween.MoveTo(scrollObj, iTween.Hash(	"x", pageObj[(int)_type].transform.localPosition.x * -1.0f,
		                                     	"time", 0.3f,
												"islocal", true,
		                                     	"easetype", iTween.EaseType.easeOutQuad));

		// The game and doubles pages show the back button, mode selection shows the title button,
		// and the desk page leaves both as they were.
		if (pageType == PageType.GAME_SELECT || pageType == PageType.DOUBLES_TYPE)
		{
			titleButton.SetActive(false);
			backButton.SetActive(true);
		}
		else if (pageType == PageType.MODE_SELECT)
		{
			titleButton.SetActive(true);
			backButton.SetActive(false);
		}
		// Resets the title button's scale to 1 on every page change.
		titleButton.transform.SetLocalScale(1.0f, 1.0f, 1.0f);
	}

	/// <summary>
	/// シングルスボタン押した
	/// </summary>
	public void ClickSinglesButton()
	{
		if(!IsActive())
		{
			return;
		}
		// Hides the doubles page and places the game page at x 1000, so the strip slides to -1000.
		pageObj[(int)PageType.DOUBLES_TYPE].SetActive(false);
		pageObj[(int)PageType.GAME_SELECT].transform.SetLocalPositionX(1000.0f);
		ChangePage(PageType.GAME_SELECT);
		racketSelectButton.SetActive(true);
		RotPageTitleText(PageType.GAME_SELECT);

		// Singles stores 2 members, 2 players and no CPU.
		GameSaveData.SetMemberNum(2, true);
		GameSaveData.SetPlayerNum(2, true);
		GameSaveData.SetCpuNum(0, true);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// ダブルスボタン押した
	/// </summary>
	public void ClickDoublesButton()
	{
	}

	/// <summary>
	/// ふたりで対戦ボタン押した
	/// </summary>
	public void ClickTwoBattleButton()
	{
		if(!IsActive())
		{
			return;
		}
		ChangePage(PageType.GAME_SELECT);
		racketSelectButton.SetActive(true);
		RotPageTitleText(PageType.GAME_SELECT);
		
		// Stores 2 players and 2 CPUs; the member count is left unchanged.
		GameSaveData.SetPlayerNum(2, true);
		GameSaveData.SetCpuNum(2, true);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// よにんでたいせんボタン押した
	/// </summary>
	public void ClickFourBattleButton()
	{
		if(!IsActive())
		{
			return;
		}
		ChangePage(PageType.GAME_SELECT);
		racketSelectButton.SetActive(true);
		RotPageTitleText(PageType.GAME_SELECT);
		
		// Stores 4 players and no CPU.
		GameSaveData.SetPlayerNum(4, true);
		GameSaveData.SetCpuNum(0, true);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// ダブルスで対戦ボタン押した
	/// </summary>
	public void ClickTagBattleButton()
	{
		if(!IsActive())
		{
			return;
		}
		ChangePage(PageType.GAME_SELECT);
		racketSelectButton.SetActive(true);
		RotPageTitleText(PageType.GAME_SELECT);
		
		// Stores the same 2 players and 2 CPUs as ClickTwoBattleButton.
		GameSaveData.SetPlayerNum(2, true);
		GameSaveData.SetCpuNum(2, true);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}



	/// <summary>
	/// ポイント数設定ボタン押した
	/// </summary>
	/// <param name="_no">index</param>
	public void ClickPointButton(int _no)
	{
		if(!IsActive())
		{
			return;
		}
		// The anchor lookup runs first, so a _no outside the anchor array throws before any
		// setting is stored.
		pointSelectFrame.SetLocalPositionX(pointButtonAnchor[_no].localPosition.x);
		// Indexes 0, 1 and 2 map to 3, 5 and 11 points; any other index within the array keeps 3.
		int tmpNum	= 3;
		if (_no == 0)
		{
			tmpNum	= 3;
		}
		else if (_no == 1)
		{
			tmpNum	= 5;
		}
		else if (_no == 2)
		{
			tmpNum	= 11;
		}
		GameSaveData.SetMainGamePointSetting(tmpNum);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	
	
	/// <summary>
	/// セット数選択ボタン押した
	/// </summary>
	/// <param name="_no">index</param>
	public void ClickSetButton(int _no)
	{
		if(!IsActive())
		{
			return;
		}
		setSelectFrame.SetLocalPositionX(setButtonAnchor[_no].localPosition.x);
		// Indexes 0, 1 and 2 map to 1, 3 and 5 sets; any other index within the array keeps 3.
		int tmpNum	= 3;
		if (_no == 0)
		{
			tmpNum	= 1;
		}
		else if (_no == 1)
		{
			tmpNum	= 3;
		}
		else if (_no == 2)
		{
			tmpNum	= 5;
		}
		GameSaveData.SetMainGameSetSetting(tmpNum);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// ページ移動時のページ名前のアニメーション
	/// </summary>
	/// <param name="_page">ページ</param>
	private void RotPageTitleText(PageType _page)
	{
		float tmpAnimeTime	= 0.3f;
		// Spins the title two full turns around x in 0.3 s and swaps the sprite halfway through,
		// at 0.15 s.
		iTween.RotateAdd(pageTitleSprite.gameObject, iTween.Hash(	"x", -720.0f,
		                                                     		"time", tmpAnimeTime,
		                                                     		"islocal", true,
		                                                   		"easetype", iTween.EaseType.linear));
		StartCoroutine(ChangePageTitle(_page, tmpAnimeTime / 2.0f));
	}

	private IEnumerator ChangePageTitle(PageType _page, float _delay)
	{
		yield return new WaitForSeconds(_delay);
		// Each PageType has its own sprite name; a value outside the enum leaves the sprite
		// unchanged.
		switch (_page)
		{
			case PageType.MODE_SELECT:
				pageTitleSprite.SetSprite("mode_select");
				break;
			case PageType.DOUBLES_TYPE:
				pageTitleSprite.SetSprite("doubles_type");
				break;
			case PageType.GAME_SELECT:
				pageTitleSprite.SetSprite("game_select");
				break;
			case PageType.DESK_SELECT:
				pageTitleSprite.SetSprite("desk_select");
				break;
		}
	}



	/// <summary>
	/// リストボタン押した
	/// </summary>
	/// <param name="_no">table index</param>
	public void ClickTableSelectButton(int _no)
	{
		if(!IsActive())
		{
			return;
		}
		
		// Numbers below 100 are stored as the desk; 100 picks a random desk from 0 to 3 because
		// Random.Range excludes its int maximum; above 100 the previous choice is kept.
		if(_no < 100)
		{
			GameSaveData.SetSelectDeskNo(_no, true);
		}
		else if( _no == 100)
		{
			GameSaveData.SetSelectDeskNo(Random.Range(0, 4), true);
		}

		// The main game is not loaded here: StartCallBack runs once the native ad load calls back.
		AdManager.Instance.ShowNativeAd(0, true);
        AdManager.Instance.NativeLoadStart(StartCallBack);



		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

	}

	private void StartCallBack()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
		if (SingletonCustom<AudioManager>.Instance != null)
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
		// Disabling this object triggers OnDisable, which stops the menu tweens.
		gameObject.SetActive(false);
	}

	public static void SetDeskSelectFlg(bool _value)
	{
		PlayerPrefs.SetInt(PREF_IS_DESK_SELECT, _value ? 1 : 0);
	}
	
	public static bool IsDeskSelectFlg()
	{
		return PlayerPrefs.GetInt(PREF_IS_DESK_SELECT, 0) == 1;
	}
}
