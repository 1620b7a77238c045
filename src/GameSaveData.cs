/*
 * Keeps game settings, menu selections, per-hole scores, battle ranks, racket unlocks, gauge
 * positions, and course-edit and challenge progress in Unity PlayerPrefs. It does so through
 * static get and set pairs, each bound to a fixed key string that is often suffixed with a player,
 * hole, slot, area or label number. Most setters either save at once or take a _save flag so
 * callers can batch writes and save once. Getters fall back to per-key defaults when nothing is
 * stored. Hole scores from SetPlayScore feed SetMatchPlayWin and GetPlayScoreTotal, which
 * DecideBattleRanking turns into ranks read back by GetBattleRanking; hole ranges wrap modulo
 * GameDataParams.MAX_HOLE_NUM.
 */
using UnityEngine;
using System.Globalization;

public class GameSaveData : MonoBehaviour
{
    // --------------------------------------------------
    // 列挙型
    // --------------------------------------------------
    public enum MainGameMode
    {
        /// <summary>
        /// The enums here are stored by their integer value (NETWORK, for example, is stored as 2),
        /// so reordering or inserting members changes what already-saved values mean. SINGLE (0) is
        /// what the mode getters return when nothing is stored.
        /// </summary>
        SINGLE,
        MULTI,
		NETWORK,
		CHALLENGE,
		TUTORIAL,
    }
	// ラケットの色の種類
    public enum RACKET_COLOR_TYPE
    {
		/// <summary>
		/// MAX is not a color but the count of real colors (3), used as the loop bound in
		/// GetUnlockRacketOtherColorNum. Unlock keys embed the member name rather than its number,
		/// so renaming a member detaches already-saved unlock flags.
		/// </summary>
		COLOR_0,
        COLOR_1,
        COLOR_2,
        MAX
    }
    // プレイモードの種類
    public enum PlayMode
    {
        /// <summary>
        /// STROKE (0) is the default for GetSelectPlayMode and CheckSelectPlayMode.
        /// DecideBattleRanking ranks by total score for STROKE and by match-play win balance for
        /// any other value.
        /// </summary>
        STROKE,
        MATCH,
    }
    // コースの種類
    public enum CourseKind
    {
        /// <summary>
        /// Theme (0) is the value GetPlayCourseKind and CheckPlayCourseKind both fall back to when
        /// no kind has been stored.
        /// </summary>
        Theme,
        Edit,
        MyList,
    }
	public enum CharacterType
	{
		/// <summary>
		/// GIRL (0) is what GetSelectCharacter returns when no character has been stored.
		/// </summary>
		GIRL,
		BOY,
        RANDOM,
	}
	// CPU強さの種類
    public enum CpuStrength
    {
        /// <summary>
        /// WEAK (0) is the default used by both GetCpuStrength and CheckCpuStrength, so the two
        /// agree when nothing is stored.
        /// </summary>
        WEAK,
        NORMAL,
        STRONG,
    }
    // 順位
    public struct RankingData
    {
        /// <summary>
        /// playerNo keeps each player's original index while the array is sorted, so ranks can be
        /// written back under that player's key. score is compared ascending, meaning a lower score
        /// ranks higher.
        /// </summary>
        public int playerNo;
        public int score;
    }
	
	// ラケットデータの種類
	public enum RACKET_DATA_IDX
	{
		/// <summary>
		/// NO and COLOR match the order of the two comma-separated fields written by
		/// SetSelectRacketNo: field 0 is the racket number and field 1 is the color.
		/// </summary>
		NO,
		COLOR,
	}

    // ---------------------------------------------
    // クラス定義
    // ---------------------------------------------
    // マッチプレイの勝者を管理する構造体
    struct MatchPlayData
    {
        public int playerNo;
        public int winNum;
    }

    // --------------------------------------------------
    // プライベート変数
    // --------------------------------------------------
    // テンポラリ用
    private static string stringTemp;
    /// <summary>
    /// Scratch array shared by every caller. GetImpactGaugePos overwrites it on each call, so its
    /// contents only reflect the most recent read.
    /// </summary>
    private static string[] stringListTemp;
    /// <summary>
    /// GetImpactGaugePos fills this field and returns it. Vector3 is a struct, so each caller
    /// receives its own copy rather than a reference to this field.
    /// </summary>
    private static Vector3 vec3Temp;
    // バトルの順位テンポラリ用
    private static RankingData[] rankingData;
    /// <summary>
    /// Swap slot for the sort in DecideBattleRanking. The rankingData array itself keeps the last
    /// sorted result until the next call.
    /// </summary>
    private static RankingData rankingDataTemp;

    // プレイしていないスコアの値
    public static int NOT_PLAY_SCORE;

    // --------------------------------------------------
    // プレイスタイル関係
    // --------------------------------------------------
    // メインゲームの種類
    private static readonly string SELECT_MAIN_GAME_MODE = "SELECT_MAIN_GAME_MODE";
    // メインゲームのセットアップモード：ポイント
    private static readonly string MAIN_GAME_POINT_SETTING = "MAIN_GAME_POINT_SETTING";
    // メインゲームのセットアップモード：セット数
    private static readonly string MAIN_GAME_SET_SETTING = "MAIN_GAME_SET_SETTING";
    // ゲームモードの数値
    private static readonly string SELECT_GAME_MODE = "SELECT_GAME_MODE";
    // プレイするコースの種類
    private static readonly string PLAY_COURSE_KIND = "PLAY_COURSE_KIND";
    // シングルプレイの最高到達エリア
    private static readonly string SINGLE_HIGHEST_REACHING_AREA = "SINGLE_HIGHEST_REACHING_AREA";
    // シングルプレイの選択エリア
    private static readonly string SINGLE_SELECT_AREA = "SINGLE_SELECT_AREA";
    // シングルプレイの中断データ
    private static readonly string SINGLE_SUSPEND_DATA = "SINGLE_SUSPEND_DATA";
    // シングルプレイの中断エリア名称
    private static readonly string SINGLE_SUSPEND_AREA_OBJ = "SINGLE_SUSPEND_AREA_OBJ";
    // シングルプレイのビデオ視聴によるコンティニュー回数
    private static readonly string SINGLE_VIDEO_CONTINUE = "SINGLE_VIDEO_CONTINUE";
    // シングルプレイのエリア所持ポイント
    private static readonly string SINGLE_AREA_POINT = "SINGLE_AREA_POINT";
    // メインゲームのチュートリアル
    private static readonly string MAIN_GAME_TUTORIAL = "MAIN_GAME_TUTORIAL";
    // デスクの番号
    private static readonly string SELECT_DESK_NO = "SELECT_DESK_NO";
    // ラケットの番号
    private static readonly string SELECT_RACKET_NO = "SELECT_RACKET_NO";
    // プレイモード
    private static readonly string SELECT_PLAY_MODE = "SELECT_PLAY_MODE";
	// CPU強さ
	private static readonly string CPU_STRENGTH = "CPU_STRENGTH";
    // プレイするホール数
    private static readonly string SELECT_HOLE_NUM = "SELECT_HOLE_NUM";
    // プレイするホールの開始ホール番号
    private static readonly string START_HOLE_NO = "START_HOLE_NO";
    // エリアチケット所持ポイント
    private static readonly string HAVE_POINT = "HAVE_POINT";
    // 各エリアの攻略状況
    private static readonly string CLEAR_AREA_DATA = "CLEAR_AREA_DATA";
    // プレイするプレイヤー総人数
    private static readonly string MEMBER_NUM = "MEMBER_NUM";
    // プレイするプレイヤー数
    private static readonly string PLAYER_NUM = "PLAYER_NUM";
    // プレイするCPU数
    private static readonly string CPU_NUM = "CPU_NUM";
    // プレイヤーがCPUかどうか
    private static readonly string IS_PLAYER_CPU = "IS_PLAYER_CPU";
	// クラブアンロック
	private static readonly string IS_RACKET_UNLOCK = "IS_CLUB_UNLOCK";
    // 各ホールでのプレイヤーのスコア
    private static readonly string PLAY_SCORE = "PLAY_SCORE";
    // 最小スコア
    private static readonly string RECORD_SCORE = "RECORD_SCORE";
    // マッチプレイの各ホールのスコア
    private static readonly string MATCH_PLAY_WIN = "MATCH_PLAY_WIN";
    // バトルの順位
    private static readonly string BATTLE_RANKING = "BATTLE_RANKING";
	
