/*
 * Holds one online player's profile fields and the fixed text tables for profile choices, and
 * manages title unlocks in PlayerPrefs. Titles are rows of AchiveList, each pairing a display name
 * with an unlock condition text; AchiveTag0 to AchiveTag4 hold the same rows split into
 * consecutive ranges. Unlocked titles are stored under ACHIEVE_OPEN plus the row index, and
 * progress counters under ACHIEVE_INT plus the ACHIEVE_TYPE value. Newly unlocked indices collect
 * in newAchieveList, which is persisted as one comma-separated string. Type-based calls first run
 * CheckIndexBase, which puts the first row of that type's range into the shared IndexBase before
 * the index is offset.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Instances carry one player's profile values, while all title logic is static and works without
/// an instance.
/// </summary>
public class OnlineUserData : MonoBehaviour {

    public string name;        // ユーザー名(英名)

    public int penColor;            // 珠拍の色
    public int kindPen;             // 珠拍の種類
    public string editEraser;       // 改造珠拍
        
    public int gender;              // 性別
    public int age;                // 年代
    public int subject;             // 得意科目
    public int club;                // 部活
    public int address;             // 出身
    public int win;                 // 勝利数
    public int lose;                // 敗北数
    public int draw;                // 引分数
    public int tactics;             // 作戦
    public int achieve1;            // 称号1
    public int achieve2;            // 称号2
    public int achieveLink;         // 称号3

    // -------------------------
    //      ユーザー性別(0~)
    // -------------------------
    public static string[] GenderList =
    {
        "男" ,
        "语文"
    };

    // -----------------
    // ユーザー科目
    // -----------------
    public static string[] SubjectList =
    {
        "国語" ,
        "数学" ,
        "社会" ,
        "英語" ,
        "理科" ,
        "音乐" ,
        "美术" ,
        "体育" ,
        "技术" ,
        "家庭" ,
        "道德" ,
    };

    // -----------------
    // ユーザー部活
    // -----------------
    public static string[] ClubList =
    {
        "棒球社" ,
        "足球社" ,
        "网球社" ,
        "乒乓球社" ,
        "田径社" ,
        "柔道社" ,
        "游泳社" ,
        "排球社" ,
        "篮球社" ,
        "吹奏乐社" ,
        "美术社" ,
        "戏剧社" ,
        "书法社" ,
        "回家社" ,
        "学生会" ,
        "动漫社" ,
        "信息处理社" ,
        "轻音社" ,
        "剑道社" ,
    };

    // -----------------
    // ユーザー部活(並び替え)
    // -----------------
    public static string[] ClubListSort =
    {
        "棒球社" ,
        "足球社" ,
        "网球社" ,
        "乒乓球社" ,
        "田径社" ,
        "柔道社" ,
        "剑道社" ,
        "游泳社" ,
        "排球社" ,
        "篮球社" ,
        "吹奏乐社" ,
        "轻音社" ,
        "美术社" ,
        "戏剧社" ,
        "书法社" ,
        "信息处理社" ,
        "动漫社" ,
        "回家社" ,
        "学生会" ,
    };

    // -----------------
    // ユーザー出身
    // -----------------
    public static string[] AddressList =
    {
        "北海道",
        "青森",
        "岩手",
        "宮城",
        "秋田",
        "山形",
        "福島",
        "茨城",
        "栃木",
        "群馬",
        "埼玉",
        "千葉",
        "東京",
        "神奈川",
        "新潟",
        "富山",
        "石川",
        "福井",
        "山梨",
        "長野",
        "岐阜",
        "静岡",
        "愛知",
        "三重",
        "滋賀",
        "京都",
        "大阪",
        "兵庫",
        "奈良",
        "和歌山",
        "鳥取",
        "島根",
        "岡山",
        "広島",
        "山口",
        "徳島",
        "香川",
        "愛媛",
        "高知",
        "福岡",
        "佐賀",
        "長崎",
        "熊本",
        "大分",
        "宮崎",
        "鹿児島",
        "沖縄",
        "海外",
    };

    // -----------------
    // ユーザー戦略
    // -----------------
    public static string[] TacticsList =
    {
        "攻守平衡",
        "疯狂进攻",
        "谨慎行事",
        "技术碾压",
    };

    // --------------------
    // ユーザー称号リスト
    // --------------------
    public static string[,] AchiveList =
    {
        // 最初有効  0
        { "" , "[直接可选]" },

        // 证书     1-6
        { "初学者" , "[直接可选]" },
        { "小学生" , "[直接可选]" },
        { "中学生" , "[直接可选]" },
        { "高中生" , "[直接可选]" },
        { "大学生" , "[直接可选]" },
        { "社会人" , "[直接可选]" },

        // 職業     7-10
        { "无业" , "[直接可选]" },
        { "青年" , "[直接可选]" },
        { "中年" , "[直接可选]" },
        { "老人" , "[直接可选]" },

        // 好み     11-28
        { "少年" , "[直接可选]" },
        { "少女" , "[直接可选]" },
        { "男" , "[直接可选]" },
        { "语文" , "[直接可选]" },
        { "小哥哥" , "[直接可选]" },
        { "小姐姐" , "[直接可选]" },
        { "叔叔" , "[直接可选]" },
        { "阿姨" , "[直接可选]" },
        { "绅士" , "[直接可选]" },
        { "淑女" , "[直接可选]" },
        { "国王" , "[直接可选]" },
        { "公主" , "[直接可选]" },
        { "英雄" , "[直接可选]" },
        { "巾帼" , "[直接可选]" },
        { "爱豆" , "[直接可选]" },
        { "朋友" , "[直接可选]" },
        { "宿敌" , "[直接可选]" },
        { "精灵" , "[直接可选]" },

        // 拥有球拍 29 - 33
        { "初出茅庐" , "[拥有5种球拍解锁]" },
        { "孩子王" , "[拥有10种球拍解锁]" },
        { "收藏家" , "[拥有20种球拍解锁]" },
        { "爱好者" , "[拥有30种球拍解锁]" },
        { "博士" , "[拥有40种球拍解锁]" },

        // 联网对战次数 34 - 42
        { "实习选手" , "[进行10场联网对战]" },
        { "战士" , "[进行50场联网对战]" },
        { "队长" , "[进行100场联网对战]" },
        { "将军" , "[进行200场联网对战]" },
        { "勇者" , "[进行500场联网对战]" },
        { "英雄" , "[进行1000场联网对战]" },
        { "传说" , "[进行3000场联网对战]" },
        { "神" , "[进行5000场联网对战]" },
        { "至高神" , "[进行10000场联网对战]" },

        // 最初有効  43-49
        { "平凡" , "[直接可选]" },
        { "修行中" , "[直接可选]" },
        { "自称" , "[直接可选]" },
        { "化身" , "[直接可选]" },
        { "奇跡" , "[直接可选]" },
        { "魔法" , "[直接可选]" },
        { "永远" , "[直接可选]" },

        // 挑战模式 50-54
        { "新人" , "[完成挑战模式区域1的全关卡]" },
        { "灵巧" , "[完成挑战模式区域2的全关卡]" },
        { "前辈" , "[完成挑战模式区域3的全关卡]" },
        { "高手" , "[完成挑战模式区域4的全关卡]" },
        { "强者" , "[完成挑战模式区域5的全关卡]" },

        // 联网对战胜场数 55-65
        { "努力" , "[联网对战获得10场胜利]" },
        { "常客" , "[联网对战获得30场胜利]" },
        { "高人" , "[联网对战获得60场胜利]" },
        { "身经百战" , "[联网对战获得100场胜利]" },
        { "豪杰" , "[联网对战获得300场胜利]" },
        { "最强" , "[联网对战获得600场胜利]" },
        { "幸运" , "[联网对战获得777场胜利]" },
        { "一骑当千" , "[联网对战获得1000场胜利]" },
        { "无敌" , "[联网对战获得3000场胜利]" },
        { "天下无双" , "[联网对战获得5000场胜利]" },
        { "古今万胜" , "[联网对战获得10000场胜利]" },

        // 联网对战败场数 66 - 72
        { "逆境" , "[联网对战不幸落败10场]" }, 
        { "不屈" , "[联网对战不幸落败30场]" }, 
        { "暗黑" , "[联网对战不幸落败60场]" }, 
        { "修罗" , "[联网对战不幸落败100场]" }, 
        { "不死" , "[联网对战不幸落败300场]" }, 
        { "僵尸" , "[联网对战不幸落败600场]" }, 
        { "死神" , "[联网对战不幸落败1000场]" }, 

        // 形容1   73-91
        { "强大的" , "[直接可选]" },
        { "弱小的" , "[直接可选]" },
        { "温柔的" , "[直接可选]" },
        { "可怕的" , "[直接可选]" },
        { "帅气的" , "[直接可选]" },
        { "可爱的" , "[直接可选]" },
        { "好的" , "[直接可选]" },
        { "坏的" , "[直接可选]" },
        { "快速的" , "[直接可选]" },
        { "迟缓的" , "[直接可选]" },
        { "明亮的" , "[直接可选]" },
        { "灰暗的" , "[直接可选]" },
        { "喜欢" , "[直接可选]" },
        { "快乐的" , "[直接可选]" },
        { "厉害的" , "[直接可选]" },
        { "稀有的" , "[直接可选]" },
        { "危险的" , "[直接可选]" },
        { "异常的" , "[直接可选]" },
        { "恐怖的" , "[直接可选]" },
        // 都道府県 92-139
        { "北海道", "[北海道を選択]" },       //北海道
        { "青森", "[青森を選択]" },       //青森
        { "岩手", "[岩手を選択]" },       //岩手
        { "宮城", "[宮城を選択]" },       //宮城
        { "秋田", "[秋田を選択]" },       //秋田
        { "山形", "[山形を選択]" },       //山形
        { "福島", "[福島を選択]" },       //福島
        { "茨城", "[茨城を選択]" },       //茨城
        { "栃木", "[栃木を選択]" },       //栃木
        { "群馬", "[群馬を選択]" },       //群馬
        { "埼玉", "[埼玉を選択]" },       //埼玉
        { "千葉", "[千葉を選択]" },       //千葉
        { "東京", "[東京を選択]" },       //東京
        { "神奈川", "[神奈川を選択]" },       //神奈川
        { "新潟", "[新潟を選択]" },       //新潟
        { "富山", "[富山を選択]" },       //富山
        { "石川", "[石川を選択]" },       //石川
        { "福井", "[福井を選択]" },       //福井
        { "山梨", "[山梨を選択]" },       //山梨
        { "長野", "[長野を選択]" },       //長野
        { "岐阜", "[岐阜を選択]" },       //岐阜
        { "静岡", "[静岡を選択]" },       //静岡
        { "愛知", "[愛知を選択]" },       //愛知
        { "三重", "[三重を選択]" },       //三重
        { "滋賀", "[滋賀を選択]" },       //滋賀
        { "京都", "[京都を選択]" },       //京都
        { "大阪", "[大阪を選択]" },       //大阪
        { "兵庫", "[兵庫を選択]" },       //兵庫
        { "奈良", "[奈良を選択]" },       //奈良
        { "和歌山", "[和歌山を選択]" },       //和歌山
        { "鳥取", "[鳥取を選択]" },       //鳥取
        { "島根", "[島根を選択]" },       //島根
        { "岡山", "[岡山を選択]" },       //岡山
        { "広島", "[広島を選択]" },       //広島
        { "山口", "[山口を選択]" },       //山口
        { "徳島", "[徳島を選択]" },       //徳島
        { "香川", "[香川を選択]" },       //香川
        { "愛媛", "[愛媛を選択]" },       //愛媛
        { "高知", "[高知を選択]" },       //高知
        { "福岡", "[福岡を選択]" },       //福岡
        { "佐賀", "[佐賀を選択]" },       //佐賀
        { "長崎", "[長崎を選択]" },       //長崎
        { "熊本", "[熊本を選択]" },       //熊本
        { "大分", "[大分を選択]" },       //大分
        { "宮崎", "[宮崎を選択]" },       //宮崎
        { "鹿児島", "[鹿児島を選択]" },       //鹿児島
        { "沖縄", "[沖縄を選択]" },       //沖縄
        { "海外", "[海外を選択]" },       //海外

        // 国 140-149
        { "日本", "[直接可选]" },
        { "世界", "[直接可选]" },
        { "魔界", "[直接可选]" },
        { "异界", "[直接可选]" },
        { "地球上", "[直接可选]" },
        { "大海", "[直接可选]" },
        { "天空", "[直接可选]" },
        { "高山", "[直接可选]" },
        { "森林", "[直接可选]" },
        { "城市", "[直接可选]" },

        // 科目   150 -
        { "国語", "[国語を選択]" },       //国語
        { "数学", "[数学を選択]" },       //数学
        { "社会", "[社会を選択]" },       //社会
        { "英語", "[英語を選択]" },       //英語
        { "理科", "[理科を選択]" },       //理科
        { "音乐", "[音楽を選択]" },       //音楽
        { "美术", "[选择美术科或美术社]" },       //美術
        { "体育", "[体育を選択]" },       //体育
        { "技术", "[技術を選択]" },       //技術
        { "家庭", "[家庭を選択]" },       //家庭
        { "道德", "[道徳を選択]" },       //道徳

        // 部活      161 -
        { "棒球", "[选择棒球社]" },       //野球
        { "足球", "[选择足球社]" },       //サッカー
        { "网球", "[选择网球社]" },       //テニス
        { "乒乓球", "[选择乒乓球社]" },       //卓球
        { "田径", "[选择田径社]" },       //陸上
        { "柔道", "[选择柔道社]" },       //柔道
        { "游泳", "[选择游泳社]" },       //水泳
        { "排球", "[选择排球社]" },       //バレー
        { "篮球", "[选择篮球社]" },       //バスケ
        { "吹奏乐", "[选择吹奏乐社]" },       //吹奏楽
        { "戏剧", "[选择戏剧社]" },       //演劇
        { "书法", "[选择书法社]" },       //書道
        { "回家", "[选择回家社]" },       //帰宅
        { "生徒会", "[选择学生会]" },       //生徒会
        { "漫画", "[选择动漫社]" },       //漫画
        { "动画", "[选择动漫社]" },       //アニメ
        { "信息", "[选择信息处理社]" },       //情報処理
        { "轻音", "[选择轻音社]" },       //軽音
        { "剑道", "[选择剑道社]" },       //剣道
    };

    /// <summary>
    /// Rows 0 to 42 of AchiveList in the same order, so a row here has the same index as in
    /// AchiveList.
    /// </summary>
    public static string[,] AchiveTag0 =
    {
        // 最初有効  0
        { "" , "[直接可选]" },

        // 证书     1-6
        { "初学者" , "[直接可选]" },
        { "小学生" , "[直接可选]" },
        { "中学生" , "[直接可选]" },
        { "高中生" , "[直接可选]" },
        { "大学生" , "[直接可选]" },
        { "社会人" , "[直接可选]" },

        // 職業     7-10
        { "无业" , "[直接可选]" },
        { "青年" , "[直接可选]" },
        { "中年" , "[直接可选]" },
        { "老人" , "[直接可选]" },

        // 好み     11-28
        { "少年" , "[直接可选]" },
        { "少女" , "[直接可选]" },
        { "男" , "[直接可选]" },
        { "语文" , "[直接可选]" },
        { "小哥哥" , "[直接可选]" },
        { "小姐姐" , "[直接可选]" },
        { "叔叔" , "[直接可选]" },
        { "阿姨" , "[直接可选]" },
        { "绅士" , "[直接可选]" },
        { "淑女" , "[直接可选]" },
        { "国王" , "[直接可选]" },
        { "公主" , "[直接可选]" },
        { "英雄" , "[直接可选]" },
        { "巾帼" , "[直接可选]" },
        { "爱豆" , "[直接可选]" },
        { "朋友" , "[直接可选]" },
        { "宿敌" , "[直接可选]" },
        { "精灵" , "[直接可选]" },

        // 拥有球拍 29 - 33
        { "初出茅庐" , "[拥有5种球拍解锁]" },
        { "孩子王" , "[拥有10种球拍解锁]" },
        { "收藏家" , "[拥有20种球拍解锁]" },
        { "爱好者" , "[拥有30种球拍解锁]" },
        { "博士" , "[拥有40种球拍解锁]" },

        // 联网对战次数 34 - 42
        { "实习选手" , "[进行10场联网对战]" },
        { "战士" , "[进行50场联网对战]" },
        { "队长" , "[进行100场联网对战]" },
        { "将军" , "[进行200场联网对战]" },
        { "勇者" , "[进行500场联网对战]" },
        { "英雄" , "[进行1000场联网对战]" },
        { "传说" , "[进行3000场联网对战]" },
        { "神" , "[进行5000场联网对战]" },
        { "至高神" , "[进行10000场联网对战]" },
    };
    /// <summary>
    /// Rows 43 to 72 of AchiveList, so row r here is AchiveList row r + 43; e.g. row 12 is the
    /// first win-count title, global 55.
    /// </summary>
    public static string[,] AchiveTag1 =
    {
        // 最初有効  43-49
        { "平凡" , "[直接可选]" },
        { "修行中" , "[直接可选]" },
        { "自称" , "[直接可选]" },
        { "化身" , "[直接可选]" },
        { "奇跡" , "[直接可选]" },
        { "魔法" , "[直接可选]" },
        { "永远" , "[直接可选]" },

        // 挑战模式 50-54
        { "新人" , "[完成挑战模式区域1的全关卡]" },
        { "灵巧" , "[完成挑战模式区域2的全关卡]" },
        { "前辈" , "[完成挑战模式区域3的全关卡]" },
        { "高手" , "[完成挑战模式区域4的全关卡]" },
        { "强者" , "[完成挑战模式区域5的全关卡]" },

        // 联网对战胜场数 55-65
        { "努力" , "[联网对战获得10场胜利]" },
        { "常客" , "[联网对战获得30场胜利]" },
        { "高人" , "[联网对战获得60场胜利]" },
        { "身经百战" , "[联网对战获得100场胜利]" },
        { "豪杰" , "[联网对战获得300场胜利]" },
        { "最强" , "[联网对战获得600场胜利]" },
        { "幸运" , "[联网对战获得777场胜利]" },
        { "一骑当千" , "[联网对战获得1000场胜利]" },
        { "无敌" , "[联网对战获得3000场胜利]" },
        { "天下无双" , "[联网对战获得5000场胜利]" },
        { "古今万胜" , "[联网对战获得10000场胜利]" },

        // 联网对战败场数 66 - 72
        { "逆境" , "[联网对战不幸落败10场]" }, 
        { "不屈" , "[联网对战不幸落败30场]" }, 
        { "暗黑" , "[联网对战不幸落败60场]" }, 
        { "修罗" , "[联网对战不幸落败100场]" }, 
        { "不死" , "[联网对战不幸落败300场]" }, 
        { "僵尸" , "[联网对战不幸落败600场]" }, 
        { "死神" , "[联网对战不幸落败1000场]" }, 
    };
    /// <summary>
    /// Rows 73 to 91 of AchiveList, the adjective titles that DefaultOpenAchieve opens; row r is
    /// global r + 73.
    /// </summary>
    public static string[,] AchiveTag2 =
    {
        // 形容1   73-91
        { "强大的" , "[直接可选]" },
        { "弱小的" , "[直接可选]" },
        { "温柔的" , "[直接可选]" },
        { "可怕的" , "[直接可选]" },
        { "帅气的" , "[直接可选]" },
        { "可爱的" , "[直接可选]" },
        { "好的" , "[直接可选]" },
        { "坏的" , "[直接可选]" },
        { "快速的" , "[直接可选]" },
        { "迟缓的" , "[直接可选]" },
        { "明亮的" , "[直接可选]" },
        { "灰暗的" , "[直接可选]" },
        { "喜欢" , "[直接可选]" },
        { "快乐的" , "[直接可选]" },
        { "厉害的" , "[直接可选]" },
        { "稀有的" , "[直接可选]" },
        { "危险的" , "[直接可选]" },
        { "异常的" , "[直接可选]" },
        { "恐怖的" , "[直接可选]" },
    };
    /// <summary>
    /// Rows 92 to 149: the origin titles in AddressList order, then the ten place titles; row r is
    /// global r + 92, so row 48 is the first place title, global 140.
    /// </summary>
    public static string[,] AchiveTag3 =
    {
        // 都道府県 92-139
        { "北海道", "[北海道を選択]" },       //北海道
        { "青森", "[青森を選択]" },       //青森
        { "岩手", "[岩手を選択]" },       //岩手
        { "宮城", "[宮城を選択]" },       //宮城
        { "秋田", "[秋田を選択]" },       //秋田
        { "山形", "[山形を選択]" },       //山形
        { "福島", "[福島を選択]" },       //福島
        { "茨城", "[茨城を選択]" },       //茨城
        { "栃木", "[栃木を選択]" },       //栃木
        { "群馬", "[群馬を選択]" },       //群馬
        { "埼玉", "[埼玉を選択]" },       //埼玉
        { "千葉", "[千葉を選択]" },       //千葉
        { "東京", "[東京を選択]" },       //東京
        { "神奈川", "[神奈川を選択]" },       //神奈川
        { "新潟", "[新潟を選択]" },       //新潟
        { "富山", "[富山を選択]" },       //富山
        { "石川", "[石川を選択]" },       //石川
        { "福井", "[福井を選択]" },       //福井
        { "山梨", "[山梨を選択]" },       //山梨
        { "長野", "[長野を選択]" },       //長野
        { "岐阜", "[岐阜を選択]" },       //岐阜
        { "静岡", "[静岡を選択]" },       //静岡
        { "愛知", "[愛知を選択]" },       //愛知
        { "三重", "[三重を選択]" },       //三重
        { "滋賀", "[滋賀を選択]" },       //滋賀
        { "京都", "[京都を選択]" },       //京都
        { "大阪", "[大阪を選択]" },       //大阪
        { "兵庫", "[兵庫を選択]" },       //兵庫
        { "奈良", "[奈良を選択]" },       //奈良
        { "和歌山", "[和歌山を選択]" },       //和歌山
        { "鳥取", "[鳥取を選択]" },       //鳥取
        { "島根", "[島根を選択]" },       //島根
        { "岡山", "[岡山を選択]" },       //岡山
        { "広島", "[広島を選択]" },       //広島
        { "山口", "[山口を選択]" },       //山口
        { "徳島", "[徳島を選択]" },       //徳島
        { "香川", "[香川を選択]" },       //香川
        { "愛媛", "[愛媛を選択]" },       //愛媛
        { "高知", "[高知を選択]" },       //高知
        { "福岡", "[福岡を選択]" },       //福岡
        { "佐賀", "[佐賀を選択]" },       //佐賀
        { "長崎", "[長崎を選択]" },       //長崎
        { "熊本", "[熊本を選択]" },       //熊本
        { "大分", "[大分を選択]" },       //大分
        { "宮崎", "[宮崎を選択]" },       //宮崎
        { "鹿児島", "[鹿児島を選択]" },       //鹿児島
        { "沖縄", "[沖縄を選択]" },       //沖縄
        { "海外", "[海外を選択]" },       //海外

        // 国 140-149
        { "日本", "[直接可选]" },
        { "世界", "[直接可选]" },
        { "魔界", "[直接可选]" },
        { "异界", "[直接可选]" },
        { "地球上", "[直接可选]" },
        { "大海", "[直接可选]" },
        { "天空", "[直接可选]" },
        { "高山", "[直接可选]" },
        { "森林", "[直接可选]" },
        { "城市", "[直接可选]" },
    };
    /// <summary>
    /// Rows 150 to 179: eleven subject titles in SubjectList order, so subject index s is global
    /// 150 + s, followed by nineteen club titles from 161.
    /// </summary>
    public static string[,] AchiveTag4 =
    {
        // 科目   150 -
        { "国語", "[国語を選択]" },       //国語
        { "数学", "[数学を選択]" },       //数学
        { "社会", "[社会を選択]" },       //社会
        { "英語", "[英語を選択]" },       //英語
        { "理科", "[理科を選択]" },       //理科
        { "音乐", "[音楽を選択]" },       //音楽
        { "美术", "[选择美术科或美术社]" },       //美術
        { "体育", "[体育を選択]" },       //体育
        { "技术", "[技術を選択]" },       //技術
        { "家庭", "[家庭を選択]" },       //家庭
        { "道德", "[道徳を選択]" },       //道徳

        // 部活      161 -
        { "棒球", "[选择棒球社]" },       //野球
        { "足球", "[选择足球社]" },       //サッカー
        { "网球", "[选择网球社]" },       //テニス
        { "乒乓球", "[选择乒乓球社]" },       //卓球
        { "田径", "[选择田径社]" },       //陸上
        { "柔道", "[选择柔道社]" },       //柔道
        { "游泳", "[选择游泳社]" },       //水泳
        { "排球", "[选择排球社]" },       //バレー
        { "篮球", "[选择篮球社]" },       //バスケ
        { "吹奏乐", "[选择吹奏乐社]" },       //吹奏楽
        { "戏剧", "[选择戏剧社]" },       //演劇
        { "书法", "[选择书法社]" },       //書道
        { "回家", "[选择回家社]" },       //帰宅
        { "生徒会", "[选择学生会]" },       //生徒会
        { "漫画", "[选择动漫社]" },       //漫画
        { "动画", "[选择动漫社]" },       //アニメ
        { "信息", "[选择信息处理社]" },       //情報処理
        { "轻音", "[选择轻音社]" },       //軽音
        { "剑道", "[选择剑道社]" },       //剣道
    };

    // ---------------------
    // ユーザー称号つなぎ
    // ---------------------
    public static string[] AchiveLinkList =
    {
        "","吗","是","在","和","的","于","之","地","也","或","把","从","约","比","&"
    };

    // ----------------
    // PlayerPrefs
    // ----------------
    private static string ACHIEVE_OPEN = "ACHIEVE_OPEN";
    /// <summary>
    /// Prefix for progress counters; the key appends the numeric ACHIEVE_TYPE value, e.g.
    /// ONLINE_BATTLE_WIN (3) uses ACHIEVE_INT3.
    /// </summary>
    private static string ACHIEVE_INT = "ACHIEVE_INT";
    /// <summary>
    /// Indices unlocked since the list was last cleared, filled by OpenAchieve (unless defaultFlg
    /// is set) and OpenAchieveType. Being static, every caller shares this one list.
    /// </summary>
    public static List<int> newAchieveList = new List<int>();

    /// <summary>
    /// Written by CheckIndexBase and read right after by its caller; it keeps the last type's base
    /// until the next call.
    /// </summary>
    private static int IndexBase = 0;

    /// <summary>
    /// Maps a type to the first AchiveList row of its range: 29 racket count, 34 battle count, 50
    /// challenge area, 55 wins, 66 losses. Each of the five enum members has a case.
    /// </summary>
    private static void CheckIndexBase(ACHIEVE_TYPE type)
    {
        switch(type)
        {
            case ACHIEVE_TYPE.OPEN_RACKET:
                IndexBase = 29;
            break;
            case ACHIEVE_TYPE.ONLINE_BATTLE_NUM:
                IndexBase = 34;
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

    // 新ヘッダー情報が存在するか確認
    public static bool CheckNewAchieve()
    {
        // True while any newly unlocked index is waiting in the list.
        return newAchieveList.Count > 0;
    }

    // 受け取ったそれぞれの称号を保存する
    public static void SaveNewAchieve()
    {
        //int→string[]→string
        int[] arr = newAchieveList.ToArray();
        // Each index is turned into text so the list can be stored as one string; e.g. [29, 55]
        // becomes "29,55", and an empty list becomes an empty string.
        string[] strArr = new string[arr.Length];
        for(int i = 0 ;i < arr.Length; i++)
        {
            strArr[i] = arr[i].ToString();
        }
        string joinedStr = string.Join(",", strArr);
        // Only sets the value; nothing here calls PlayerPrefs.Save.
        PlayerPrefs.SetString("NEW_ACHIEVE_FLG", joinedStr);
    }

    // 新ヘッダー情報を読み込む
    public static void LoadNewAchieve()
    {
        string savedStr = PlayerPrefs.GetString("NEW_ACHIEVE_FLG", string.Empty);
        // A missing or empty value gives an empty list instead of being parsed.
        if(savedStr == string.Empty)
        {
            newAchieveList = new List<int>();
        }
        else
        {
            //string→string[]→List<int>
            string[] splitStr = savedStr.Split(',');
            // Every comma-separated part must be a whole number, since int.Parse throws on
            // anything else; "29,55" restores [29, 55].
            int[] achieveArr = new int[splitStr.Length];
            for(int i = 0; i < achieveArr.Length; ++i)
            {
                achieveArr[i] = int.Parse(splitStr[i]);
            }
            newAchieveList = new List<int>(achieveArr);
        }
    }

    // 新ヘッダー情報を削除する
    public static void DeleteNewAchieve()
    {
        // Clears both the in-memory list and the stored string, so a later LoadNewAchieve also
        // yields an empty list.
        newAchieveList = new List<int>();
        PlayerPrefs.SetString("NEW_ACHIEVE_FLG", string.Empty);
    }

    // -------------
    //  称号を開放
    // -------------
    public static void OpenAchieve(int index,bool defaultFlg = false)
    {
        // Only a first unlock writes the flag and records the index; reopening an already open
        // title changes nothing and adds nothing to the list.
        if(PlayerPrefs.GetInt(ACHIEVE_OPEN + index,0) == 0)
        {
            PlayerPrefs.SetInt(ACHIEVE_OPEN + index,1);
            // Default unlocks are stored but not reported as new.
            if(!defaultFlg)
            {
                // The list stays in memory only until SaveNewAchieve writes it out.
                newAchieveList.Add(index);
            }
        }
    }

    // -------------
    //  称号が開放されているか
    // -------------
    public static bool CheckOpenAchieve(int index)
    {
        // Missing keys default to 0, so a title never opened reads as closed.
        return PlayerPrefs.GetInt(ACHIEVE_OPEN + index,0) == 1;
    }

    // 最初から称号を開いておく
    public static void DefaultOpenAchieve()
    {
        // Row 0 is opened by the first loop below, so it marks that the defaults were already
        // applied, and later calls return at once.
        if(CheckOpenAchieve(0))
        {
            return;
        }

        // The ranges opened here are the rows whose condition text marks them as directly
        // selectable: 0-28, 43-49, 73-91 and 140-149.
        for(int i = 0; i <= 28; ++i)
        {
            OpenAchieve(i,true);
        }
        for(int i = 43; i <= 49; ++i)
        {
            OpenAchieve(i,true);
        }
        for(int i = 73; i <= 91; ++i)
        {
            OpenAchieve(i,true);
        }

        // 国
        for(int i = 140; i <= 149; ++i)
        {
            OpenAchieve(i,true);
        }
    }

    // テスト用称号をすべて解放
    public static void AllOpenAchieve()
    {
        // Length of a two-column array counts every cell, so halving it gives the row count, 180
        // here, indices 0 to 179. Unlike the defaults, these unlocks are reported as new.
        for(int i = 0; i < AchiveList.Length/2; ++i)
        {
            OpenAchieve(i);
        }
    }

    /// <summary>
    /// index is the position inside the type's range; e.g. ONLINE_BATTLE_WIN with index 3 opens row
    /// 58, the 100-win title.
    /// </summary>
    public static void OpenAchieveType(ACHIEVE_TYPE type,int index = 0)
    {
        CheckIndexBase(type);

        // Relies on the CheckIndexBase call just above having set IndexBase for this type.
        index += IndexBase;

        // Same first-unlock rule as OpenAchieve, but every unlock here is reported as new.
        if(PlayerPrefs.GetInt(ACHIEVE_OPEN + index,0) == 0)
        {
            PlayerPrefs.SetInt(ACHIEVE_OPEN + index,1);
            newAchieveList.Add(index);
        }
    }

    public static bool CheckOpenAchieveType(ACHIEVE_TYPE type,int index = 0)
    {
        CheckIndexBase(type);

        index += IndexBase;

        // Reads the same offset key that OpenAchieveType writes.
        return PlayerPrefs.GetInt(ACHIEVE_OPEN + index,0) == 1;
    }

    public static void SetAchieveInt(ACHIEVE_TYPE type,int num)
    {
        CheckIndexBase(type);

        // Overwrites this type's counter; the key uses only the enum value, not IndexBase.
        PlayerPrefs.SetInt(ACHIEVE_INT + (int)type,num);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// いくつずつ増やすか
    /// 省略すると１増える
    /// </summary>
    public static void PlusAchieveInt(ACHIEVE_TYPE type,int num = 1)
    {
        CheckIndexBase(type);

        // A counter never written starts from 0; e.g. a stored 9 plus the default step of 1
        // becomes 10.
        int achieveInt = PlayerPrefs.GetInt(ACHIEVE_INT + (int)type,0);
        achieveInt += num;
        PlayerPrefs.SetInt(ACHIEVE_INT + (int)type,achieveInt);
        PlayerPrefs.Save();
    }

    public static int GetAchieveInt(ACHIEVE_TYPE type)
    {
        CheckIndexBase(type);

        // Returns 0 for a counter that was never written.
        return PlayerPrefs.GetInt(ACHIEVE_INT + (int)type,0);
    }

    /// <summary>
    /// Maps a win count to the row of the highest win title reached, testing thresholds from the
    /// largest down; e.g. 650 wins falls to the 600 branch and returns 55 + 5 = 60. Below 10 wins
    /// it returns 1.
    /// </summary>
    public static int CheckDefaultAchieveWinNum(int win)
    {
        int num = 1;

        // Sets IndexBase to 55, the first win title (10 wins).
        CheckIndexBase(ACHIEVE_TYPE.ONLINE_BATTLE_WIN);

        if(win >= 10000)
        {
            // 10000 or more wins gives 65, the last win title.
            num = IndexBase + 10;
        }
        else if(win >= 5000)
        {
            num = IndexBase + 9;
        }
        else if(win >= 3000)
        {
            num = IndexBase + 8;
        }
        else if(win >= 1000)
        {
            // 1000 to 2999 wins gives 55 + 7 = 62, the 1000-win title.
            num = IndexBase + 7;
        }
        else if(win >= 600)
        {
            num = IndexBase + 5;
        }
        else if(win >= 300)
        {
            num = IndexBase + 4;
        }
        else if(win >= 100)
        {
            num = IndexBase + 3;
        }
        else if(win >= 60)
        {
            num = IndexBase + 2;
        }
        else if(win >= 30)
        {
            num = IndexBase + 1;
        }
        else if(win >= 10)
        {
            // 10 to 29 wins gives 55 itself.
            num = IndexBase;
        }

        return num;
    }

    /// <summary>
    /// Each member's numeric value is part of its ACHIEVE_INT key, so reordering members would make
    /// calls read and write different stored counters.
    /// </summary>
    public enum ACHIEVE_TYPE
    {
        OPEN_RACKET,
        ONLINE_BATTLE_NUM,
        CHALLENGE_AREA_CLEAR,
        ONLINE_BATTLE_WIN,
        ONLINE_BATTLE_LOSE
    }
}
