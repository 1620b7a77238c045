/// <summary>
/// 課題挑戦モードの定数と種類
/// </summary>
public static class ChallengeData
{
	/// <summary>デバッグ表示を出すか</summary>
	public const bool DEBUG = false;
	/// <summary>残機無制限を表す残機数</summary>
	public const int ENDLESS_STOCK_NUM = -1;
	/// <summary>1エリアのステージ数</summary>
	public const int STAGE_ONESET_NUM = 5;
	/// <summary>次のエリアを開けるのに必要なクリアステージ数</summary>
	public const int STAGE_UNLOCK_NEED = 3;

	/// <summary>プレイの制限</summary>
	public enum PlayType
	{
		STOCK,					// 残機
		LIMIT_TIME,				// 制限時間
		STOCK_AND_LIMIT_TIME,	// 残機と制限時間
	}

	/// <summary>クリア条件</summary>
	public enum ClearType
	{
		TARGET_DROP,	// 的を落とす
		TARGET_FALL,	// 的を倒す
		CONTACT_CHECK,	// 的に当てる
		RALLY,			// ラリーを続ける
	}

	/// <summary>サーブを打つのは誰か</summary>
	public enum ServeType
	{
		MACHINE,	// サーブマシン
		MYSELF,		// 自分
	}
}
