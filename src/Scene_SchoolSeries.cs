/// <summary>
/// 学校シリーズの紹介画面。戻るキーでタイトルへ戻る。
/// </summary>
public class Scene_SchoolSeries : MonoBehaviourExtension
{
	/// <summary>
	/// Registering on each enable puts LayerEnd on top of the close stack, so the back key sends
	/// this screen to the title.
	/// </summary>
	void OnEnable()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
	}
}