	// インパクトゲージの位置情報
	private static readonly string IMPACT_GAUGE_POS = "IMPACT_GAUGE_POS";

	// コース編集/保存データ
	private static readonly string COURSE_EDIT_DATA = "COURSE_EDIT_DATA";
	// コース編集/保存データ名
	private static readonly string COURSE_EDIT_NAME = "COURSE_EDIT_NAME";
	// コース編集/ネットに登録しているかどうか
	private static readonly string COURSE_EDIT_UPLOAD = "COURSE_EDIT_UPLOAD";
    // コース編集/保存スロットロック
    private static readonly string COURSE_EDIT_SLOT_LOCK = "COURSE_EDIT_SLOT_LOCK";
	// コース編集/現在選択中のCPUマイリストのスタートID
	private static readonly string CURRENT_MYLIST_IDX = "CURRENT_MYLIST_IDX";
	// コース編集/現在選択中の保存スロット番号
	private static readonly string CURRENT_EDIT_IDX = "CURRENT_EDIT_IDX";
    // コース編集/現在選択中の保存ページ番号
    private static readonly string CURRENT_EDIT_PAGE = "CURRENT_EDIT_PAGE";
	// プレイ画面用/プレイする保存データ
	private static readonly string COURSE_EDIT_PLAY = "COURSE_EDIT_PLAY";
	// プレイ画面用/プレイしている保存コースの識別子
	private static readonly string COURSE_EDIT_SELECT_ID = "COURSE_EDIT_SELECT_ID";
	// プレイ画面用/プレイしているコースの名前
	private static readonly string COURSE_EDIT_SELECT_NAME = "COURSE_EDIT_SELECT_NAME";
	// プレイ画面用/保存コースのハイスコア
	private static readonly string COURSE_EDIT_CHALLENGE_HISCORE = "COURSE_EDIT_CHALLENGE_HISCORE";
	// プレイ画面用/保存コースのハイスコアの記録日
	private static readonly string COURSE_EDIT_CHALLENGE_DATE = "COURSE_EDIT_CHALLENGE_DATE";
	// スロット画面用/ランキングを読みにいくかどうか
	private static readonly string COURSE_EDIT_READ_RANKING = "COURSE_EDIT_READ_RANKING";
	// プレイ画面用/スタミナ
	private static readonly string COURSE_EDIT_CHALLENGE_STAMINA = "COURSE_EDIT_CHALLENGE_STAMINA";
	// プレイ画面用/ステージクリア報酬をもらった日にち
	private static readonly string COURSE_EDIT_CHALLENGE_REWARD_DATE = "COURSE_EDIT_CHALLENGE_REWARD_DATE";
	// プレイ画面用：まとめ読み込みのインデックス番号
	private static readonly string COURSE_EDIT_MYLIST_IDX = "COURSE_EDIT_MYLIST_IDX";
	// コース編集/上級者向けコースのヘルプ表示
	private static readonly string COURSE_EDIT_HELP_DIALOG = "COURSE_EDIT_HELP_DIALOG";
	// 選択しているキャラクター
	private static readonly string SELECT_CHARACTER = "SELECT_CHARACTER";
	// ガチャプレビューデータ
	private static readonly string GACHA_PREVIEW = "GACHA_PREVIEW";

	// スコア表示用バッティング順序
	private static readonly string DRIVER_BATTING_ORDER = "DRIVER_BATTING_ORDER";

	// チャレンジ/選択しているステージNo
	private static readonly string SELECT_CHALLENGE_STAGE = "SELECT_CHALLENGE_STAGE";
	// チャレンジ/選択しているエリアNo
	private static readonly string SELECT_CHALLENGE_AREA = "SELECT_CHALLENGE_AREA";
	// チャレンジ用/クリアデータ
	private static readonly string CHALLENGE_CLEAR_DATA = "CHALLENGE_CLEAR_DATA";
    // チャレンジ用/エリアクリア報酬取得フラグ
    private static readonly string CHALLENGE_GOT_AREA_CLEAR_REWARD = "CHALLENGE_GOT_AREA_CLEAR_REWARD";

	// ネットバトルリザルト結果
	private static readonly string NETWORK_BATTLE_RESULT = "NETWORK_BATTLE_RESULT";

	// チュートリアルを見たか
	public static void SetTutorial(bool _flg){
		// The flag is stored as 1 for true and 0 for false under the same key that GetTutorial
		// reads.
		PlayerPrefs.SetInt(MAIN_GAME_TUTORIAL, (_flg == true) ? 1 : 0);
		PlayerPrefs.Save ();
	}
	
	/// <summary>
	/// Returns true when the stored value is 0, which includes a key that was never written, and
	/// false once SetTutorial(true) has been stored. It therefore reports the opposite of the last
	/// flag passed to SetTutorial.
	/// </summary>
	public static bool GetTutorial(){
		if (PlayerPrefs.GetInt(MAIN_GAME_TUTORIAL, 0) == 0) {
			return true;
		}
		return false;
	}
	
    // メインゲームの種類
    public static void SetSelectMainGameMode(MainGameMode _mode)
    {
        PlayerPrefs.SetInt(SELECT_MAIN_GAME_MODE, (int)_mode);
        PlayerPrefs.Save();
    }
    public static MainGameMode GetSelectMainGameMode()
    {
        // Casts whatever int is stored straight to MainGameMode without a range check. An unset
        // key yields SINGLE.
        return (MainGameMode)(PlayerPrefs.GetInt(SELECT_MAIN_GAME_MODE, 0));
    }

    // メインゲームのセットアップモード：ポイント
    public static void SetMainGamePointSetting(int _point_value)
    {
        PlayerPrefs.SetInt(MAIN_GAME_POINT_SETTING, _point_value);
        PlayerPrefs.Save();
    }
    public static int GetMainGamePointSetting()
    {
        return PlayerPrefs.GetInt(MAIN_GAME_POINT_SETTING, 3);
    }

    // メインゲームのセットアップモード：セット数
    public static void SetMainGameSetSetting(int _set_value)
    {
        PlayerPrefs.SetInt(MAIN_GAME_SET_SETTING, _set_value);
        PlayerPrefs.Save();
    }
    public static int GetMainGameSetSetting()
    {
        return PlayerPrefs.GetInt(MAIN_GAME_SET_SETTING, 1);
    }

