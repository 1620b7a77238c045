/*
 * Lists every unlocked racket-and-colour pair as a button and previews the chosen one through
 * racketSelectManager. In single play the choice is saved and the game moves to area select. In
 * MULTI mode the screen is used twice, first for player 0 and then player 1, each saved under its
 * own number. After the second choice it returns to the multi menu with the desk-select flag set.
 * The back key steps from the second player back to the first before leaving the screen.
 */
using UnityEngine;

/// <summary>
/// ラケット選択画面。持っているラケットを並べ、選んだものを保存して次へ進む。
/// 二人対戦では1P、2Pの順に選ぶ。
/// </summary>
public class Scene_RacketSelect : MonoBehaviourExtension
{
	[SerializeField, Header("ラケット表示")]
	private RacketSelectManager racketSelectManager;
	[SerializeField, Header("ラケットボタンの並びのルート")]
	private Transform listRoot;
	[SerializeField, Header("ラケットボタン")]
	private tk2dButtonController buttonPrefab;
	[SerializeField, Header("選んでいるプレイヤー")]
	private TextMesh playerText;

	private int playerNo;

	private bool IsMulti
	{
		get { return GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.MULTI; }
	}

	void OnEnable()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
		CreateList();
		StartSelect(0);
	}

	/// <summary>
	/// 持っているラケット(色ごと)のボタンを並べる
	/// </summary>
	private void CreateList()
	{
		// OnEnable rebuilds the list on every visit, so the buttons from the previous visit are
		// removed first.
		foreach (Transform child in listRoot)
		{
			Destroy(child.gameObject);
		}
		int count = 0;
		for (int no = 0; no < GameDataParams.GetRacketNum(); no++)
		{
			for (int color = 0; color < (int)GameSaveData.RACKET_COLOR_TYPE.MAX; color++)
			{
				if (!GameSaveData.IsUnlockRacket(no, (GameSaveData.RACKET_COLOR_TYPE)color)) continue;
				tk2dButtonController button = Instantiate(buttonPrefab, listRoot);
				button.name = "Racket" + no + "_" + color;
				// Buttons stack downward 100 units apart in unlock order, so the third unlocked
				// pair sits at y = -200.
				button.transform.localPosition = new Vector3(0f, -100f * count++, 0f);
				button.GetComponentInChildren<TextMesh>().text = GameDataParams.GetRacketData(no).name + "(" + color + ")";
				// Copies are taken because the for-loop variables are shared by every lambda.
				// Capturing them directly would give each button the values left after the loop
				// ended.
				int selectNo = no;
				GameSaveData.RACKET_COLOR_TYPE selectColor = (GameSaveData.RACKET_COLOR_TYPE)color;
				button.AddClickEvent(() => ClickRacket(selectNo, selectColor));
			}
		}
	}

	/// <summary>
	/// _playerNoのプレイヤーの選択を始める。前に選んだラケットから。
	/// </summary>
	private void StartSelect(int _playerNo)
	{
		playerNo = _playerNo;
		// Outside MULTI, the save calls get -1 instead of a player number.
		int savePlayerNo = IsMulti ? playerNo : -1;
		playerText.text = IsMulti ? (playerNo + 1) + "P" : string.Empty;
		racketSelectManager.CreateRacket(GameSaveData.GetSelectRacketNo(savePlayerNo), GameSaveData.GetSelectRacketColor(savePlayerNo));
	}

	public void ClickRacket(int _no, GameSaveData.RACKET_COLOR_TYPE _color)
	{
		if (!IsActive()) return;
		racketSelectManager.CreateRacket(_no, _color);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// 決定。一人用はエリア選択へ、二人対戦は2Pの選択の後に机選択へ。
	/// </summary>
	public void ClickDecide()
	{
		if (!IsActive()) return;
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.DECISION);
		int no = racketSelectManager.GetSelectRacketNo();
		GameSaveData.RACKET_COLOR_TYPE color = racketSelectManager.GetSelectClubColor();
		if (!IsMulti)
		{
			GameSaveData.SetSelectRacketNo(no, color);
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.AREA_SELECT, LoadingManager.FADE_TYPE.OUT);
			return;
		}
		GameSaveData.SetSelectRacketNo(no, color, playerNo);
		if (playerNo == 0)
		{
			StartSelect(1);
			return;
		}
		Scene_MultiMenu.SetDeskSelectFlg(true);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MULTI_MENU, LoadingManager.FADE_TYPE.OUT);
	}

	/// <summary>
	/// 戻る。2Pの選択中なら1Pへ、それ以外は前の画面へ。
	/// </summary>
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		// Neither branch calls CloseComplete, so this callback stays on top and the next back
		// press runs it again, now with playerNo 0.
		if (IsMulti && playerNo == 1)
		{
			StartSelect(0);
			return;
		}
		if (IsMulti)
		{
			Scene_MultiMenu.SetDeskSelectFlg(false);
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MULTI_MENU, LoadingManager.FADE_TYPE.OUT);
			return;
		}
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
	}
}
