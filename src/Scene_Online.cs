using UnityEngine;

/// <summary>
/// 通信対戦の画面。自分の記録を送って対戦相手を探し、見つかったら試合へ進む。
/// </summary>
public class Scene_Online : MonoBehaviour
{
	[SerializeField, Header("自分のプロフィール")]
	public OnlineUserData myData;
	[SerializeField, Header("通信中ダイアログ")]
	private OnlineAccessDialog accessDialog;

	void OnEnable()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);

		NiftyNetwork.UserData data = SingletonCustom<NiftyNetwork>.Instance.myData;
		data.name = myData.name;
		data.battleWin = myData.win;
		data.battleLose = myData.lose;
		data.color = myData.penColor;
		data.kindPen = myData.kindPen;
		data.tactics = myData.tactics;
		accessDialog.Show();
		SingletonCustom<NiftyNetwork>.Instance.Matching(Matched);
	}

	private void Matched(bool _isFound)
	{
		accessDialog.Hide();
		if (!_isFound)
		{
			SingletonCustom<DM>.Instance.OpenDialog(
				DM.PARAM_LIST.DIALOG_TEXT, "没有找到对手",
				DM.PARAM_LIST.CALL_BACK, DM.List(ReturnTitle));
			return;
		}
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.NETWORK);
		PlayerPrefs.SetString("PREF_RIVAL_NAME", SingletonCustom<NiftyNetwork>.Instance.rivalData.name);
		PlayerPrefs.Save();
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
	}

	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ReturnTitle();
	}

	private void ReturnTitle()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
	}
}
