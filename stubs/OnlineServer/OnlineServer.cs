// Stand-in for the online battle's server: it keeps the registered players in a JSON file (the
// setting ONLINE_SERVER_FILE, default online_server.json in the working folder), stores a player's
// record and hands back another registered player as the rival. Rivals are records earlier runs
// or tests registered; none is made up.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

public static class OnlineServer
{
	public class PlayerRecord
	{
		public string id { get; set; }
		public string name { get; set; }
		public int battleWin { get; set; }
		public int battleLose { get; set; }
		public int color { get; set; }
		public int kindPen { get; set; }
		public int tactics { get; set; }
		public int achieve { get; set; }
	}

	static string FilePath
	{
		get { return Environment.GetEnvironmentVariable("ONLINE_SERVER_FILE") ?? "online_server.json"; }
	}

	static List<PlayerRecord> Load()
	{
		// A missing or empty file holds no players.
		string text = File.Exists(FilePath) ? File.ReadAllText(FilePath) : "";
		return text.Trim().Length > 0 ? JsonSerializer.Deserialize<List<PlayerRecord>>(text) : new List<PlayerRecord>();
	}

	/// <summary>Stores the record, replacing the one with the same id.</summary>
	public static void Save(PlayerRecord record)
	{
		var all = Load();
		all.RemoveAll(r => r.id == record.id);
		all.Add(record);
		File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
	}

	/// <summary>Another registered player, picked at random; null when there is none.</summary>
	public static PlayerRecord FindRival(string ownId)
	{
		var others = Load().Where(r => r.id != ownId).ToList();
		return others.Count == 0 ? null : others[UnityEngine.Random.Range(0, others.Count)];
	}
}
