/*
 * Holds the static lookup tables for a player profile (gender, address, subject, club, tactics)
 * and a catalog of 180 title words, and tracks which of those words are unlocked through
 * PlayerPrefs. Each word's unlock flag lives under "ACHIEVE_OPEN" plus its row number in
 * AchiveList. The five ACHIEVE_TYPE categories turn a relative step into an absolute row through
 * the shared IndexBase, which CheckIndexBase sets just before each use. Words unlocked outside the
 * defaults are queued in newAchieveList, which SaveNewAchieve, LoadNewAchieve and DeleteNewAchieve
 * persist as one comma-separated string, while per-category counters sit under "ACHIEVE_INT" plus
 * the enum's numeric value.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every member is static, so the tables and unlock state are shared by the whole process however
/// many instances of this component exist.
/// </summary>
public class NetworkFieldList : MonoBehaviour 
{
	/// <summary>
	/// NAME and FIELD are 0 and 1, the two column positions of the two-column tables below.
	/// </summary>
	public static int NAME = 0;
	public static int FIELD = 1;

	/// <summary>
	/// Each member's numeric value (0 to 4) is the suffix of its counter key, and CheckIndexBase
	/// gives each a starting row in AchiveList.
	/// </summary>
	public enum ACHIEVE_TYPE
	{
		OPEN_RACKET,
		ONLINE_BATTLE_NUM,
		CHALLENGE_AREA_CLEAR,
		ONLINE_BATTLE_WIN,
		ONLINE_BATTLE_LOSE
	}

	/// <summary>
	/// Two entries, the same strings as AchiveList rows 13 and 14.
	/// </summary>
	public static string[] GenderList = {"男", "语文"};

	/// <summary>
	/// 48 rows in the same order as the first 48 rows of AchiveTag3, so address row r corresponds
	/// to AchiveList row 92 + r; for example row 12 gives 104.
	/// </summary>
	public static string[,] AddressList = 
	{
		{"北海道", "address_hokkaido"},
		{"青森", "address_aomori"},
		{"岩手", "address_iwate"},
		{"宮城", "address_miyagi"},
		{"秋田", "address_akita"},
		{"山形", "address_yamagata"},
		{"福島", "address_fukushima"},
		{"茨城", "address_ibaraki"},
		{"栃木", "address_tochigi"},
		{"群馬", "address_gunma"},
		{"埼玉", "address_saitama"},
		{"千葉", "address_chiba"},
		{"東京", "address_tokyo"},
		{"神奈川", "address_kanagawa"},
		{"新潟", "address_niigata"},
		{"富山", "address_toyama"},
		{"石川", "address_ishikawa"},
		{"福井", "address_fukui"},
		{"山梨", "address_yamanashi"},
		{"長野", "address_nagano"},
		{"岐阜", "address_gifu"},
		{"静岡", "address_shizuoka"},
		{"愛知", "address_aichi"},
		{"三重", "address_mie"},
		{"滋賀", "address_shiga"},
		{"京都", "address_kyoto"},
		{"大阪", "address_osaka"},
		{"兵庫", "address_hyogo"},
		{"奈良", "address_nara"},
		{"和歌山", "address_wakayama"},
		{"鳥取", "address_tottori"},
		{"島根", "address_shimane"},
		{"岡山", "address_okayama"},
		{"広島", "address_hiroshima"},
		{"山口", "address_yamaguchi"},
		{"徳島", "address_tokushima"},
		{"香川", "address_kagawa"},
		{"愛媛", "address_ehime"},
		{"高知", "address_kochi"},
		{"福岡", "address_fukuoka"},
		{"佐賀", "address_saga"},
		{"長崎", "address_nagasaki"},
		{"熊本", "address_kumamoto"},
		{"大分", "address_oita"},
		{"宮崎", "address_miyazaki"},
		{"鹿児島", "address_kagoshima"},
		{"沖縄", "address_okinawa"},
		{"海外", "address_other"}
	};
	
	/// <summary>
	/// 11 rows in the same order as the first 11 rows of AchiveTag4, which start at AchiveList row
	/// 150.
	/// </summary>
	public static string[,] SubjectList = 
	{
		{"国語", "subject_japanese"},
		{"数学", "subject_mathematics"},
		{"社会", "subject_socialStudies"},
		{"英語", "subject_english"},
		{"理科", "subject_science"},
		{"音乐", "subject_music"},
		{"美术", "subject_art"},
		{"体育", "subject_physical"},
		{"技术", "subject_technical"},
		{"家庭", "subject_homeEconomics"},
		{"道德", "subject_moral"}
	};
	
	/// <summary>
	/// 19 rows; the club words in AchiveTag4 follow a different order (剑道社, row 6 here, comes last
	/// there), so a club row can't be mapped to an AchiveList row by adding a fixed offset.
	/// </summary>
	public static string[,] ClubList = 
	{
		{"棒球社", "club_baseBall"},
		{"足球社", "club_soccer"},
		{"网球社", "club_tennis"},
		{"乒乓球社", "club_tableTennis"},
		{"田径社", "club_athletics"},
		{"柔道社", "club_judo"},
		{"剑道社", "club_kendo"},
		{"游泳社", "club_swimming"},
		{"排球社", "club_valley"},
		{"篮球社", "club_basketBall"},
		{"吹奏乐社", "club_windMusic"},
		{"轻音社", "club_band"},
		{"美术社", "club_art"},
		{"戏剧社", "club_drama"},
		{"书法社", "club_calligraphy"},
		{"信息处理社", "club_information"},
		{"动漫社", "club_comic"},
		{"回家社", "club_goHome"},
		{"学生会", "club_studentCouncil"}
	}; 
	
	public static string[] TacticsList =
	{
		"攻守平衡",
		"疯狂进攻",
		"谨慎行事",
		"技术碾压"
	};

	/// <summary>
	/// 180 rows of word and unlock condition, made of AchiveTag0 through AchiveTag4 joined in
	/// order; the row number is the id used in every "ACHIEVE_OPEN" key and in newAchieveList.
	/// Inserting or removing a row shifts every later id and breaks the bases in CheckIndexBase and
	/// the ranges in DefaultOpenAchieve.
	/// </summary>
	public static string[,] AchiveList = 
	{
		//0~
		{"", "[直接可选]"},
		{"初学者", "[直接可选]"},
		{"小学生", "[直接可选]"},
		{"中学生", "[直接可选]"},
		{"高中生", "[直接可选]"},
		{"大学生", "[直接可选]"},
		{"社会人", "[直接可选]"},
		{"无业", "[直接可选]"},
		{"青年", "[直接可选]"},
		{"中年", "[直接可选]"},
		{"老人", "[直接可选]"},
		{"少年", "[直接可选]"},
		{"少女", "[直接可选]"},
		{"男", "[直接可选]"},
		{"语文", "[直接可选]"},
		{"小哥哥", "[直接可选]"},
		{"小姐姐", "[直接可选]"},
		{"叔叔", "[直接可选]"},
		{"阿姨", "[直接可选]"},
		{"绅士", "[直接可选]"},
		{"淑女", "[直接可选]"},
		{"国王", "[直接可选]"},
		{"公主", "[直接可选]"},
		{"英雄", "[直接可选]"},
		{"巾帼", "[直接可选]"},
		{"爱豆", "[直接可选]"},
		{"朋友", "[直接可选]"},
		{"宿敌", "[直接可选]"},
		{"精灵", "[直接可选]"},
		{"初出茅庐", "[拥有5种球拍解锁]"},
		{"孩子王", "[拥有10种球拍解锁]"},
		{"收藏家", "[拥有20种球拍解锁]"},
		{"爱好者", "[拥有30种球拍解锁]"},
		{"博士", "[拥有40种球拍解锁]"},
		{"实习选手", "[进行10场联网对战]"},
		{"战士", "[进行50场联网对战]"},
		{"队长", "[进行100场联网对战]"},
		{"将军", "[进行200场联网对战]"},
		{"勇者", "[进行500场联网对战]"},
		{"英雄", "[进行1000场联网对战]"},
		{"传说", "[进行3000场联网对战]"},
		{"神", "[进行5000场联网对战]"},
		{"至高神", "[进行10000场联网对战]"},
		//43~
		{"平凡", "[直接可选]"},
		{"修行中", "[直接可选]"},
		{"自称", "[直接可选]"},
		{"化身", "[直接可选]"},
		{"奇跡", "[直接可选]"},
		{"魔法", "[直接可选]"},
		{"永远", "[直接可选]"},
		{"新人", "[完成挑战模式区域1的全关卡]"},
		{"灵巧", "[完成挑战模式区域2的全关卡]"},
		{"前辈", "[完成挑战模式区域3的全关卡]"},
		{"高手", "[完成挑战模式区域4的全关卡]"},
		{"强者", "[完成挑战模式区域5的全关卡]"},
		{"努力", "[联网对战获得10场胜利]"},
		{"常客", "[联网对战获得30场胜利]"},
		{"高人", "[联网对战获得60场胜利]"},
		{"身经百战", "[联网对战获得100场胜利]"},
		{"豪杰", "[联网对战获得300场胜利]"},
		{"最强", "[联网对战获得600场胜利]"},
		{"幸运", "[联网对战获得777场胜利]"},
		{"一骑当千", "[联网对战获得1000场胜利]"},
		{"无敌", "[联网对战获得3000场胜利]"},
		{"天下无双", "[联网对战获得5000场胜利]"},
		{"古今万胜", "[联网对战获得10000场胜利]"},
		{"逆境", "[联网对战不幸落败10场]"},
		{"不屈", "[联网对战不幸落败30场]"},
		{"暗黑", "[联网对战不幸落败60场]"},
		{"修罗", "[联网对战不幸落败100场]"},
		{"不死", "[联网对战不幸落败300场]"},
		{"僵尸", "[联网对战不幸落败600场]"},
		{"死神", "[联网对战不幸落败1000场]"},
		//73~
		{"强大的", "[直接可选]"},
		{"弱小的", "[直接可选]"},
		{"温柔的", "[直接可选]"},
		{"可怕的", "[直接可选]"},
		{"帅气的", "[直接可选]"},
		{"可爱的", "[直接可选]"},
		{"好的", "[直接可选]"},
		{"坏的", "[直接可选]"},
		{"快速的", "[直接可选]"},
		{"迟缓的", "[直接可选]"},
		{"明亮的", "[直接可选]"},
		{"灰暗的", "[直接可选]"},
		{"喜欢", "[直接可选]"},
		{"快乐的", "[直接可选]"},
		{"厉害的", "[直接可选]"},
		{"稀有的", "[直接可选]"},
		{"危险的", "[直接可选]"},
		{"异常的", "[直接可选]"},
		{"恐怖的", "[直接可选]"},
		//92~
		{"北海道", "[北海道を選択]"},
		{"青森", "[青森を選択]"},
		{"岩手", "[岩手を選択]"},
		{"宮城", "[宮城を選択]"},
		{"秋田", "[秋田を選択]"},
		{"山形", "[山形を選択]"},
		{"福島", "[福島を選択]"},
		{"茨城", "[茨城を選択]"},
		{"栃木", "[栃木を選択]"},
		{"群馬", "[群馬を選択]"},
		{"埼玉", "[埼玉を選択]"},
		{"千葉", "[千葉を選択]"},
		{"東京", "[東京を選択]"},
		{"神奈川", "[神奈川を選択]"},
		{"新潟", "[新潟を選択]"},
		{"富山", "[富山を選択]"},
		{"石川", "[石川を選択]"},
		{"福井", "[福井を選択]"},
		{"山梨", "[山梨を選択]"},
		{"長野", "[長野を選択]"},
		{"岐阜", "[岐阜を選択]"},
		{"静岡", "[静岡を選択]"},
		{"愛知", "[愛知を選択]"},
		{"三重", "[三重を選択]"},
		{"滋賀", "[滋賀を選択]"},
		{"京都", "[京都を選択]"},
		{"大阪", "[大阪を選択]"},
		{"兵庫", "[兵庫を選択]"},
		{"奈良", "[奈良を選択]"},
		{"和歌山", "[和歌山を選択]"},
		{"鳥取", "[鳥取を選択]"},
		{"島根", "[島根を選択]"},
		{"岡山", "[岡山を選択]"},
		{"広島", "[広島を選択]"},
		{"山口", "[山口を選択]"},
		{"徳島", "[徳島を選択]"},
		{"香川", "[香川を選択]"},
		{"愛媛", "[愛媛を選択]"},
		{"高知", "[高知を選択]"},
		{"福岡", "[福岡を選択]"},
		{"佐賀", "[佐賀を選択]"},
		{"長崎", "[長崎を選択]"},
		{"熊本", "[熊本を選択]"},
		{"大分", "[大分を選択]"},
		{"宮崎", "[宮崎を選択]"},
		{"鹿児島", "[鹿児島を選択]"},
		{"沖縄", "[沖縄を選択]"},
		{"海外", "[海外を選択]"},
		{"日本", "[直接可选]"},
		{"世界", "[直接可选]"},
		{"魔界", "[直接可选]"},
		{"异界", "[直接可选]"},
		{"地球上", "[直接可选]"},
		{"大海", "[直接可选]"},
		{"天空", "[直接可选]"},
		{"高山", "[直接可选]"},
		{"森林", "[直接可选]"},
		{"城市", "[直接可选]"},
		//150~
		{"国語", "[国語を選択]"},
		{"数学", "[数学を選択]"},
		{"社会", "[社会を選択]"},
		{"英語", "[英語を選択]"},
		{"理科", "[理科を選択]"},
		{"音乐", "[音楽を選択]"},
		{"美术", "[选择美术科或美术社]"},
		{"体育", "[体育を選択]"},
		{"技术", "[技術を選択]"},
		{"家庭", "[家庭を選択]"},
		{"道德", "[道徳を選択]"},
		{"棒球", "[选择棒球社]"},
		{"足球", "[选择足球社]"},
		{"网球", "[选择网球社]"},
		{"乒乓球", "[选择乒乓球社]"},
		{"田径", "[选择田径社]"},
		{"柔道", "[选择柔道社]"},
		{"游泳", "[选择游泳社]"},
		{"排球", "[选择排球社]"},
		{"篮球", "[选择篮球社]"},
		{"吹奏乐", "[选择吹奏乐社]"},
		{"戏剧", "[选择戏剧社]"},
		{"书法", "[选择书法社]"},
		{"回家", "[选择回家社]"},
		{"生徒会", "[选择学生会]"},
		{"漫画", "[选择动漫社]"},
		{"动画", "[选择动漫社]"},
		{"信息", "[选择信息处理社]"},
		{"轻音", "[选择轻音社]"},
		{"剑道", "[选择剑道社]"}
	};

	/// <summary>
	/// Rows 0 to 42 of AchiveList: 29 freely selectable words, racket-count words at 29 to 33 and
	/// battle-count words at 34 to 42.
	/// </summary>
	public static string[,] AchiveTag0 =
	{
		{"", "[直接可选]"},
		{"初学者", "[直接可选]"},
		{"小学生", "[直接可选]"},
		{"中学生", "[直接可选]"},
		{"高中生", "[直接可选]"},
		{"大学生", "[直接可选]"},
		{"社会人", "[直接可选]"},
		{"无业", "[直接可选]"},
		{"青年", "[直接可选]"},
		{"中年", "[直接可选]"},
		{"老人", "[直接可选]"},
		{"少年", "[直接可选]"},
		{"少女", "[直接可选]"},
		{"男", "[直接可选]"},
		{"语文", "[直接可选]"},
		{"小哥哥", "[直接可选]"},
		{"小姐姐", "[直接可选]"},
		{"叔叔", "[直接可选]"},
		{"阿姨", "[直接可选]"},
		{"绅士", "[直接可选]"},
		{"淑女", "[直接可选]"},
		{"国王", "[直接可选]"},
		{"公主", "[直接可选]"},
		{"英雄", "[直接可选]"},
		{"巾帼", "[直接可选]"},
		{"爱豆", "[直接可选]"},
		{"朋友", "[直接可选]"},
		{"宿敌", "[直接可选]"},
		{"精灵", "[直接可选]"},
		{"初出茅庐", "[拥有5种球拍解锁]"},
		{"孩子王", "[拥有10种球拍解锁]"},
		{"收藏家", "[拥有20种球拍解锁]"},
		{"爱好者", "[拥有30种球拍解锁]"},
		{"博士", "[拥有40种球拍解锁]"},
		{"实习选手", "[进行10场联网对战]"},
		{"战士", "[进行50场联网对战]"},
		{"队长", "[进行100场联网对战]"},
		{"将军", "[进行200场联网对战]"},
		{"勇者", "[进行500场联网对战]"},
		{"英雄", "[进行1000场联网对战]"},
		{"传说", "[进行3000场联网对战]"},
		{"神", "[进行5000场联网对战]"},
		{"至高神", "[进行10000场联网对战]"}
	};
	
	/// <summary>
	/// Rows 43 to 72 of AchiveList: free words at 43 to 49, challenge-area words at 50 to 54,
	/// win-count words at 55 to 65 and loss-count words at 66 to 72.
	/// </summary>
	public static string[,] AchiveTag1 =
	{
		{"平凡", "[直接可选]"},
		{"修行中", "[直接可选]"},
		{"自称", "[直接可选]"},
		{"化身", "[直接可选]"},
		{"奇跡", "[直接可选]"},
		{"魔法", "[直接可选]"},
		{"永远", "[直接可选]"},
		{"新人", "[完成挑战模式区域1的全关卡]"},
		{"灵巧", "[完成挑战模式区域2的全关卡]"},
		{"前辈", "[完成挑战模式区域3的全关卡]"},
		{"高手", "[完成挑战模式区域4的全关卡]"},
		{"强者", "[完成挑战模式区域5的全关卡]"},
		{"努力", "[联网对战获得10场胜利]"},
		{"常客", "[联网对战获得30场胜利]"},
		{"高人", "[联网对战获得60场胜利]"},
		{"身经百战", "[联网对战获得100场胜利]"},
		{"豪杰", "[联网对战获得300场胜利]"},
		{"最强", "[联网对战获得600场胜利]"},
		{"幸运", "[联网对战获得777场胜利]"},
		{"一骑当千", "[联网对战获得1000场胜利]"},
		{"无敌", "[联网对战获得3000场胜利]"},
		{"天下无双", "[联网对战获得5000场胜利]"},
		{"古今万胜", "[联网对战获得10000场胜利]"},
		{"逆境", "[联网对战不幸落败10场]"},
		{"不屈", "[联网对战不幸落败30场]"},
		{"暗黑", "[联网对战不幸落败60场]"},
		{"修罗", "[联网对战不幸落败100场]"},
		{"不死", "[联网对战不幸落败300场]"},
		{"僵尸", "[联网对战不幸落败600场]"},
		{"死神", "[联网对战不幸落败1000场]"}
	};
	
	/// <summary>
	/// Rows 73 to 91 of AchiveList, all freely selectable.
	/// </summary>
	public static string[,] AchiveTag2 =
	{
		{"强大的", "[直接可选]"},
		{"弱小的", "[直接可选]"},
		{"温柔的", "[直接可选]"},
		{"可怕的", "[直接可选]"},
		{"帅气的", "[直接可选]"},
		{"可爱的", "[直接可选]"},
		{"好的", "[直接可选]"},
		{"坏的", "[直接可选]"},
		{"快速的", "[直接可选]"},
		{"迟缓的", "[直接可选]"},
		{"明亮的", "[直接可选]"},
		{"灰暗的", "[直接可选]"},
		{"喜欢", "[直接可选]"},
		{"快乐的", "[直接可选]"},
		{"厉害的", "[直接可选]"},
		{"稀有的", "[直接可选]"},
		{"危险的", "[直接可选]"},
		{"异常的", "[直接可选]"},
		{"恐怖的", "[直接可选]"}
	};
	
	/// <summary>
	/// Rows 92 to 149 of AchiveList: 48 address words at 92 to 139, then 10 free words at 140 to
	/// 149.
	/// </summary>
	public static string[,] AchiveTag3 =
	{
		{"北海道", "[北海道を選択]"},
		{"青森", "[青森を選択]"},
		{"岩手", "[岩手を選択]"},
		{"宮城", "[宮城を選択]"},
		{"秋田", "[秋田を選択]"},
		{"山形", "[山形を選択]"},
		{"福島", "[福島を選択]"},
		{"茨城", "[茨城を選択]"},
		{"栃木", "[栃木を選択]"},
		{"群馬", "[群馬を選択]"},
		{"埼玉", "[埼玉を選択]"},
		{"千葉", "[千葉を選択]"},
		{"東京", "[東京を選択]"},
		{"神奈川", "[神奈川を選択]"},
		{"新潟", "[新潟を選択]"},
		{"富山", "[富山を選択]"},
		{"石川", "[石川を選択]"},
		{"福井", "[福井を選択]"},
		{"山梨", "[山梨を選択]"},
		{"長野", "[長野を選択]"},
		{"岐阜", "[岐阜を選択]"},
		{"静岡", "[静岡を選択]"},
		{"愛知", "[愛知を選択]"},
		{"三重", "[三重を選択]"},
		{"滋賀", "[滋賀を選択]"},
		{"京都", "[京都を選択]"},
		{"大阪", "[大阪を選択]"},
		{"兵庫", "[兵庫を選択]"},
		{"奈良", "[奈良を選択]"},
		{"和歌山", "[和歌山を選択]"},
		{"鳥取", "[鳥取を選択]"},
		{"島根", "[島根を選択]"},
		{"岡山", "[岡山を選択]"},
		{"広島", "[広島を選択]"},
		{"山口", "[山口を選択]"},
		{"徳島", "[徳島を選択]"},
		{"香川", "[香川を選択]"},
		{"愛媛", "[愛媛を選択]"},
		{"高知", "[高知を選択]"},
		{"福岡", "[福岡を選択]"},
		{"佐賀", "[佐賀を選択]"},
		{"長崎", "[長崎を選択]"},
		{"熊本", "[熊本を選択]"},
		{"大分", "[大分を選択]"},
		{"宮崎", "[宮崎を選択]"},
		{"鹿児島", "[鹿児島を選択]"},
		{"沖縄", "[沖縄を選択]"},
		{"海外", "[海外を選択]"},
		{"日本", "[直接可选]"},
		{"世界", "[直接可选]"},
		{"魔界", "[直接可选]"},
		{"异界", "[直接可选]"},
		{"地球上", "[直接可选]"},
		{"大海", "[直接可选]"},
		{"天空", "[直接可选]"},
		{"高山", "[直接可选]"},
		{"森林", "[直接可选]"},
		{"城市", "[直接可选]"}
	};
	
	/// <summary>
	/// Rows 150 to 179 of AchiveList: 11 subject words, then 19 club words.
	/// </summary>
	public static string[,] AchiveTag4 =
	{
		{"国語", "[国語を選択]"},
		{"数学", "[数学を選択]"},
		{"社会", "[社会を選択]"},
		{"英語", "[英語を選択]"},
		{"理科", "[理科を選択]"},
		{"音乐", "[音楽を選択]"},
		{"美术", "[选择美术科或美术社]"},
		{"体育", "[体育を選択]"},
		{"技术", "[技術を選択]"},
		{"家庭", "[家庭を選択]"},
		{"道德", "[道徳を選択]"},
		{"棒球", "[选择棒球社]"},
		{"足球", "[选择足球社]"},
		{"网球", "[选择网球社]"},
		{"乒乓球", "[选择乒乓球社]"},
		{"田径", "[选择田径社]"},
		{"柔道", "[选择柔道社]"},
		{"游泳", "[选择游泳社]"},
		{"排球", "[选择排球社]"},
		{"篮球", "[选择篮球社]"},
		{"吹奏乐", "[选择吹奏乐社]"},
		{"戏剧", "[选择戏剧社]"},
		{"书法", "[选择书法社]"},
		{"回家", "[选择回家社]"},
		{"生徒会", "[选择学生会]"},
		{"漫画", "[选择动漫社]"},
		{"动画", "[选择动漫社]"},
		{"信息", "[选择信息处理社]"},
		{"轻音", "[选择轻音社]"},
		{"剑道", "[选择剑道社]"}
	};

	#region 二段词条

	/// <summary>
	/// 16 entries, indexed 0 to 15, with an empty string at index 0.
	/// </summary>
	public static string[] AchiveLinkList = 
	{
		"",
		"吗",
		"是",
		"在",
		"和",
		"的",
		"于",
		"之",
		"地",
		"也",
		"或",
		"把",
		"从",
		"约",
		"比",
		"&"
	};
	#endregion

	//开放新词条表现用
	private static string ACHIEVE_OPEN = "ACHIEVE_OPEN";
	//简易数据保存
	private static string ACHIEVE_INT = "ACHIEVE_INT";
	
	/// <summary>
	/// Ids unlocked since the list was last cleared, excluding those opened with defaultFlg;
	/// LoadNewAchieve and DeleteNewAchieve replace the list rather than clear it, so references
	/// taken earlier keep the old contents.
	/// </summary>
	public static List<int> newAchieveList = new List<int>();
	
	/// <summary>
	/// Scratch value written by CheckIndexBase and read right after by the caller; it holds
	/// whichever category was set last, so it must be refreshed before each read.
	/// </summary>
	private static int IndexBase = 0;
	
	//开始序列
	private static void CheckIndexBase(ACHIEVE_TYPE type)
	{
		// Each base is the AchiveList row of the category's first word: 29, 34, 50, 55 and 66 in
		// enum order; a value not listed leaves IndexBase unchanged.
		switch(type)
		{
		case ACHIEVE_TYPE.OPEN_RACKET:
			IndexBase = 2 + 27;
			break;
		case ACHIEVE_TYPE.ONLINE_BATTLE_NUM:
			IndexBase = 27 + 7;
			break;
		case ACHIEVE_TYPE.CHALLENGE_AREA_CLEAR:
			IndexBase = 50;
			break;
		case ACHIEVE_TYPE.ONLINE_BATTLE_WIN:
			IndexBase = 55;
			break;
		case ACHIEVE_TYPE.ONLINE_BATTLE_LOSE:
			IndexBase = 66;
			break;
		}
	}
	
	//是否有被解放过的词条
	public static bool CheckNewAchieve()
	{
		// Reports only on the in-memory list; LoadNewAchieve must run first for stored ids to
		// count.
		bool ret = false;
		
		if(newAchieveList.Count > 0)
		{
			ret = true;
		}
		
		return ret;
	}
	
	//保存本次被解放过的词条
	public static void SaveNewAchieve()
	{
		// Ids are joined into one string, for example [29, 55] becomes "29,55"; an empty list
		// yields an empty string, which LoadNewAchieve reads back as an empty list.
		int[] newFlgArray = newAchieveList.ToArray();
		
		string[] saveArray = new string[newFlgArray.Length];
		for(int i = 0; i < newFlgArray.Length; i++)
		{
			saveArray[i] = newFlgArray[i].ToString();
		}
		
		string saveStr = string.Join(",", saveArray);
		
		PlayerPrefs.SetString("NEW_ACHIEVE_FLG", saveStr);
	}
	
	//装载本次被解放过的词条
	public static void LoadNewAchieve()
	{
		// A missing key defaults to the empty string and is handled the same as a cleared save.
		string loadStr = PlayerPrefs.GetString("NEW_ACHIEVE_FLG", "");
		
		if(loadStr == "")
		{
			newAchieveList = new List<int>();
			return;
		}
		
		string[] loadArray = loadStr.Split(',');
		int[] newArray = new int[loadArray.Length];
		
		for(int i = 0; i < newArray.Length; i++)
		{
			// int.Parse throws on any piece that is not a whole number, such as the empty piece
			// after a trailing comma, and newAchieveList then stays as it was.
			newArray[i] = int.Parse(loadArray[i]);
		}
		
		newAchieveList = new List<int>(newArray);
	}
	
	//删除本次被解放过的词条
	public static void DeleteNewAchieve()
	{
		// Clears both the memory list and the stored string; the empty value matches the empty
		// check in LoadNewAchieve.
		newAchieveList = new List<int>();
		PlayerPrefs.SetString("NEW_ACHIEVE_FLG", "");
	}

	//通用解放
	public static void OpenAchieve(int index, bool defaultFlg = false)
	{
		// Only the first unlock acts: the flag goes from 0 to 1 and, unless defaultFlg is set, the
		// id is queued, so repeated calls never queue duplicates. Example: OpenAchieve(62) writes
		// "ACHIEVE_OPEN62" = 1.
		if(PlayerPrefs.GetInt(ACHIEVE_OPEN + index, 0) == 0)
		{
			PlayerPrefs.SetInt(ACHIEVE_OPEN + index, 1);

			if(!defaultFlg)
			{
				newAchieveList.Add(index);
			}
		}
	}

	//通用检查解放
	public static bool CheckOpenAchieve(int index)
	{
		bool ret = false;

		// Only a stored 1 counts as open; a missing key reads as 0.
		if(PlayerPrefs.GetInt(ACHIEVE_OPEN + index, 0) == 1)
		{
			ret = true;
		}

		return ret;
	}

	//所有规定词条解放
	public static void DefaultOpenAchieve()
	{
		//前29个本来就是解除状态
		if(CheckOpenAchieve(0))
		{
			// Row 0 is the first id the loops below open, so once it is set the defaults (or
			// AllOpenAchieve) have already run and nothing is touched.
			return;
		}
		
		// The four ranges are exactly the "[直接可选]" rows: 0 to 28, 43 to 49, 73 to 91 and 140 to
		// 149; passing true keeps them out of newAchieveList.
		for(int i = 0; i <= 28; i++)
		{
			OpenAchieve(i, true);
		}
		
		for(int i = 43; i <= 49; i++)
		{
			OpenAchieve(i, true);
		}
		
		for(int i = 73; i <= 91; i++)
		{
			OpenAchieve(i, true);
		}
		
		for(int i = 140; i <= 149; i++)
		{
			OpenAchieve(i, true);
		}
	}

	//开放所有词条
	public static void AllOpenAchieve()
	{
		// Length of a two-dimensional array counts every element, so 360 / 2 = 180 rows; every
		// newly opened id is queued because defaultFlg stays false.
		for (int i = 0; i < AchiveList.Length / 2; i++)
		{
			OpenAchieve(i);
		}
	}
	
	//开放某些指定词库
	public static void OpenAchieveType(ACHIEVE_TYPE type, int index = 0)
	{
		// index is relative to the category: OPEN_RACKET with 2 becomes 29 + 2 = 31, and
		// CHALLENGE_AREA_CLEAR with 0 to 4 gives 50 to 54.
		CheckIndexBase(type);
		
		//加基础值
		index += IndexBase;
		
		// Same first-time rule as OpenAchieve, but the id is always queued as new.
		if(PlayerPrefs.GetInt(ACHIEVE_OPEN + index, 0) == 0)
		{
			PlayerPrefs.SetInt(ACHIEVE_OPEN + index, 1);
			newAchieveList.Add(index);
		}
	}
	
	//指定词条检查开放
	public static bool CheckOpenAchieveType(ACHIEVE_TYPE type, int index = 0)
	{
		// Uses the same relative-to-absolute mapping as OpenAchieveType, so the two read and write
		// the same flag.
		CheckIndexBase(type);
		
		//加基础值
		index += IndexBase;
		
		bool ret = false;
		
		if(PlayerPrefs.GetInt(ACHIEVE_OPEN + index, 0) == 1)
		{
			ret = true;
		}
		
		return ret;
	}
	
	//保存对应的简易数据
	public static void SetAchieveInt(ACHIEVE_TYPE type, int num)
	{
		CheckIndexBase(type);
		
		// The key uses the enum's numeric value, not IndexBase: ONLINE_BATTLE_WIN is 3, giving
		// "ACHIEVE_INT3". PlayerPrefs.Save writes the value to storage at once.
		PlayerPrefs.SetInt(ACHIEVE_INT + ((int)type).ToString(), num);
		PlayerPrefs.Save();
	}
	
	//简易数据加1
	public static void PlusAchieveInt(ACHIEVE_TYPE type, int num = 1)
	{
		CheckIndexBase(type);
		
		// Read, add and write back: a stored 9 with the default num of 1 becomes 10, and a missing
		// key starts from 0.
		int achieveInt = PlayerPrefs.GetInt(ACHIEVE_INT + ((int)type).ToString(), 0);
		achieveInt += num;
		PlayerPrefs.SetInt(ACHIEVE_INT + ((int)type).ToString(), achieveInt);
		PlayerPrefs.Save();
	}
	
	//得到对应的简易数据
	public static int GetAchieveInt(ACHIEVE_TYPE type)
	{
		CheckIndexBase(type);
		
		return PlayerPrefs.GetInt(ACHIEVE_INT + ((int)type).ToString(), 0);
	}
	
	//根据胜利数得到对应词条
	public static int CheckDefaultAchieveWinNum(int win)
	{
		// 1 is the result for fewer than 10 wins, the row right after the empty row 0.
		int index = 1;
		
		CheckIndexBase(ACHIEVE_TYPE.ONLINE_BATTLE_WIN);
		
		// Thresholds run from highest down and the first match wins: 1500 wins fails 10000, 5000
		// and 3000, matches 1000 and returns 55 + 7 = 62; 10 wins returns 55, and 10000 or more
		// returns 65.
		if(win >= 10000)
		{
			//10000
			index = IndexBase + 10;
		}
		else if(win >= 5000)
		{
			//5000
			index = IndexBase + 9;
		}
		else if(win >= 3000)
		{
			//3000
			index = IndexBase + 8;
		}
		else if(win >= 1000)
		{
			//1000
			index = IndexBase + 7;
		}
		else if(win >= 600)
		{
			//600
			index = IndexBase + 5;
		}
		else if(win >= 300)
		{
			//300
			index = IndexBase + 4;
		}
		else if(win >= 100)
		{
			//100
			index = IndexBase + 3;
		}
		else if(win >= 60)
		{
			//60
			index = IndexBase + 2;
		}
		else if(win >= 30)
		{
			//30
			index = IndexBase + 1;
		}
		else if(win >= 10)
		{
			//10
			index = IndexBase;
		}
		
		// The result is an absolute AchiveList row, usable directly with CheckOpenAchieve or
		// OpenAchieve.
		return index;
	}
}
