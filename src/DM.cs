/*
 * Modal dialog singleton. OpenDialog reads key/value pairs, sizes and fills the frame, and shows
 * as many buttons as needed. On the first open it registers LayerEnd as the current layer's close
 * callback. ClickButton closes the dialog, reports completion to SceneManager, plays a sound, and
 * only then runs that button's callback, so a callback can open a new dialog.
 */
using System;
using UnityEngine;

/// <summary>
/// ダイアログ管理。OpenDialog(キー, 値, キー, 値, ...) で開き、押したボタンのコールバックを呼ぶ。
/// </summary>
public class DM : SingletonCustom<DM>
{
	public enum PARAM_LIST
	{
		DIALOG_TEXT,		// 本文(string)
		BUTTON_TEXT,		// ボタンの文字(DM.List(string...))
		CALL_BACK,			// ボタンごとの処理(DM.List(Action...))
		SHOW_BACK_FADE,		// 背景を暗くするか(bool)
		DIALOG_SIZE_W,		// 枠の幅(float)
		DIALOG_SIZE_H,		// 枠の高さ(float)
		CHAR_SIZE,			// 本文の文字の大きさ(float)
		BUTTON_CHAR_SIZE,	// ボタンの文字の大きさ(float)
		POS_X,				// 表示位置X(float)
		POS_Y,				// 表示位置Y(float)
		POS_W,				// 表示位置X(画面幅に対する割合)
		POS_H,				// 表示位置Y(画面高さに対する割合)
	}

	private const float DEFAULT_SIZE_W = 600f;
	private const float DEFAULT_SIZE_H = 300f;
	private const float DEFAULT_CHAR_SIZE = 8f;
	private const float DEFAULT_BUTTON_CHAR_SIZE = 8f;

	[SerializeField]
	private GameObject rootDialog;
	[SerializeField]
	private GameObject backFade;
	[SerializeField]
	private tk2dSlicedSprite frame;
	[SerializeField]
	private TextMesh dialogText;
	[SerializeField]
	private tk2dButtonController[] arrayButton;
	[SerializeField]
	private TextMesh[] arrayButtonText;

	private Action[] mCallBacks;
	private bool mIsOpen;

	public static string[] List(params string[] _list) { return _list; }
	public static Action[] List(params Action[] _list) { return _list; }

	void Awake()
	{
		for (int i = 0; i < arrayButton.Length; i++)
		{
			// Copying i gives each handler its own index; capturing the loop variable itself would
			// give every handler the final value.
			int no = i;
			arrayButton[i].AddClickEvent(() => ClickButton(no));
		}
		rootDialog.SetActive(false);
		backFade.SetActive(false);
	}

	public bool IsOpen()
	{
		return mIsOpen;
	}

	/// <summary>
	/// ダイアログを開く。ボタン数はコールバックかボタン文字の多いほう(最低1つ)。
	/// </summary>
	public void OpenDialog(params object[] _args)
	{
		string text = string.Empty;
		string[] buttonText = null;
		Action[] callBacks = new Action[0];
		bool showBackFade = false;
		Vector2 size = new Vector2(DEFAULT_SIZE_W, DEFAULT_SIZE_H);
		float charSize = DEFAULT_CHAR_SIZE;
		float buttonCharSize = DEFAULT_BUTTON_CHAR_SIZE;
		Vector3 pos = Vector3.zero;
		// Pairs are read two at a time. A trailing key without a value is ignored, and a later
		// pair overrides an earlier one with the same key.
		for (int i = 0; i + 1 < _args.Length; i += 2)
		{
			object value = _args[i + 1];
			switch ((PARAM_LIST)_args[i])
			{
				case PARAM_LIST.DIALOG_TEXT: text = (string)value; break;
				case PARAM_LIST.BUTTON_TEXT: buttonText = (string[])value; break;
				case PARAM_LIST.CALL_BACK: callBacks = (Action[])value ?? new Action[0]; break;
				case PARAM_LIST.SHOW_BACK_FADE: showBackFade = (bool)value; break;
				case PARAM_LIST.DIALOG_SIZE_W: size.x = Convert.ToSingle(value); break;
				case PARAM_LIST.DIALOG_SIZE_H: size.y = Convert.ToSingle(value); break;
				case PARAM_LIST.CHAR_SIZE: charSize = Convert.ToSingle(value); break;
				case PARAM_LIST.BUTTON_CHAR_SIZE: buttonCharSize = Convert.ToSingle(value); break;
				case PARAM_LIST.POS_X: pos.x = Convert.ToSingle(value); break;
				case PARAM_LIST.POS_Y: pos.y = Convert.ToSingle(value); break;
				// POS_W and POS_H take a fraction of the screen, with 0.5 at the centre: 0.75 on a
				// 1080-wide screen gives x 270.
				case PARAM_LIST.POS_W: pos.x = (Convert.ToSingle(value) - 0.5f) * Screen.width; break;
				case PARAM_LIST.POS_H: pos.y = (Convert.ToSingle(value) - 0.5f) * Screen.height; break;
			}
		}

		// With no arguments the count is 0, clamped up to 1 button with a single default label.
		// Two callbacks and no labels give 2 buttons with the default pair. Buttons past the end
		// of the label list get empty text.
		int buttonNum = Mathf.Clamp(Mathf.Max(callBacks.Length, buttonText != null ? buttonText.Length : 0), 1, arrayButton.Length);
		if (buttonText == null)
		{
			buttonText = buttonNum == 1 ? List("确定") : List("是", "否");
		}
		mCallBacks = callBacks;

		rootDialog.transform.localPosition = pos;
		frame.dimensions = size;
		dialogText.text = text;
		dialogText.characterSize = charSize;
		for (int i = 0; i < arrayButton.Length; i++)
		{
			arrayButton[i].gameObject.SetActive(i < buttonNum);
			arrayButtonText[i].text = i < buttonText.Length ? buttonText[i] : string.Empty;
			arrayButtonText[i].characterSize = buttonCharSize;
		}
		backFade.SetActive(showBackFade);
		rootDialog.SetActive(true);

		// 戻るキーは最後のボタンと同じ
		if (!mIsOpen)
		{
			// Registering only on the first open keeps a reopen from stacking a second close
			// callback.
			SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
		}
		mIsOpen = true;
	}

	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		// A scene change closes the dialog without running any callback. Any other close acts as a
		// press of the last active button, or index 0 when none is active.
		if (_closeType == SceneManager.LayerCloseType.CHANGE_SCENE)
		{
			Close();
			return;
		}
		ClickButton(Mathf.Max(0, ActiveButtonNum() - 1));
	}

	private int ActiveButtonNum()
	{
		int activeNum = 0;
		for (int i = 0; i < arrayButton.Length; i++)
		{
			if (arrayButton[i].gameObject.activeSelf) activeNum++;
		}
		return activeNum;
	}

	/// <summary>
	/// ボタンが押された。閉じてからそのボタンの処理を呼ぶ。
	/// </summary>
	public void ClickButton(int _no)
	{
		if (!mIsOpen) return;
		// An index with no callback still closes the dialog. mIsOpen is already false when the
		// callback runs, so a dialog it opens registers again.
		Action callBack = _no < mCallBacks.Length ? mCallBacks[_no] : null;
		Close();
		SingletonCustom<SceneManager>.Instance.CloseComplete();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		if (callBack != null)
		{
			callBack();
		}
	}

	private void Close()
	{
		mIsOpen = false;
		rootDialog.SetActive(false);
		backFade.SetActive(false);
	}
}
