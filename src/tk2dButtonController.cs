/*
 * Keeps a list of actions and calls each, in the order added, whenever Click is called.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 押せるスプライト。タップされると登録した処理を順に呼ぶ。
/// </summary>
public class tk2dButtonController : tk2dSpriteController
{
	private readonly List<Action> mClickEvents = new List<Action>();

	public void AddClickEvent(Action _event)
	{
		mClickEvents.Add(_event);
	}

	/// <summary>
	/// タップされた
	/// </summary>
	public void Click()
	{
		// Iterates over a snapshot, so events added during a click do not disturb the loop and
		// first run on the next click.
		foreach (Action clickEvent in mClickEvents.ToArray())
		{
			clickEvent();
		}
	}
}