    // ゲームモードの種類
    public static void SetSelectGameMode(int _no, bool _save = true)
    {
        // This int overload and the MainGameMode overload below write the same key, so an int
        // passed here must follow the MainGameMode numbering.
        PlayerPrefs.SetInt(SELECT_GAME_MODE, _no);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static void SetSelectGameMode(MainGameMode _mode, bool _save = true)
    {
        PlayerPrefs.SetInt(SELECT_GAME_MODE, (int)_mode);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static MainGameMode GetSelectGameMode()
    {
        return (MainGameMode)(PlayerPrefs.GetInt(SELECT_GAME_MODE, 0));
    }
    public static bool IsSingleMode()
    {
        // Reads the SELECT_GAME_MODE key written by SetSelectGameMode. CheckSelectGameMode below
        // reads the separate SELECT_MAIN_GAME_MODE key, so the two checks can give different
        // answers.
        return PlayerPrefs.GetInt(SELECT_GAME_MODE, 0) == (int)MainGameMode.SINGLE;
    }
    // ゲームモードのチェック
    public static bool CheckSelectGameMode(MainGameMode _mode)
    {
        // Compares against the main-mode key written by SetSelectMainGameMode. GetSelectHoleNum
        // uses this check to detect NETWORK play.
        return PlayerPrefs.GetInt(SELECT_MAIN_GAME_MODE, 0) == (int)_mode;
    }
    // シングルプレイかどうか
    public static bool IsSinglePlay()
    {
        // Decided purely by the member total, which defaults to 1, not by any mode key.
        // GetImpactGaugePos uses this result to choose the shared, unsuffixed gauge key.
        return (GetMemberNum() == 1) ? true : false;
    }

    // シングルプレイで選択しているエリア
    public static int GetSelectArea()
    {
        // Areas count from 1 here, so with nothing stored the first area is the one selected.
        return PlayerPrefs.GetInt(SINGLE_SELECT_AREA, 1);
    }
    public static void SetSelectArea(int _area_num)
    {
        PlayerPrefs.SetInt(SINGLE_SELECT_AREA, _area_num);
        PlayerPrefs.Save();
    }
    // シングルプレイのエリア所持ポイント
    public static int GetSingleAreaPoint()
    {
        return PlayerPrefs.GetInt(SINGLE_AREA_POINT, 0);
    }
    public static void SetSingleAreaPoint(int _point)
    {
        PlayerPrefs.SetInt(SINGLE_AREA_POINT, _point);
        PlayerPrefs.Save();
    }
    // シングルプレイの中断データ
    public static string GetSuspendData()
    {
        // Returns an empty string whenever nothing has been stored under this key.
        return PlayerPrefs.GetString(SINGLE_SUSPEND_DATA, string.Empty);
    }
    public static void SetSuspendData(string _suspend_data)
    {
        PlayerPrefs.SetString(SINGLE_SUSPEND_DATA, _suspend_data);
        PlayerPrefs.Save();
    }
    // シングルプレイの中断ビルドオブジェ
    public static string GetSuspendAreaObj()
    {
        return PlayerPrefs.GetString(SINGLE_SUSPEND_AREA_OBJ, string.Empty);
    }
    public static void SetSuspendAreaObj(string _suspend_area_obj)
    {
        PlayerPrefs.SetString(SINGLE_SUSPEND_AREA_OBJ, _suspend_area_obj);
        PlayerPrefs.Save();
    }
    // シングルプレイのビデオ視聴によるコンティニュー回数
    public static int GetVideoContinue()
    {
        return PlayerPrefs.GetInt(SINGLE_VIDEO_CONTINUE, 0);
    }
    public static void SetVideoContinue(int _area_num)
    {
        PlayerPrefs.SetInt(SINGLE_VIDEO_CONTINUE, _area_num);
        PlayerPrefs.Save();
    }

    // プレイするコースの種類
    public static void SetPlayCourseKind(CourseKind _kind, bool _save = true)
    {
        PlayerPrefs.SetInt(PLAY_COURSE_KIND, (int)_kind);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static CourseKind GetPlayCourseKind()
    {
        return (CourseKind)(PlayerPrefs.GetInt(PLAY_COURSE_KIND, (int)CourseKind.Theme));
    }
    // プレイするコースの種類のチェック
    public static bool CheckPlayCourseKind(CourseKind _kind)
    {
        // Uses the same 0 (Theme) fallback as GetPlayCourseKind, so both methods agree when the
        // key is unset.
        return PlayerPrefs.GetInt(PLAY_COURSE_KIND, 0) == (int)_kind;
    }
    
	// デスクの番号
	public static void SetSelectDeskNo(int _no, bool _save = true)
    {
        PlayerPrefs.SetInt(SELECT_DESK_NO, _no);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static int GetSelectDeskNo()
    {
        return PlayerPrefs.GetInt(SELECT_DESK_NO, 0);
    }

    // ラケットの番号
    public static void SetSelectRacketNo(int _no, RACKET_COLOR_TYPE _color, int _playerNo = -1, bool _save = true)
    {
        // Both values are stored as one "number,color" string; racket 4 in COLOR_2, for example,
        // becomes "4,2". A _playerNo of -1 writes the bare key, and any other number is appended
        // to it, as in "SELECT_RACKET_NO1".
        PlayerPrefs.SetString(SELECT_RACKET_NO + (_playerNo != -1 ? _playerNo.ToString() : string.Empty), _no + "," + (int)_color);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static int GetSelectRacketNo(int _playerNo = -1)
    {
        string data = PlayerPrefs.GetString(SELECT_RACKET_NO + (_playerNo != -1 ? _playerNo.ToString() : string.Empty), "0,0");
        // Splits the stored pair and parses field 0. With no stored value, the "0,0" default
        // yields racket 0. Read with the same _playerNo that was used when writing, or a different
        // key is consulted.
        return int.Parse(data.Split(',')[0]);
    }
    public static RACKET_COLOR_TYPE GetSelectRacketColor(int _playerNo = -1)
    {
        string data = PlayerPrefs.GetString(SELECT_RACKET_NO + (_playerNo != -1 ? _playerNo.ToString() : string.Empty), "0,0");
        // Parses field 1 of the same pair and casts it back to RACKET_COLOR_TYPE. The "0,0"
        // default gives COLOR_0.
        return (RACKET_COLOR_TYPE)int.Parse(data.Split(',')[1]);
    }

    // プレイモード
    public static void SetSelectPlayMode(PlayMode _no, bool _save = true)
    {
        PlayerPrefs.SetInt(SELECT_PLAY_MODE, (int)_no);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Writes the same key as the PlayMode overload above, so the int must follow PlayMode
    /// numbering.
    /// </summary>
    public static void SetSelectPlayMode(int _no, bool _save = true)
    {
        PlayerPrefs.SetInt(SELECT_PLAY_MODE, _no);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static int GetSelectPlayMode()
    {
        return PlayerPrefs.GetInt(SELECT_PLAY_MODE, (int)PlayMode.STROKE);
    }
    // プレイモードのチェック
    public static bool CheckSelectPlayMode(PlayMode _mode)
    {
        return PlayerPrefs.GetInt(SELECT_PLAY_MODE, (int)PlayMode.STROKE) == (int)_mode;
    }

    // CPU強さの設定
    public static void SetCpuStrength(int _no, bool _save = true)
    {
        PlayerPrefs.SetInt(CPU_STRENGTH, _no);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Writes the same key as the int overload above; both are read back by GetCpuStrength and
    /// CheckCpuStrength.
    /// </summary>
    public static void SetCpuStrength(CpuStrength _cpustrength, bool _save = true)
    {
        PlayerPrefs.SetInt(CPU_STRENGTH, (int)_cpustrength);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static int GetCpuStrength()
    {
        return PlayerPrefs.GetInt(CPU_STRENGTH, (int)CpuStrength.WEAK);
    }
    // CPU強さのチェック
    public static bool CheckCpuStrength(CpuStrength _cpustrength)
    {
        return PlayerPrefs.GetInt(CPU_STRENGTH, (int)CpuStrength.WEAK) == (int)_cpustrength;
    }

    // プレイするホール数
    public static void SetSelectHoleNum(int _no, bool _save = true)
    {
        PlayerPrefs.SetInt(SELECT_HOLE_NUM, _no);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// With _offset true, returns the raw stored selection index, which defaults to 0. Otherwise,
    /// NETWORK main mode always plays a single hole, and any other mode maps the stored index
    /// through GameDataParams.GetPlayHoleNum to get a hole count.
    /// </summary>
    public static int GetSelectHoleNum(bool _offset = false)
    {
        if (_offset) { return PlayerPrefs.GetInt(SELECT_HOLE_NUM, 0); }
        if (CheckSelectGameMode(MainGameMode.NETWORK))
        {
            return 1;
        }
        return GameDataParams.GetPlayHoleNum(PlayerPrefs.GetInt(SELECT_HOLE_NUM, 0));
    }
	
	// 主人公キャラ選択
	public static void SetSelectCharacter(CharacterType _type, bool _save = true)
    {
        PlayerPrefs.SetInt(SELECT_CHARACTER, (int)_type);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static CharacterType GetSelectCharacter()
    {
        return (CharacterType)(PlayerPrefs.GetInt(SELECT_CHARACTER, 0));
    }
	
    // プレイするホールの開始ホール番号
    public static void SetStartHoleNo(int _no, bool _save = true)
    {
        PlayerPrefs.SetInt(START_HOLE_NO, _no);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static int GetStartHoleNo()
    {
        // Hole numbers run from 0 to MAX_HOLE_NUM - 1, the range that the modulo wraparound in
        // GetEndHoleNo and GetPlayScoreTotal produces.
        return PlayerPrefs.GetInt(START_HOLE_NO, 0);
    }
    public static int GetEndHoleNo()
    {
        // Last hole of the run, wrapping past the final hole. For example, start 7, a 4-hole run
        // and a MAX_HOLE_NUM of 9 give (7 + 4 - 1) % 9 = 1, so holes 7, 8, 0 and 1 are played. In
        // NETWORK mode the hole count is 1, so the end hole equals the start hole.
        return (GetStartHoleNo() + GetSelectHoleNum() - 1) % GameDataParams.MAX_HOLE_NUM;
    }

    // プレイするプレイヤー総数
    public static void SetMemberNum(int _num, bool _save = true)
    {
        PlayerPrefs.SetInt(MEMBER_NUM, _num);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static int GetMemberNum()
    {
        // Defaults to 1, which IsSinglePlay treats as single play. DecideBattleRanking and both
        // forms of GetBattleRanking size their arrays from this value.
        return PlayerPrefs.GetInt(MEMBER_NUM, 1);
    }

    // プレイするプレイヤー数
    public static void SetPlayerNum(int _num, bool _save = true)
    {
        PlayerPrefs.SetInt(PLAYER_NUM, _num);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static int GetPlayerNum(bool _offset = false)
    {
        // _offset subtracts 1 from the stored count, so a stored 2 gives 1. The default when unset
        // is 2.
        if (_offset) { return PlayerPrefs.GetInt(PLAYER_NUM, 2) - 1; } else { return PlayerPrefs.GetInt(PLAYER_NUM, 2); }
    }

    // プレイするCPU数
    public static void SetCpuNum(int _num, bool _save = true)
    {
        PlayerPrefs.SetInt(CPU_NUM, _num);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static int GetCpuNum()
    {
        return PlayerPrefs.GetInt(CPU_NUM, 1);
    }

    // プレイヤーがCPUかどうか
    public static void SetIsPlayerCpu(int _no, bool _flg, bool _save = true)
    {
        // The key is IS_PLAYER_CPU followed by the player number, as in "IS_PLAYER_CPU2". Players
        // that were never set read as not CPU.
        PlayerPrefs.SetInt(IS_PLAYER_CPU + _no, (_flg == true) ? 1 : 0);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    // 指定プレイヤーがCPUかどうか
    public static bool IsPlayerCpu(int _no)
    {
        return (PlayerPrefs.GetInt(IS_PLAYER_CPU + _no, 0) == 1) ? true : false;
    }

    // プレイヤーのスコア
    public static void SetPlayScore(int _holeNo, int _score, int _no = 0, bool _save = true)
    {
        // The key combines hole and player; hole 3 for player 1 is "PLAY_SCORE3_1". The underscore
        // keeps hole 1 player 12 ("PLAY_SCORE1_12") apart from hole 11 player 2
        // ("PLAY_SCORE11_2").
        PlayerPrefs.SetInt(PLAY_SCORE + _holeNo + "_" + _no, _score);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static int GetPlayScore(int _holeNo, int _no = 0)
    {
        // Holes with no stored score read as 0, which SetMatchPlayWin compares as lower than any
        // positive score.
        return PlayerPrefs.GetInt(PLAY_SCORE + _holeNo + "_" + _no, 0);
    }
    // プレイヤーの総獲得スコア
    public static int GetPlayScoreTotal(int _startHoleNo, int _playHoleNo, int _no = 0)
    {
        // 合計スコア
        int totalScore = 0;
        // プレイ中のホール番号
        int holeNo = _startHoleNo;
        // Walks from _startHoleNo through _playHoleNo inclusive, wrapping at MAX_HOLE_NUM. For
        // example, start 8, end 1 and a MAX_HOLE_NUM of 9 sum holes 8, 0 and 1. _playHoleNo must
        // lie in 0 to MAX_HOLE_NUM - 1, or the loop never reaches it.
        while (true)
        {
            // スコアを足していく
            totalScore += PlayerPrefs.GetInt(PLAY_SCORE + holeNo + "_" + _no, 0);
            // The end test comes after the addition, so the end hole is included and a start equal
            // to the end sums exactly one hole.
            if (holeNo == _playHoleNo)
            {
                break;
            }
            holeNo = (holeNo + 1) % GameDataParams.MAX_HOLE_NUM;
        }
        return totalScore;
    }

    // ドライバーのバッティング順序（スコア表示用）
    public static void SetDriverBattingOrder(int _playerNo, int _battingOrder, bool _save = true)
    {
        // One key per player, as in "DRIVER_BATTING_ORDER0". Unset players read 0.
        PlayerPrefs.SetInt(DRIVER_BATTING_ORDER + _playerNo, _battingOrder);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static int GetDriverBattingOrder(int _playerNo)
    {
        return PlayerPrefs.GetInt(DRIVER_BATTING_ORDER + _playerNo, 0);
    }

    // 順位を決める
    public static void DecideBattleRanking(PlayMode _mode)
    {
        // The array is sized from the current member total, so SetMemberNum must already reflect
        // this battle before ranking.
        rankingData = new RankingData[GetMemberNum()];
        for (int i = 0; i < rankingData.Length; i++)
        {
            rankingData[i].playerNo = i;
            // ストロークプレイの場合
            if (_mode == PlayMode.STROKE)
            {
                // Stroke play: players are ranked by their total score over the start-to-end hole
                // run, and the lowest total ranks first.
                rankingData[i].score = GameSaveData.GetPlayScoreTotal(GameSaveData.GetStartHoleNo(), GameSaveData.GetEndHoleNo(), i);
            }
            // マッチプレイの場合
            else
            {
                // Match play: the win balance is negated so that, as with strokes, a smaller value
                // ranks higher; a balance of +2 becomes -2 and sorts before 0.
                rankingData[i].score = -GetMatchPlayResult(GameSaveData.GetMemberNum(), GameSaveData.GetStartHoleNo(), GetEndHoleNo())[i];
            }
        }
        // ソート
        for (int i = 0; i < rankingData.Length; i++)
        {
            // Bubble sort, ascending by score: each pass carries the smallest remaining score down
            // to index i. Only strictly smaller scores swap, so tied players keep their
            // player-number order.
            for (int n = rankingData.Length - 1; n > i ; n--)
            {
                if (rankingData[n].score < rankingData[n - 1].score)
                {
                    rankingDataTemp = rankingData[n];
                    rankingData[n] = rankingData[n - 1];
                    rankingData[n - 1] = rankingDataTemp;
                }
            }
        }
        // 順位を記録する
        for (int i = 0; i < rankingData.Length; i++)
        {
            // Competition ranking: tied scores share the rank of the first player holding that
            // score, and the next distinct score skips ahead. Sorted scores 3, 5, 5, 7 give ranks
            // 1, 2, 2, 4.
            SetBattleRanking(rankingData[i].playerNo, i + 1, false);
            int tempRanking = i;
            for (int n = i + 1; n < rankingData.Length; n++)
            {
                if (rankingData[i].score == rankingData[n].score)
                {
                    SetBattleRanking(rankingData[n].playerNo, tempRanking + 1, false);
                    // Advancing i here makes the outer loop skip the tied players so they are not
                    // re-ranked. Because the array is sorted, ties are adjacent, and comparing
                    // against the advanced i still sees the same score.
                    i++;
                }
            }
        }
        // The ranks were written with _save false and are flushed together here.
        PlayerPrefs.Save();
    }
    public static void SetBattleRanking(int _playerNo, int _ranking, bool _save = true)
    {
        PlayerPrefs.SetInt(BATTLE_RANKING + _playerNo, _ranking);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    // 指定したプレイヤーの順位を取得
    public static int GetBattleRanking(int _playerNo)
    {
        // A player with no stored rank reads as rank 1.
        return PlayerPrefs.GetInt(BATTLE_RANKING + _playerNo, 1);
    }
    // プレイしている全プレイヤーの順位を取得
    public static int[] GetBattleRanking()
    {
        // Only players 0 to GetMemberNum() - 1 are read, so ranks left from an earlier game with
        // more members are ignored.
        int[] ranking = new int[GetMemberNum()];
        for (int i = 0; i < ranking.Length; i++)
        {
            ranking[i] = PlayerPrefs.GetInt(BATTLE_RANKING + i, 1);
        }
        return ranking;
    }
    // 全員が1位（引き分け）かどうか
    public static bool IsDrawBattleRanking()
    {
        int rankingTop = 0;
        foreach (int rank in GetBattleRanking())
        {
            // 1位なら
            if (rank == 1)
            {
                rankingTop++;
            }
        }
        // True only when every member holds rank 1: ranks 1, 1, 1 for three members give true,
        // while 1, 1, 3 give false.
        return rankingTop == GetMemberNum(); 
    }

    // マッチプレイのスコアを記録する
    public static void SetMatchPlayWin(int _holeNo, int _memberNum, bool _save = true)
    {
        // Reads each member's score for this hole from the keys written by SetPlayScore, so those
        // scores must be stored before this call.
        int[] score = new int[_memberNum];
        for (int i = 0; i < _memberNum; i++)
        {
            score[i] = GetPlayScore(_holeNo, i);
        }
        System.Collections.Generic.List<int> winPlayerNo = new System.Collections.Generic.List<int>(); 
        // Player 0 starts as the provisional winner. The loop then keeps every player tied with
        // the lowest score seen so far; scores 4, 3, 3, for example, end with winners 1 and 2.
        winPlayerNo.Add(0);
        for (int i = 1; i < score.Length; i++)
        {
            // 同点なら勝者に加える
            if (score[i] == score[winPlayerNo[0]])
            {
                winPlayerNo.Add(i);
            }
            // より上位があれば更新する
            else if (score[i] < score[winPlayerNo[0]])
            {
                winPlayerNo.Clear();
                winPlayerNo.Add(i);
            }
        }
        // 全員の結果が同じならば引き分け
        if (winPlayerNo.Count == _memberNum)
        {
            // When every member is tied, which includes the single-member case, the hole is stored
            // as an empty string. GetMatchPlayWin returns that as null.
            PlayerPrefs.SetString(MATCH_PLAY_WIN + _holeNo, string.Empty);    // 空文字列に保存（指定のホールが引き分けならば）
        }
        // 勝者が決まっていれば
        else
        {
            string data = string.Empty;
            // Joins the winners with commas and no trailing comma, so winners 1 and 2 become
            // "1,2".
            for (int i = 0; ; i++)
            {
                data += winPlayerNo[i];
                if (i == winPlayerNo.Count - 1) { break; }
                data += ",";
            }
            PlayerPrefs.SetString(MATCH_PLAY_WIN + _holeNo, data);    // 保存
        }
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    // マッチプレイで指定のホールを取得したプレイヤーを取得する
    public static int[] GetMatchPlayWin(int _holeNo)
    {
        // なにも設定されていなければ引き分けなのでnullを返す
        string data = PlayerPrefs.GetString(MATCH_PLAY_WIN + _holeNo, string.Empty);
        // A stored empty string and a missing key both mean a drawn or unrecorded hole.
        if (data == string.Empty)
        {
            return null;
        }
        // 取得したデータを配列型に変換して返す
        string[] dataSet = data.Split(',');
        int[] winPlayerNo = new int[dataSet.Length];
        for (int i = 0; i < winPlayerNo.Length; i++)
        {
            // Parses each comma-separated player number that SetMatchPlayWin stored.
            winPlayerNo[i] = int.Parse(dataSet[i]);
        }
        return winPlayerNo;
    }
    // 該当ホールのマッチプレイの結果一覧を取得する
    public static int[] GetMatchPlayResult(int _memberNum, int _startHoleNo, int _playHoleNo)
    {
        // Holds the running win balance for each player, starting at 0.
        int[] totalWin = new int[_memberNum];
        bool isLose = false;
        MatchPlayData[] dataSet = new MatchPlayData[_memberNum];
        for (int i = 0; i < dataSet.Length; i++)
        {
            dataSet[i].playerNo = i;
        }

        int holeNo = _startHoleNo;
        // Walks holes from _startHoleNo to _playHoleNo inclusive with the same wraparound as
        // GetPlayScoreTotal, and with the same requirement that _playHoleNo be a valid hole
        // number.
        while (true)
        {
            int[] tempData = GameSaveData.GetMatchPlayWin(holeNo);
            // Drawn holes (null) change no one's balance. On a decided hole, each listed winner
            // gains 1 and every other player loses 1. Over holes stored as "0", drawn and "0,1",
            // three players end at 2, 0 and -2.
            if (tempData != null)
            {
                for (int i = 0; i < totalWin.Length; i++)
                {
                    isLose = true;
                    for (int n = 0; n < tempData.Length; n++)
                    {
                        if (tempData[n] == i)
                        {
                            totalWin[i]++;
                            isLose = false;
                        }
                    }
                    if (isLose)
                    {
                        totalWin[i]--;
                    }
                }
            }
            if (holeNo == _playHoleNo)
            {
                break;
            }
            holeNo = (holeNo + 1) % GameDataParams.MAX_HOLE_NUM;
        }
        return totalWin;
    }
    /// <summary>
    /// Result for one player on one hole: 1 if the player is among the winners, -1 if not, and 0 if
    /// the hole was drawn or never recorded.
    /// </summary>
    public static int GetMatchPlayResult(int _playerNo, int _holeNo)
    {
        int[] tempData = GetMatchPlayWin(_holeNo);
        if (tempData != null)
        {
            for (int n = 0; n < tempData.Length; n++)
            {
                if (tempData[n] == _playerNo)
                {
                    return 1;
                }
            }
            return -1;
        }
        return 0;
    }

    // エリアチケット所持ポイント
    public static void SetHavePoint(int _point, bool _save = true)
    {
        // Caps the value at MAX_HAVE_POINT. Values below zero are stored unchanged.
        PlayerPrefs.SetInt(HAVE_POINT, (_point <= GameDataParams.MAX_HAVE_POINT) ? _point : GameDataParams.MAX_HAVE_POINT);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    // エリアチケット所持ポイントに加算
    public static void AddHavePoint(int _point, bool _save = true)
    {
        // Adds to the current balance, which is 0 if unset, and caps the sum at MAX_HAVE_POINT.
        int tempPoint = PlayerPrefs.GetInt(HAVE_POINT, 0) + _point;
        PlayerPrefs.SetInt(HAVE_POINT, (tempPoint <= GameDataParams.MAX_HAVE_POINT) ? tempPoint : GameDataParams.MAX_HAVE_POINT);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    // エリアチケット所持ポイントを減らす
    public static void ReduceHavePoint(int _point, bool _save = true)
    {
        // Subtracts and floors at 0, so spending more than is held leaves 0 rather than a negative
        // balance.
        int tempPoint = PlayerPrefs.GetInt(HAVE_POINT, 0) - _point;
        PlayerPrefs.SetInt(HAVE_POINT, (tempPoint >= 0) ? tempPoint : 0);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static int GetHavePoint()
    {
        return PlayerPrefs.GetInt(HAVE_POINT, 0);
    }
    // シングルプレイの最高到達エリア
    public static void SetHighestReachingArea(int _area_num)
    {
        // Caps the area at MAX_SINGLE_AREA_NUM with no lower bound, and always saves at once.
        if (_area_num > GameDataParams.MAX_SINGLE_AREA_NUM) { _area_num = GameDataParams.MAX_SINGLE_AREA_NUM; }
        PlayerPrefs.SetInt(SINGLE_HIGHEST_REACHING_AREA, _area_num);
        PlayerPrefs.Save();
    }
    public static int GetHighestReachingArea()
    {
        return PlayerPrefs.GetInt(SINGLE_HIGHEST_REACHING_AREA, 0);
    }

    // 各エリアの攻略状況
    public static void SetClearAreaData(int _no, int _data, bool _save = true)
    {
        // One int per area number under keys such as "CLEAR_AREA_DATA3". Areas that were never set
        // read 0.
        PlayerPrefs.SetInt(CLEAR_AREA_DATA + _no, _data);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static int GetClearAreaData(int _no)
    {
        return PlayerPrefs.GetInt(CLEAR_AREA_DATA + _no, 0);
    }

    // 史上最小スコア
    public static void SetRecordScore(int _score, bool _save = true)
    {
        PlayerPrefs.SetInt(RECORD_SCORE, _score);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static int GetRecordScore()
    {
        // With nothing recorded, NOT_PLAY_SCORE is returned, so that value acts as the starting
        // record the first real score must beat in UpdateRecordScore.
        return PlayerPrefs.GetInt(RECORD_SCORE, NOT_PLAY_SCORE);
    }
    // 史上最小スコアを更新するかどうかの判定
    public static bool UpdateRecordScore(int _score, bool _save = true)
    {
        // Only a strictly lower score replaces the record. An equal score returns false and writes
        // nothing.
        if (_score < GetRecordScore())
        {
            GameSaveData.SetRecordScore(_score, _save);
            return true;
        }
        // 更新しない
        return false;
    }
	
	// ラケットアンロック状態
	public static void SetUnlockRacket(int _no, bool _unlock, bool _save = true, RACKET_COLOR_TYPE _color = RACKET_COLOR_TYPE.COLOR_0)
    {
        // The color is appended by enum name, so racket 2 in COLOR_1 uses the key
        // "IS_CLUB_UNLOCK2_COLOR_1".
        PlayerPrefs.SetInt(IS_RACKET_UNLOCK + _no + "_" + _color, _unlock == true ? 1 : 0);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    public static bool IsUnlockRacket(int _no, RACKET_COLOR_TYPE _color = RACKET_COLOR_TYPE.COLOR_0)
    {
        if(_color == RACKET_COLOR_TYPE.COLOR_0)
        {
			// Only racket 0 in COLOR_0 counts as unlocked when nothing is stored. Every other
			// racket, and every other color, starts locked.
			int initValue = (_no == 0) ? 1 : 0;
			return PlayerPrefs.GetInt(IS_RACKET_UNLOCK + _no + "_" + _color, initValue) == 1;
        }
        else if(_color == RACKET_COLOR_TYPE.COLOR_1)
        {
			return PlayerPrefs.GetInt(IS_RACKET_UNLOCK + _no + "_" + _color, 0) == 1;
        }
        else
        {
			return PlayerPrefs.GetInt(IS_RACKET_UNLOCK + _no + "_" + _color, 0) == 1;
        }
    }
    // アンロック状態のラケット数のカウント
    public static int GetNumUnlockRacket()
    {
        int numUnlockRacket = 0;
		
        // 全ラケットのアンロック状態を判定
        for (int i = 0; i < GameDataParams.GetRacketNum(); i++)
        {
			// Counts every racket-and-color combination across GameDataParams.GetRacketNum()
			// rackets and the three colors. With nothing stored, the result is 1, for racket 0 in
			// COLOR_0.
			if (GameSaveData.IsUnlockRacket(i, RACKET_COLOR_TYPE.COLOR_0))
			{
				numUnlockRacket++;
			}
			if (GameSaveData.IsUnlockRacket(i, RACKET_COLOR_TYPE.COLOR_1))
			{
				numUnlockRacket++;
			}
			if (GameSaveData.IsUnlockRacket(i, RACKET_COLOR_TYPE.COLOR_2))
			{
				numUnlockRacket++;
			}
        }
		
		return numUnlockRacket;
    }
    //そのラケットNoの開放済みの派生カラーラケット数
    public static int GetUnlockRacketOtherColorNum(int _no)
    {
        int numUnlockRacket = 0;
		
        //ベースラケット以外の開放数
        for (int i = ((int)RACKET_COLOR_TYPE.COLOR_0)+1; i < ((int)RACKET_COLOR_TYPE.MAX); i++)
		{
			// Checks only COLOR_1 and COLOR_2 (from COLOR_0 + 1 up to MAX), so the result ranges
			// from 0 to 2.
			if (GameSaveData.IsUnlockRacket(_no, (RACKET_COLOR_TYPE)i))
			{
				numUnlockRacket++;
			}
		}
		
		return numUnlockRacket;
    }
	
	// インパクトゲージの位置情報
	public static void SetImpactGaugePos(int _no, Vector3 _pos, bool _save = true)
    {
		// Stored as "x,y,z" in the invariant culture, which GetImpactGaugePos also reads, so the
		// decimal separator never clashes with the commas.
		stringTemp = _pos.x.ToString(CultureInfo.InvariantCulture) + "," + _pos.y.ToString(CultureInfo.InvariantCulture) + "," + _pos.z.ToString(CultureInfo.InvariantCulture);
        // One key per gauge number, as in "IMPACT_GAUGE_POS0".
        PlayerPrefs.SetString(IMPACT_GAUGE_POS + _no, stringTemp);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
	
	/// <summary>
	/// Writes the unsuffixed key, which GetImpactGaugePos reads whenever IsSinglePlay is true. The
	/// numbered keys are left untouched.
	/// </summary>
	public static void SetImpactGaugePos(Vector3 _pos, bool _save = true)
    {
		stringTemp = _pos.x.ToString(CultureInfo.InvariantCulture) + "," + _pos.y.ToString(CultureInfo.InvariantCulture) + "," + _pos.z.ToString(CultureInfo.InvariantCulture);
        PlayerPrefs.SetString(IMPACT_GAUGE_POS, stringTemp);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
	
	public static void ResetImpactGaugePos(bool _save = true)
    {
		// Resets gauges 0 to 3 to the same string GetImpactGaugePos falls back to. The unsuffixed
		// single-play key is not reset.
		const int PLAYER_NUM = 4;
		for(int i = 0; i < PLAYER_NUM; ++i)
		{
			PlayerPrefs.SetString(IMPACT_GAUGE_POS + i, "-317,76,40");
		}
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
	
    /// <summary>
    /// Outside single play, the default _no of -1 builds the key "IMPACT_GAUGE_POS-1". The setters
    /// write that key only if passed -1, so the fallback position is normally returned.
    /// </summary>
    public static Vector3 GetImpactGaugePos(int _no = -1)
    {
        // シングルプレイ時は、どの_noで取得しても1つ目のインパクトゲージの情報を取得する
        if (IsSinglePlay())
        {
            stringListTemp = PlayerPrefs.GetString(IMPACT_GAUGE_POS, "-317,76,40").Split(',');
        }
        else
        {
            stringListTemp = PlayerPrefs.GetString(IMPACT_GAUGE_POS + _no, "-317,76,40").Split(',');
        }
        // Expects exactly three comma-separated fields, in the order x, y, z written by the
        // setters.
        vec3Temp.x = float.Parse(stringListTemp[0], CultureInfo.InvariantCulture);
        vec3Temp.y = float.Parse(stringListTemp[1], CultureInfo.InvariantCulture);
        vec3Temp.z = float.Parse(stringListTemp[2], CultureInfo.InvariantCulture);
        return vec3Temp;
    }

	// コース編集/保存データ
	public static void SetCourseEditData(int _no, string _data)
	{
		// One slot per number, as in "COURSE_EDIT_DATA0". The name, upload flag and lock flag use
		// parallel keys with the same number.
		PlayerPrefs.SetString(COURSE_EDIT_DATA+_no, _data);
        PlayerPrefs.Save();
	}
	
	public static string GetCourseEditData(int _no)
	{
		// Returns an empty string for a slot that has never been written.
		return PlayerPrefs.GetString(COURSE_EDIT_DATA+_no, string.Empty);
	}
	
	// コース編集/保存データの名前
	public static void SetCourseEditName(int _no, string _name)
	{
		PlayerPrefs.SetString(COURSE_EDIT_NAME+_no, _name);
        PlayerPrefs.Save();
	}
	
	public static string GetCourseEditName(int _no)
	{
		return PlayerPrefs.GetString(COURSE_EDIT_NAME+_no, string.Empty);
	}
    
    // コース編集/保存データがネットにアップロードされているかどうか
	public static void SetCourseEditUpload(int _no, bool _is_upload)
	{
		PlayerPrefs.SetInt(COURSE_EDIT_UPLOAD+_no, (_is_upload == false) ? 0 : 1);
        PlayerPrefs.Save();
	}
	
	public static bool GetCourseEditUpload(int _no)
	{
		// Only an exact stored 1 reads back as uploaded; an unset slot reads as not uploaded.
		return (PlayerPrefs.GetInt(COURSE_EDIT_UPLOAD+_no, 0) == 1);
	}

    // コース編集/保存スロットロック
    public static void SetCourseEditSlotLock(int _no, bool _is_lock)
    {
        PlayerPrefs.SetInt(COURSE_EDIT_SLOT_LOCK + _no, (_is_lock == false) ? 0 : 1);
        PlayerPrefs.Save();
    }

    public static bool GetCourseEditSlotLock(int _no)
    {
        // Unlike the other slot flags, an unset slot reads as locked (default 1) until
        // SetCourseEditSlotLock(_no, false) has been stored.
        return (PlayerPrefs.GetInt(COURSE_EDIT_SLOT_LOCK + _no, 1) == 1);
    }

    // コース編集/現在選択中のスロット番号
    public static void SetCurrentEditIdx(int _idx)
    {
        PlayerPrefs.SetInt(CURRENT_EDIT_IDX, _idx);
        PlayerPrefs.Save();
    }

    public static int GetCurrentEditIdx()
    {
        return PlayerPrefs.GetInt(CURRENT_EDIT_IDX, 0);
    }

    // コース編集/現在選択中のスロットページ番号
    public static void SetCurrentEditPage(int _pageIdx)
    {
        PlayerPrefs.SetInt(CURRENT_EDIT_PAGE, _pageIdx);
        PlayerPrefs.Save();
    }

    public static int GetCurrentEditPage()
    {
        return PlayerPrefs.GetInt(CURRENT_EDIT_PAGE, 0);
    }
	
    // プレイ画面用/プレイする保存データ
	public static void SetSelectEditPlayCourseData(string _data)
	{
		PlayerPrefs.SetString(COURSE_EDIT_PLAY, _data);
        PlayerPrefs.Save();
	}
	
	public static string GetSelectEditPlayCourseData()
	{
		return PlayerPrefs.GetString(COURSE_EDIT_PLAY, string.Empty);
	}
	
    // プレイ画面用/プレイしている保存コースの識別子
	public static void SetSelectEditPlayCourseId(string _id)
	{
		PlayerPrefs.SetString(COURSE_EDIT_SELECT_ID, _id);
        PlayerPrefs.Save();
	}
	
	public static string GetSelectEditPlayCourseId()
	{
		return PlayerPrefs.GetString(COURSE_EDIT_SELECT_ID, string.Empty);
	}
	
    // プレイ画面用/プレイしているコースの名前
	public static void SetSelectCourseName(string _name)
	{
		PlayerPrefs.SetString(COURSE_EDIT_SELECT_NAME, _name);
        PlayerPrefs.Save();
	}
	
	public static string GetSelectCourseName()
	{
		return PlayerPrefs.GetString(COURSE_EDIT_SELECT_NAME, string.Empty);
	}
	
    // プレイ画面用/保存コースのハイスコア
	public static void SetChallengeHiscore(int _strokes)
	{
		PlayerPrefs.SetInt(COURSE_EDIT_CHALLENGE_HISCORE, _strokes);
        PlayerPrefs.Save();
	}
	
	public static int GetChallengeHiscore()
	{
		return PlayerPrefs.GetInt(COURSE_EDIT_CHALLENGE_HISCORE, 99);
	}
	
    // プレイ画面用/保存コースのハイスコアの記録日
	public static void SetChallengeDate(string _date)
	{
		PlayerPrefs.SetString(COURSE_EDIT_CHALLENGE_DATE, _date);
        PlayerPrefs.Save();
	}
	
	public static string GetChallengeDate()
	{
		return PlayerPrefs.GetString(COURSE_EDIT_CHALLENGE_DATE, string.Empty);
	}
	
    // スロット画面用/ランキングを読みにいくかどうか
	public static void SetEditReadRanking(int _flg)
	{
		PlayerPrefs.SetInt(COURSE_EDIT_READ_RANKING, _flg);
        PlayerPrefs.Save();
	}
	
	public static bool GetEditReadRanking()
	{
		// The setter takes an int, but only a stored 1 reads as true; 0, 2 or any other value
		// reads as false.
		return PlayerPrefs.GetInt(COURSE_EDIT_READ_RANKING, 0) == 1;
	}
	
    // プレイ画面用/スタミナ
	public static void SetChallengeStamina(int _stamina)
	{
		PlayerPrefs.SetInt(COURSE_EDIT_CHALLENGE_STAMINA, _stamina);
        PlayerPrefs.Save();
	}
	
	public static int GetChallengeStamina()
	{
		return PlayerPrefs.GetInt(COURSE_EDIT_CHALLENGE_STAMINA, 5);
	}
	
    // プレイ画面用/ステージクリア報酬をもらった日にち
	public static void SetChallengeRewardDate(string _date)
	{
		PlayerPrefs.SetString(COURSE_EDIT_CHALLENGE_REWARD_DATE, _date);
        PlayerPrefs.Save();
	}
	
	public static string GetChallengeRewardDate()
	{
		return PlayerPrefs.GetString(COURSE_EDIT_CHALLENGE_REWARD_DATE, string.Empty);
	}
	
    // プレイ画面用/マイリストのプレイ順のインデックス
	public static void SetMyListIdx(int _idx)
	{
		PlayerPrefs.SetInt(COURSE_EDIT_MYLIST_IDX, _idx);
        PlayerPrefs.Save();
	}
	
	public static int GetMyListIdx()
	{
		return PlayerPrefs.GetInt(COURSE_EDIT_MYLIST_IDX, 0);
	}
	
    // コース編集/スタート画面/わくわくCPU用
    // 現在選択中のスロット番号
	public static void SetSelectMyListStartCourseId(int _idx)
	{
		PlayerPrefs.SetInt(CURRENT_MYLIST_IDX, _idx);
        PlayerPrefs.Save();
	}
	
	public static int GetSelectMyListStartCourseId()
	{
		return PlayerPrefs.GetInt(CURRENT_MYLIST_IDX, 0);
	}
	
    // コース編集/上級者向けコースのヘルプ表示
	public static void SetEditHelpDialog(string _label, bool _enable)
    {
        // One flag per label string; label "A", for example, uses the key
        // "COURSE_EDIT_HELP_DIALOGA". Labels that were never set read as false.
        PlayerPrefs.SetInt(COURSE_EDIT_HELP_DIALOG + _label, _enable == false ? 0 : 1);
        PlayerPrefs.Save();
    }
	
	public static bool GetEditHelpDialog(string _label)
    {
        return PlayerPrefs.GetInt(COURSE_EDIT_HELP_DIALOG + _label, 0) == 1;
    }
	
	
	// ガチャプレビューデータ
	public static void SetGachaPreview(string _data)
	{
		PlayerPrefs.SetString(GACHA_PREVIEW, _data);
        PlayerPrefs.Save();
	}
	
	public static string GetGachaPreview()
	{
		return PlayerPrefs.GetString(GACHA_PREVIEW, string.Empty);
	}
    
    
    // チャレンジ/現在選択しているステージNo
	public static void SetSelectChallengeStageNo(int _no)
	{
		PlayerPrefs.SetInt(SELECT_CHALLENGE_STAGE, _no);
        PlayerPrefs.Save();
	}
	public static int GetSelectChallengeStageNo()
	{
		return PlayerPrefs.GetInt(SELECT_CHALLENGE_STAGE, 0);
	}
	
	
	// チャレンジ/現在選択しているエリアNo
	public static void SetSelectChallengeAreaNo(int _no)
	{
		PlayerPrefs.SetInt(SELECT_CHALLENGE_AREA, _no);
        PlayerPrefs.Save();
	}
	
	public static int GetSelectChallengeAreaNo()
	{
		return PlayerPrefs.GetInt(SELECT_CHALLENGE_AREA, 0);
	}


    // チャレンジ/クリアデータ
    public static void SetChallengeClearData(int _areaNo, int _stageNo, bool _isClear = true, bool _save = true)
    {
        // One key per area and stage, so area 2 stage 5 is "CHALLENGE_CLEAR_DATA_2_5". Passing
        // _isClear false writes 0, which marks the stage as not cleared again.
        PlayerPrefs.SetInt(CHALLENGE_CLEAR_DATA + "_" + _areaNo + "_" + _stageNo, (!_isClear) ? 0 : 1);
        if (_save)
        {
            PlayerPrefs.Save();
        }
    }
    
    public static bool IsChallengeClear(int _areaNo, int _stageNo)
    {
        return PlayerPrefs.GetInt(CHALLENGE_CLEAR_DATA + "_" + _areaNo + "_" + _stageNo, 0) == 1;
    }


    // チャレンジ/エリアクリア報酬を受け取ったかどうか
    public static void SetChallengeGotAreaClearReward(int _areaNo, bool _flg = false)
    {
        // Unlike the other challenge setters, this one does not call PlayerPrefs.Save, so the flag
        // reaches disk only when PlayerPrefs is saved some other way. _flg defaults to false, so a
        // call without a flag clears the mark.
        PlayerPrefs.SetInt(CHALLENGE_GOT_AREA_CLEAR_REWARD + "_" + _areaNo, _flg ? 1 : 0);
    }

    public static bool IsChallengeGotAreaClearReward(int _areaNo)
    {
        return PlayerPrefs.GetInt(CHALLENGE_GOT_AREA_CLEAR_REWARD + "_" + _areaNo, 0) == 1;
    }
    
    // エリアクリア判別
    public static bool CheckChallengeClear(int _areaNo)
    {
        // True only if stages 0 to STAGE_ONESET_NUM - 1 of the area are all cleared. The first
        // uncleared stage ends the check early.
        for (int i = 0; i < ChallengeData.STAGE_ONESET_NUM; i++)
        {
            if (!IsChallengeClear(_areaNo, i))
            {
                return false;
            }
        }
        return true;
    }
    
    // 解禁条件クリアしたか判別
    public static bool CheckChallengeUnlockNeedClear(int _areaNo)
    {
        // Counts cleared stages anywhere in the set rather than consecutive ones. Clears on stages
        // 0, 3 and 4, for example, count as 3 against STAGE_UNLOCK_NEED.
        int clearCount = 0;
        // そのエリアのステージ数回ループ
        for (int i = 0; i < ChallengeData.STAGE_ONESET_NUM; i++)
        {
            // クリア数にプラスしていく
            if (IsChallengeClear(_areaNo, i))
            {
                clearCount++;
            }
        }
        return clearCount >= ChallengeData.STAGE_UNLOCK_NEED;
    }
	
	//ネットバトルの勝者をnet async で投げ合う用
	public static int GetNetworkResult()
	{
		// Returns the stored player number. An unset key also reads as 0.
		return PlayerPrefs.GetInt(NETWORK_BATTLE_RESULT, 0);
	}
	public static void SetNetworkResult(int _playerNo)
	{
		PlayerPrefs.SetInt(NETWORK_BATTLE_RESULT, _playerNo);
		PlayerPrefs.Save();
	}
}
