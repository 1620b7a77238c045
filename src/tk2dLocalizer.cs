/// <summary>
/// 表示言語の切り替え
/// </summary>
public static class tk2dLocalizer
{
	/// <summary>デバッグ時は英語表示を確認する</summary>
	public static bool isDebug = false;
}
