/*
 * Holds app-wide constants for share text and the Android store link, and reports whether the
 * device language is English.
 */
using UnityEngine;

/// <summary>
/// アプリ共通の定数
/// </summary>
public static class Define
{
	/// <summary>シェア文の書き出し</summary>
	public const string SHARE_TEXT = "一起来课桌上打乒乓球吧！\n";
	/// <summary>ストアのURL</summary>
	public const string URL_ANDROID_STORE = "market://details?id=app.desk.tabletennis";

	/// <summary>
	/// 端末の言語が英語か
	/// </summary>
	public static bool IsEnglishLanguage()
	{
		// Only English counts; every other system language returns false.
		return Application.systemLanguage == SystemLanguage.English;
	}
}
