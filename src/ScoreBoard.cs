/*
 * Mirrors MainGameManager's per-player point and set counts into text meshes: Refresh copies the
 * current values, and Init writes "0" to every field without reading the manager.
 */
using UnityEngine;

public class ScoreBoard : MonoBehaviourExtension
{
	// 関数
	#region

    public void Refresh()
    {
        // The loop runs by the text array's length, so the manager's ArrayPoint must be at least
        // as long as arraySinglePointText; the same holds for sets below.
        for ( int i = 0; i < arraySinglePointText.Length; ++i )
        {
            this.arraySinglePointText[ i ].text = SingletonCustom<MainGameManager>.Instance.ArrayPoint[ i ].ToString();
        }

        for ( int i = 0; i < arraySingleSetText.Length; ++i )
        {
            this.arraySingleSetText[ i ].text = SingletonCustom<MainGameManager>.Instance.ArraySet[ i ].ToString();
        }
    }

    public void Init()
    {
        for ( int i = 0; i < arraySinglePointText.Length; ++i )
        {
            this.arraySinglePointText[ i ].text = "0";
        }

        for ( int i = 0; i < arraySingleSetText.Length; ++i )
        {
            this.arraySingleSetText[ i ].text = "0";
        }
    }
    #endregion

	// テキスト
	[SerializeField, Header("一人用ポイントテキスト")]
	private TextMesh[] arraySinglePointText;
	// テキスト
	[SerializeField, Header("一人用セットテキスト")]
	private TextMesh[] arraySingleSetText;
}
