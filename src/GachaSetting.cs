/*
 * Holds fixed gacha data: four static groups of item indexes and the EraserTable of display names
 * and comments. GachaDialog.PopPen reads EraserTable by index to fill its text.
 */
using UnityEngine;

/// <summary>
/// ガチャ設定クラス
/// </summary>
public class GachaSetting : MonoBehaviour
{
	/// <summary>
	/// One row per item; the \n sequences in a comment become line breaks when shown in a TextMesh.
	/// </summary>
	public struct ERASER_SETTING
	{
		public string name;
		public string comment;

		public ERASER_SETTING(string name, string comment)
		{
			this.name = name;
			this.comment = comment;
		}
	}

	/// <summary>
	/// Together the four groups list each index from 0 to 21 exactly once, which matches the 22
	/// rows of EraserTable.
	/// </summary>
	public static int[] Rare_0 = { 0, 1, 2, 3, 4, 5, 6, 7 };
	public static int[] Rare_1 = { 8, 9, 10, 13, 14, 15, 16 };
	public static int[] Rare_2 = { 11, 12, 17, 18 };
	public static int[] Rare_3 = { 19, 20, 21 };


	/// <summary>
	/// A row's position is its index, so reordering rows changes which text goes with which index.
	/// </summary>
	public static ERASER_SETTING[] EraserTable = {
		 new ERASER_SETTING("ボールペン","ボールペンデビュー！\n"+
											"でもやっぱり鉛筆の方が\n" +
											"書きやすいかも？"),


		new ERASER_SETTING("サインペン" ,"サインの練習中！\n" +
											"夢は大きく！"),

		new ERASER_SETTING("色ペン","カチッ...カチッ...\n" +	
										"なんとなく押したくなる"),

		new ERASER_SETTING("3色ペン","3色使えるすごいやつ\n"+
											"赤ばかりが減っていく..."),

		new ERASER_SETTING("蛍光ペン","赤の蛍光ペンに緑の下じき\n"+
											"を被せてみよう！\n" +
											"...文字が消えた！"),

		new ERASER_SETTING("インクペン","気がつくと転がって\n"+
											"どこかにいってる"),
	
		new ERASER_SETTING("サインペン（太）","ごくぶと！\n"+
											"これで名前は書けるかな？"),

		new ERASER_SETTING("10色ペン","これさえあれば\n"+
											"なんでも描ける気がする\n" +
											"...気がするだけ"),

		new ERASER_SETTING("水玉ペン","雨の日はなんとなく\n"+
											"このペンを使ってる"),

		new ERASER_SETTING("かわいいペン","女の子の可愛いは\n"+
											"ペンから始まる"),

		new ERASER_SETTING("かっこいいペン","これさえあれば\n"+
											"今日からモテモテ！"),

		new ERASER_SETTING("高級っぽいペン","値段なんて関係ない\n"+
											"高級っぽければいいのだ"),

		new ERASER_SETTING("フェルトペン","油性でラクガキは\n"+
											"やめよう！"),

		new ERASER_SETTING("サッカーペン","これさえあれば\n"+
											"キミもサッカー好き！"),

		new ERASER_SETTING("ひよこペン","ピヨピヨ\n"+
											"ピヨピヨ\n" +
											"ピヨピ・・・"),

		new ERASER_SETTING("ケーキペン","今日のおやつは何だろう？\n"+
											"きっとケーキだ！"),

		new ERASER_SETTING("ラーペン","ラーメン好きのあなたに\n"+
											"送るペン"),

		new ERASER_SETTING("カラフルペン","こいつがあれば\n"+
											"色鉛筆を忘れても\n" +
											"大丈夫さ！"),
		new ERASER_SETTING("万年筆","ひとあし先に\n"+
											"大人の仲間入り！"),

		new ERASER_SETTING("ドライバー","全力でかっとばせ！"),

		new ERASER_SETTING("アイアン","なんでもこなす秀才くん"),

		new ERASER_SETTING("パター","最後はやさしくホールイン"),
	};
}
