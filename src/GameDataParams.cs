/*
 * Static tuning data: desk, grip, rarity and trail enums, fixed limits, per-area CPU settings,
 * unlock thresholds, and a 51-entry racket table read by index. The per-area strength list repeats
 * each strength five times, so areas 0–4 get value 0 and areas 5–9 get value 1. Its length is five
 * times GIVE_UP_NOW's integer value, so GIVE_UP_NOW itself is never listed. The CPU racket list
 * maps area n to racket n, for areas 0–44.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ゲームの調整値とラケットのデータ
/// </summary>
public static class GameDataParams
{
	public enum DeskType
	{
		NORMAL,
		SCIENCE,
		CRAFT,
		PINGPONG_TABLE,
	}

	public enum GripType
	{
		SHAKE_HAND,
		PEN_HOLDER,
	}

	public enum Rarity
	{
		NORMAL,
		RARE,
		SUPER_RARE,
	}

	/// <summary>ボールの軌跡の色(Trail_番号のリソース)</summary>
	public enum BallTrailColorType
	{
		COLOR_0,
		COLOR_1,
		COLOR_2,
	}

	/// <summary>
	/// ラケット1本分のデータ。配列はラケットの色(RACKET_COLOR_TYPE)ごと。
	/// </summary>
	public class RacketData
	{
		public string name;
		public string message;
		public Rarity rarity;
		public float[] power;
		public float[] control;
		public GripType gripType;
		/// <summary>
		/// Defaults the constructor leaves alone: hit effect "0", zero offsets and angles, unit
		/// select scale, and trail colours 0, 1, 2 in order.
		/// </summary>
		public string hitEffect = "0";
		public int seType;
		public float offsetY;
		public Vector3 selectOffset = Vector3.zero;
		public Vector3 selectScale = Vector3.one;
		public Vector3 eulerAngles = Vector3.zero;
		public Vector3 buttonOffset = Vector3.zero;
		public BallTrailColorType[] ballTrailColor = { BallTrailColorType.COLOR_0, BallTrailColorType.COLOR_1, BallTrailColorType.COLOR_2 };

		/// <summary>
		/// Each racket starts with the same power and control for all three colours, and with its
		/// message equal to its name. Any field can be changed after construction.
		/// </summary>
		public RacketData(string _name, Rarity _rarity, float _power, float _control, GripType _gripType, int _seType)
		{
			name = _name;
			message = _name;
			rarity = _rarity;
			power = new float[] { _power, _power, _power };
			control = new float[] { _control, _control, _control };
			gripType = _gripType;
			seType = _seType;
		}
	}

	/// <summary>一人用の机の種類数(Desk_single_番号)</summary>
	public const int AREA_NUM = 4;
	/// <summary>対戦用の机の種類数(Desk_番号)</summary>
	public const int DESK_NUM = 4;
	public const float BGM_VOLUME = 0.5f;
	public const int MAX_HAVE_POINT = 999999;
	public const int MAX_SINGLE_AREA_NUM = 999;
	public const int VIDEO_AD_POINT = 100;
	public const string SOUND_ON_TEX_NAME = "btn_sound_on";
	public const string SOUND_OFF_TEX_NAME = "btn_sound_off";
	public const int MAX_HOLE_NUM = 18;
	/// <summary>
	/// The index is the selection number: 0 plays 9 holes and 1 plays 18, the same as MAX_HOLE_NUM.
	/// </summary>
	private static readonly int[] PLAY_HOLE_NUM = { 9, 18 };

	/// <summary>一人用のエリアごとのCPUの強さ(5エリアごとに一段階上がる)</summary>
	public static readonly CpuArtificialIntelligence.AiStrength[] arraySingleAreaAiStrength =
		Enumerable.Range(0, 5 * (int)CpuArtificialIntelligence.AiStrength.GIVE_UP_NOW).Select(i => (CpuArtificialIntelligence.AiStrength)(i / 5)).ToArray();

	/// <summary>一人用のエリアごとにCPUが使うラケット番号</summary>
	public static readonly int[] arraySingleModeCpuUseRacket = Enumerable.Range(0, 45).ToArray();

	/// <summary>通信対戦の勝利数で解放されるラケット(ラケット番号, 必要勝利数)</summary>
	public static readonly Dictionary<int, int> RACKET_UNLOCK_NEED_NUM = new Dictionary<int, int>
	{
		{ 45, 3 },
		{ 46, 5 },
		{ 47, 10 },
		{ 48, 20 },
	};

	/// <summary>
	/// The index is the racket number. Entries 0–19 are NORMAL with power 1.00 and control 10;
	/// 20–34 are RARE with 1.10 and 15; 35–44 are SUPER_RARE with 1.20 and 20; 45–48 are RARE and
	/// 49–50 SUPER_RARE. Indices 45–48 are the keys of RACKET_UNLOCK_NEED_NUM. The last argument
	/// cycles 0 to 4 through the table, and every fourth entry (names 4, 8 … 48) uses PEN_HOLDER.
	/// </summary>
	private static readonly RacketData[] arrayRacketData =
	{
		new RacketData("球拍1", Rarity.NORMAL, 1.00f, 10f, GripType.SHAKE_HAND, 0),
		new RacketData("球拍2", Rarity.NORMAL, 1.00f, 10f, GripType.SHAKE_HAND, 1),
		new RacketData("球拍3", Rarity.NORMAL, 1.00f, 10f, GripType.SHAKE_HAND, 2),
		new RacketData("球拍4", Rarity.NORMAL, 1.00f, 10f, GripType.PEN_HOLDER, 3),
		new RacketData("球拍5", Rarity.NORMAL, 1.00f, 10f, GripType.SHAKE_HAND, 4),
		new RacketData("球拍6", Rarity.NORMAL, 1.00f, 10f, GripType.SHAKE_HAND, 0),
		new RacketData("球拍7", Rarity.NORMAL, 1.00f, 10f, GripType.SHAKE_HAND, 1),
		new RacketData("球拍8", Rarity.NORMAL, 1.00f, 10f, GripType.PEN_HOLDER, 2),
		new RacketData("球拍9", Rarity.NORMAL, 1.00f, 10f, GripType.SHAKE_HAND, 3),
		new RacketData("球拍10", Rarity.NORMAL, 1.00f, 10f, GripType.SHAKE_HAND, 4),
		new RacketData("球拍11", Rarity.NORMAL, 1.00f, 10f, GripType.SHAKE_HAND, 0),
		new RacketData("球拍12", Rarity.NORMAL, 1.00f, 10f, GripType.PEN_HOLDER, 1),
		new RacketData("球拍13", Rarity.NORMAL, 1.00f, 10f, GripType.SHAKE_HAND, 2),
		new RacketData("球拍14", Rarity.NORMAL, 1.00f, 10f, GripType.SHAKE_HAND, 3),
		new RacketData("球拍15", Rarity.NORMAL, 1.00f, 10f, GripType.SHAKE_HAND, 4),
		new RacketData("球拍16", Rarity.NORMAL, 1.00f, 10f, GripType.PEN_HOLDER, 0),
		new RacketData("球拍17", Rarity.NORMAL, 1.00f, 10f, GripType.SHAKE_HAND, 1),
		new RacketData("球拍18", Rarity.NORMAL, 1.00f, 10f, GripType.SHAKE_HAND, 2),
		new RacketData("球拍19", Rarity.NORMAL, 1.00f, 10f, GripType.SHAKE_HAND, 3),
		new RacketData("球拍20", Rarity.NORMAL, 1.00f, 10f, GripType.PEN_HOLDER, 4),
		new RacketData("球拍21", Rarity.RARE, 1.10f, 15f, GripType.SHAKE_HAND, 0),
		new RacketData("球拍22", Rarity.RARE, 1.10f, 15f, GripType.SHAKE_HAND, 1),
		new RacketData("球拍23", Rarity.RARE, 1.10f, 15f, GripType.SHAKE_HAND, 2),
		new RacketData("球拍24", Rarity.RARE, 1.10f, 15f, GripType.PEN_HOLDER, 3),
		new RacketData("球拍25", Rarity.RARE, 1.10f, 15f, GripType.SHAKE_HAND, 4),
		new RacketData("球拍26", Rarity.RARE, 1.10f, 15f, GripType.SHAKE_HAND, 0),
		new RacketData("球拍27", Rarity.RARE, 1.10f, 15f, GripType.SHAKE_HAND, 1),
		new RacketData("球拍28", Rarity.RARE, 1.10f, 15f, GripType.PEN_HOLDER, 2),
		new RacketData("球拍29", Rarity.RARE, 1.10f, 15f, GripType.SHAKE_HAND, 3),
		new RacketData("球拍30", Rarity.RARE, 1.10f, 15f, GripType.SHAKE_HAND, 4),
		new RacketData("球拍31", Rarity.RARE, 1.10f, 15f, GripType.SHAKE_HAND, 0),
		new RacketData("球拍32", Rarity.RARE, 1.10f, 15f, GripType.PEN_HOLDER, 1),
		new RacketData("球拍33", Rarity.RARE, 1.10f, 15f, GripType.SHAKE_HAND, 2),
		new RacketData("球拍34", Rarity.RARE, 1.10f, 15f, GripType.SHAKE_HAND, 3),
		new RacketData("球拍35", Rarity.RARE, 1.10f, 15f, GripType.SHAKE_HAND, 4),
		new RacketData("球拍36", Rarity.SUPER_RARE, 1.20f, 20f, GripType.PEN_HOLDER, 0),
		new RacketData("球拍37", Rarity.SUPER_RARE, 1.20f, 20f, GripType.SHAKE_HAND, 1),
		new RacketData("球拍38", Rarity.SUPER_RARE, 1.20f, 20f, GripType.SHAKE_HAND, 2),
		new RacketData("球拍39", Rarity.SUPER_RARE, 1.20f, 20f, GripType.SHAKE_HAND, 3),
		new RacketData("球拍40", Rarity.SUPER_RARE, 1.20f, 20f, GripType.PEN_HOLDER, 4),
		new RacketData("球拍41", Rarity.SUPER_RARE, 1.20f, 20f, GripType.SHAKE_HAND, 0),
		new RacketData("球拍42", Rarity.SUPER_RARE, 1.20f, 20f, GripType.SHAKE_HAND, 1),
		new RacketData("球拍43", Rarity.SUPER_RARE, 1.20f, 20f, GripType.SHAKE_HAND, 2),
		new RacketData("球拍44", Rarity.SUPER_RARE, 1.20f, 20f, GripType.PEN_HOLDER, 3),
		new RacketData("球拍45", Rarity.SUPER_RARE, 1.20f, 20f, GripType.SHAKE_HAND, 4),
		new RacketData("球拍46", Rarity.RARE, 1.10f, 15f, GripType.SHAKE_HAND, 0),
		new RacketData("球拍47", Rarity.RARE, 1.10f, 15f, GripType.SHAKE_HAND, 1),
		new RacketData("球拍48", Rarity.RARE, 1.10f, 15f, GripType.PEN_HOLDER, 2),
		new RacketData("球拍49", Rarity.RARE, 1.10f, 15f, GripType.SHAKE_HAND, 3),
		new RacketData("球拍50", Rarity.SUPER_RARE, 1.20f, 20f, GripType.SHAKE_HAND, 4),
		new RacketData("球拍51", Rarity.SUPER_RARE, 1.20f, 20f, GripType.SHAKE_HAND, 0),
	};

	public static int GetRacketNum()
	{
		// Returns 51 for the table as written; valid indices are 0 to this value minus one.
		return arrayRacketData.Length;
	}

	public static RacketData GetRacketData(int _no)
	{
		// There is no range check: an index outside 0 to GetRacketNum() − 1 throws
		// IndexOutOfRangeException.
		return arrayRacketData[_no];
	}

	public static int GetPlayHoleNum(int _selectNo)
	{
		// Only 0 and 1 are valid selections; any other value throws.
		return PLAY_HOLE_NUM[_selectNo];
	}
}
