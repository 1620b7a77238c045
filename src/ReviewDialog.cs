/*
 * Asks the player for a store rating at set points, using a counter kept in PlayerPrefs across
 * calls to Show. Each Show, when no other dialog is open and no acceptance is stored, raises the
 * counter and opens the prompt if it hits a trigger value. Accepting opens the store page and sets
 * a flag that ends all later prompts; declining only closes the prompt. isOpen reports whether the
 * prompt is showing.
 */
using System;
using UnityEngine;

public class ReviewDialog : MonoBehaviour
{
	private const string SAVE_REVIEW_FLG = "SAVE_REVIEW_FLG";

	private const string SAVE_REVIEW_COUNT = "SAVE_REVIEW_COUNT";

	private const string APPLI_NAME_JP = "课桌乒乓球";

	private const string APPLI_NAME_EN = "TableTennis on Desk";

	private const int FIRST_INTERVAL = 3;

	private const int SECOND_INTERVAL = 10;

	private static bool isOpen;

	public static void Show()
	{
		// Keys are the constant names with 2 appended, such as "SAVE_REVIEW_COUNT2"; once the flag
		// holds 1, counting stops for good.
		if (!SingletonCustom<DM>.Instance.IsOpen() && PlayerPrefs.GetInt("SAVE_REVIEW_FLG" + 2, 0) == 0)
		{
			PlayerPrefs.SetInt("SAVE_REVIEW_COUNT" + 2, PlayerPrefs.GetInt("SAVE_REVIEW_COUNT" + 2) + 1);
			PlayerPrefs.Save();
			// Fires at count 3 and then at every multiple of 10: 3, 10, 20, 30 and so on.
			if (PlayerPrefs.GetInt("SAVE_REVIEW_COUNT" + 2, 0) == 3 || PlayerPrefs.GetInt("SAVE_REVIEW_COUNT" + 2, 0) % 10 == 0)
			{
				ShowDialog();
			}
		}
	}

	private static void ShowDialog()
	{
		string message = "<color=#FFFF00FF>非常感谢您游玩" + Environment.NewLine + "《课桌乒乓球》！</color>" + Environment.NewLine + Environment.NewLine + "如果觉得本游戏" + Environment.NewLine + "还不错的话，" + Environment.NewLine + "能请您给个" + Environment.NewLine + "5☆评价吗？";
		string rateButtonText = string.Empty;
		string laterButtonText = string.Empty;
		// English text and buttons are used when the language check passes, Chinese otherwise;
		// both share the same dialog layout.
		if (Define.IsEnglishLanguage())
		{
			message = "If you enjoy playing TableTennis on Desk," + Environment.NewLine + "please take a moment" + Environment.NewLine + "to rate the app." + Environment.NewLine + "Thank you for your support!";
			rateButtonText = "Rate now";
			laterButtonText = "Not now";
		}
		else
		{
			rateButtonText = "现在去评价";
			laterButtonText = "等会儿";
		}
		SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, message, DM.PARAM_LIST.CHAR_SIZE, 7f, DM.PARAM_LIST.BUTTON_TEXT, DM.List(rateButtonText, laterButtonText), DM.PARAM_LIST.CALL_BACK, DM.List(OpenStore, ReviewLater), DM.PARAM_LIST.BUTTON_CHAR_SIZE, 6f, DM.PARAM_LIST.SHOW_BACK_FADE, true, DM.PARAM_LIST.DIALOG_SIZE_W, 630f, DM.PARAM_LIST.DIALOG_SIZE_H, 500f);
		// Set after OpenDialog and cleared by either button callback.
		isOpen = true;
	}

	private static void OpenStore()
	{
		Application.OpenURL(Define.URL_ANDROID_STORE);
		// Storing this flag is what stops later prompts; choosing later keeps the counter running.
		PlayerPrefs.SetInt("SAVE_REVIEW_FLG" + 2, 1);
		PlayerPrefs.Save();
		isOpen = false;
	}

	private static void ReviewLater()
	{
		isOpen = false;
	}

	public static bool IsOpen()
	{
		return isOpen;
	}
}
