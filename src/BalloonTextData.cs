/// <summary>
/// Holds the fixed line pools that Balloon.Show draws from, one static array per Balloon.Scene
/// value. Each pick is uniform over its array, so adding or removing an entry changes the odds
/// directly. An array must stay non-empty, because Show indexes it with Random.Range(0, Length).
/// </summary>
public class BalloonTextData {

    //得点を越したとき
    public static readonly string[] PointGet = new string[]
    {
        "怎么样！",
        "算准了！",
        "好球！",
        "好！",
		"计划通！",
		"我要认真了！",
		"我不会放水的！",
        "全力以赴！",
        "能跟上我的节奏吗？",
        "拿下！",

        "状态绝佳~",
        "来吧！！",
        "就是这样！",
        "节奏不错",
    };

    //得点を越されたとき
    public static readonly string[] PointLoss = new string[]
    {
        "糟糕……",
        "大意了……",
        "完蛋……",
        "怎么会…",
        "看走眼了……",
		"什么！",
		"水平不错",
		"可恶",
		"不好对付的家伙",
		"我X",
		"估计错误…！",
        "好快……",
        "好、好厉害……",
        "好恐怖的力量",
        "怎、怎么会……",
        "运气好罢了……",
    };

    //勝利時
    public static readonly string[] Win = new string[]
    {
        "赢了！",
        "胜利！",
        "好！",
        "(＾－＾)V！",
		"成了！",
		"漂亮！",
        "一场精彩的比试"
    };

    //敗北時
    public static readonly string[] Lose = new string[]
    {
        "啊~啊……",
        "不会吧……",
        "下次一定不会输！",
        "骗人……",
        "好、好强……",
        "我输了……",
    };

    //ミス（発射台の色以外で弾を受け止める）した相手が表示する
    public static readonly string[] MissReceive = new string[]
    {
        "！",
        "完了！"
    };
}
