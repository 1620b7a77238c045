/*
 * Daily login dialog. Start compares today's yyyyMMdd date with the stored one. On a match it ends
 * at once; otherwise it stores today, shows the dialog and registers a close callback. End hides
 * the dialog, runs the end callback and destroys the object.
 */
using System;
using UnityEngine;

/// <summary>
/// ログインボーナスのダイアログ。その日の最初の起動で出し、閉じたら終了処理を呼んで消える。
/// </summary>
public class RoginBonus : MonoBehaviour
{
	private const string PREF_LAST_LOGIN_DAY = "PREF_LAST_LOGIN_DAY";

	[SerializeField]
	private GameObject dialog;

	private Action callBackEndProcess;
	private bool isShow;

	/// <summary>
	/// This only takes effect if set before End runs; on a repeat day, End runs inside Start.
	/// </summary>
	public void SetCallBackEndProcess(Action _callBack)
	{
		callBackEndProcess = _callBack;
	}

	void Start()
	{
		string today = DateTime.Now.ToString("yyyyMMdd");
		if (PlayerPrefs.GetString(PREF_LAST_LOGIN_DAY, string.Empty) == today)
		{
			End();
			return;
		}
		PlayerPrefs.SetString(PREF_LAST_LOGIN_DAY, today);
		PlayerPrefs.Save();
		dialog.SetActive(true);
		isShow = true;
		// 表示中はいちばん上のレイヤー。戻るキーでも閉じる
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ClickClose();
	}

	public void ClickClose()
	{
		// isShow makes the button and the back key close the dialog only once.
		if (!isShow) return;
		isShow = false;
		SingletonCustom<SceneManager>.Instance.CloseComplete();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		End();
	}

	private void End()
	{
		dialog.SetActive(false);
		if (callBackEndProcess != null)
		{
			callBackEndProcess();
		}
		Destroy(gameObject);
	}
}
