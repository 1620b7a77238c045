/*
 * Online matchmaking. Matching waits ACCESS_TIME seconds, saves the player's record under this
 * device's ID through OnlineServer, and asks for a rival. Any rival found is copied into rivalData
 * before the result is reported.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 通信対戦のサーバーとのやりとり。自分の記録を送り、対戦相手の記録をもらう。
/// </summary>
public class NiftyNetwork : SingletonCustom<NiftyNetwork>
{
	private const string PREF_ONLINE_ID = "PREF_ONLINE_ID";
	private const float ACCESS_TIME = 1.0f;

	/// <summary>
	/// サーバーに置くプレイヤーの記録
	/// </summary>
	public class UserData
	{
		public string name;
		public int battleWin;
		public int battleLose;
		public int color;
		public int kindPen;
		public int tactics;
		public int achieve;
	}

	public UserData myData = new UserData();
	public UserData rivalData = new UserData();
	/// <summary>通信中にネイティブ広告を出すか</summary>
	public bool popNaiveAd = true;

	/// <summary>
	/// この端末のID。初回に作って保存する。
	/// </summary>
	private string GetMyId()
	{
		string id = PlayerPrefs.GetString(PREF_ONLINE_ID, string.Empty);
		if (string.IsNullOrEmpty(id))
		{
			// Format "N" gives 32 hex digits without hyphens. Saving at once keeps the same ID on
			// later runs.
			id = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(PREF_ONLINE_ID, id);
			PlayerPrefs.Save();
		}
		return id;
	}

	/// <summary>
	/// 自分の記録を送って対戦相手を探す。見つかったかを_callBackで返す。
	/// </summary>
	public void Matching(Action<bool> _callBack)
	{
		StartCoroutine(_Matching(_callBack));
	}

	private IEnumerator _Matching(Action<bool> _callBack)
	{
		yield return new WaitForSeconds(ACCESS_TIME);
		string id = GetMyId();
		OnlineServer.PlayerRecord rival;
		try
		{
			OnlineServer.Save(new OnlineServer.PlayerRecord {
				id = id, name = myData.name, battleWin = myData.battleWin, battleLose = myData.battleLose,
				color = myData.color, kindPen = myData.kindPen, tactics = myData.tactics, achieve = myData.achieve
			});
			rival = OnlineServer.FindRival(id);
		}
		catch (Exception e)
		{
			// サーバーが答えられないときは相手なしとして返す
			Debug.Log("NiftyNetwork: " + e.Message);
			// Any exception from saving or searching is logged and treated as no rival, so
			// _callBack still runs exactly once.
			rival = null;
		}
		// When no rival is found, rivalData keeps whatever it held before.
		if (rival != null)
		{
			rivalData = new UserData {
				name = rival.name, battleWin = rival.battleWin, battleLose = rival.battleLose,
				color = rival.color, kindPen = rival.kindPen, tactics = rival.tactics, achieve = rival.achieve
			};
		}
		_callBack(rival != null);
	}
}
