/*
 * Captures a given rectangle of the screen through GachaScreenShot and shows the image as a
 * closable layer. ScreenShot lets the caller hide things before the capture and restore them
 * afterwards. The close action it receives runs once when the shown image is closed, whether by
 * the close button, the back key or a scene change.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 画面を撮って保存し、プレビューを出す。保存と表示は GachaScreenShot が行う。
/// </summary>
public class ScreenShotManager : SingletonCustom<ScreenShotManager>
{
	public enum IMAGE_FORMAT_TYPE
	{
		PNG,
		JPEG,
	}

	[SerializeField]
	private GachaScreenShot screenShot;
	[SerializeField]
	private GameObject shareButton;

	private Action mCloseCallBack;

	/// <summary>
	/// 撮影する。_beforeAfter(true)の後に撮り、撮り終わったら_beforeAfter(false)。
	/// ファイル名の[time]は撮影日時になる。
	/// </summary>
	public void ScreenShot(Action<bool> _beforeAfter, Action _close, int _x, int _y, int _w, int _h, string _fileName, IMAGE_FORMAT_TYPE _format = IMAGE_FORMAT_TYPE.PNG)
	{
		mCloseCallBack = _close;
		StartCoroutine(_ScreenShot(_beforeAfter, _x, _y, _w, _h, _fileName, _format));
	}

	private IEnumerator _ScreenShot(Action<bool> _beforeAfter, int _x, int _y, int _w, int _h, string _fileName, IMAGE_FORMAT_TYPE _format)
	{
		_beforeAfter(true);
		screenShot.Initialize();
		screenShot.saveName = _fileName;
		Texture2D tex = new Texture2D(_w, _h, TextureFormat.ARGB32, false);
		// Any format other than JPEG is passed as PNG.
		string path = screenShot.Shot(ref tex, _format == IMAGE_FORMAT_TYPE.JPEG ? "JPEG" : "PNG", _x, _y);
		screenShot.SetTexturePath(path);
		Debug.Log("ScreenShot : " + path);
		// 撮影はフレームの終わりに行われる
		yield return new WaitForEndOfFrame();
		// One more frame passes before _beforeAfter(false), so whatever the caller hid stays
		// hidden through the frame-end capture.
		yield return null;
		_beforeAfter(false);
	}

	/// <summary>
	/// 撮った画像を表示する。_isShareならシェアボタンも出す。
	/// </summary>
	public void ShowScreenShot(bool _isShare = false)
	{
		shareButton.SetActive(_isShare);
		screenShot.Open();
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	public bool IsDialogFlg()
	{
		return screenShot.isOpen();
	}

	public void ClickClose()
	{
		if (!IsDialogFlg()) return;
		CloseScreenShot();
		// Pops the entry that ShowScreenShot pushed, which must still be the top entry.
		SingletonCustom<SceneManager>.Instance.CloseComplete();
	}

	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		// On a scene change SceneManager has already emptied its stack, so only the image is
		// closed. A back-key close goes through ClickClose, which also pops the entry.
		if (_closeType == SceneManager.LayerCloseType.CHANGE_SCENE)
		{
			CloseScreenShot();
			return;
		}
		ClickClose();
	}

	private void CloseScreenShot()
	{
		screenShot.Close();
		if (mCloseCallBack != null)
		{
			Action callBack = mCloseCallBack;
			// Cleared before the call so the action runs at most once per capture, and a new close
			// action set from inside it is kept.
			mCloseCallBack = null;
			callBack();
		}
	}
}
