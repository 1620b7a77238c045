/// <summary>
/// リソース名一覧クラス
/// </summary>
public class ResourceName
{
	/// <summary>
	/// Asset names looked up by string; these must match the asset names exactly.
	/// </summary>
	public static readonly string AUDIO_MANAGER = "AudioManager";				// オーディオマネージャー
	public static readonly string NET_NORAML = "net_00";						// ネット（通常）
	public static readonly string NET_BOSS = "net_01";							// ネット（ボス）
}
