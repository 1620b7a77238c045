/*
 * Shows a list row's number; UpdateItem writes the given count as text.
 */
using UnityEngine;

/// <summary>
/// スクロールリストの1行。自分の番号を表示する。
/// </summary>
public class Item : MonoBehaviour
{
	[SerializeField]
	private TextMesh text;

	public void UpdateItem(int _count)
	{
		text.text = _count.ToString();
	}
}
