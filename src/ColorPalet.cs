/*
 * Fixed RGB colours with full alpha for debug drawing. They are public static fields, not
 * constants, so any code can reassign them.
 */
using UnityEngine;

/// <summary>
/// デバッグ表示用の色
/// </summary>
public static class ColorPalet
{
	public static Color red = new Color(1f, 0f, 0f);
	public static Color green = new Color(0f, 1f, 0f);
	public static Color blue = new Color(0f, 0f, 1f);
	public static Color cyan = new Color(0f, 1f, 1f);
	public static Color white = new Color(1f, 1f, 1f);
	public static Color lightblue = new Color(0.68f, 0.85f, 0.9f);
	public static Color lightgreen = new Color(0.56f, 0.93f, 0.56f);
}
