/*
 * Drives the online-battle screen. On each enable it loads the player's win and loss counts and
 * racket into myData. When coming back from MAIN_GAME, it also records the result of the match
 * just played and shows the reward dialog. The battle button fills the network profile and starts
 * matching. Matched stores the rival's name and title and moves to MAIN_GAME, which later returns
 * here.
 */
using UnityEngine;

/// <summary>
/// 通信対戦の画面。自分の記録を送って対戦相手を探し、見つかったら試合へ進む。
/// 試合から戻ったら勝敗を数え、報酬と称号を開放する。
/// </summary>
public class Scene_Online : MonoBehaviour
{
	[SerializeField, Header("自分のプロフィール")]
	public OnlineUserData myData;
	[SerializeField, Header("通信中ダイアログ")]
	private OnlineAccessDialog accessDialog;
	[SerializeField, Header("報酬")]
	private OnlineRewardManager rewardManager;

	void OnEnable()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);

		myData.win = OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN);
		myData.lose = OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE);
		myData.kindPen = GameSaveData.GetSelectRacketNo();
		myData.penColor = (int)GameSaveData.GetSelectRacketColor();
		// The previous scene is MAIN_GAME only on the first enable after leaving a match, so each
		// match is counted once.
		if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.MAIN_GAME))
		{
			CountResult();
			rewardManager.ShowRewardDialog();
		}
	}

	/// <summary>
	/// 試合の勝敗を数え、勝利数の称号を開放する
	/// </summary>
	private void CountResult()
	{
		OnlineUserData.PlusAchieveInt(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM);
		// The stored counts were read in OnEnable before this, so both the stored value and myData
		// are incremented to keep them equal.
		if (GameSaveData.GetNetworkResult() == MainGameManager.MAIN_PLAYER_RACKET_NO)
		{
			OnlineUserData.PlusAchieveInt(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN);
			myData.win++;
			// From 10 wins on, every win passes the new total to CheckDefaultAchieveWinNum to
			// choose the title to open.
			if (myData.win >= 10)
			{
				OnlineUserData.OpenAchieve(OnlineUserData.CheckDefaultAchieveWinNum(myData.win));
			}
		}
		else
		{
			OnlineUserData.PlusAchieveInt(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE);
			myData.lose++;
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 対戦ボタン。自分の記録を送って相手を探す。
	/// </summary>
	public void ClickBattleButton()
	{
		NiftyNetwork.UserData data = SingletonCustom<NiftyNetwork>.Instance.myData;
		// The profile fields are copied into data before Matching is called, so they are set when
		// matching starts.
		data.name = myData.name;
		data.battleWin = myData.win;
		data.battleLose = myData.lose;
		data.color = myData.penColor;
		data.kindPen = myData.kindPen;
		data.tactics = myData.tactics;
		data.achieve = myData.achieve1;
		accessDialog.Show();
		SingletonCustom<NiftyNetwork>.Instance.Matching(Matched);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_ACCESSS);
	}

	private void Matched(bool _isFound)
	{
		accessDialog.Hide();
		if (!_isFound)
		{
			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "没有找到对手");
			return;
		}
		NiftyNetwork.UserData rival = SingletonCustom<NiftyNetwork>.Instance.rivalData;
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.NETWORK);
		PlayerPrefs.SetString("PREF_RIVAL_NAME", rival.name);
		// The rival's achieve index is looked up in AchiveList, so the stored string is the
		// title's name rather than its number.
		PlayerPrefs.SetString("PREF_RIVAL_ACHIEVE", OnlineUserData.AchiveList[rival.achieve, NetworkFieldList.NAME]);
		PlayerPrefs.Save();
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
	}

	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
	}
}
