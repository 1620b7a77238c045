/*
 * Builds a share message from the fixed share text, optional extra text and the store URL, then
 * sends it through a LINE message URL or the Twitter class.
 */
using System;
using System.Text;
using UnityEngine;

public class PostShare
{
	public static void ToLINE(string _addText = "")
	{
		string shareText = string.Empty;
		if (_addText != string.Empty)
		{
			// A newline is added only to non-empty extra text, so "Hi" gives SHARE_TEXT + "Hi" +
			// newline + URL, while empty text adds nothing.
			_addText += Environment.NewLine;
		}
		shareText = Define.SHARE_TEXT + _addText + Define.URL_ANDROID_STORE;
		// The text is URL-escaped as UTF-8 before being opened as part of a URL.
		Application.OpenURL("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(shareText, Encoding.UTF8));
	}

	public static void ToTwitter(string _addText = "", string _img_path = "")
	{
		string shareText = string.Empty;
		if (_addText != string.Empty)
		{
			_addText += Environment.NewLine;
		}
		shareText = Define.SHARE_TEXT + _addText + Define.URL_ANDROID_STORE;
		Twitter.Post(shareText, string.Empty, _img_path);
	}
}
