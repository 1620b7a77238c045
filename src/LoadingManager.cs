/// <summary>
/// 画面遷移時のフェード種別
/// </summary>
public class LoadingManager
{
	public enum FADE_TYPE
	{
		OUT,	// 今の画面を暗くしてから次の画面を明るくする
	}
}
