/*
 * Plays a one-shot rule callout (net, out, deuce, match point or serve miss) by turning on the
 * sprite and animation stored at the enum's index. It then destroys its own GameObject once the
 * clip length plus 0.5 s has passed, and calls the optional close delegate afterwards; e.g. a 1.2
 * s clip ends after 1.7 s.
 */
using UnityEngine;

public class EffectRuleText : MonoBehaviourExtension
{
    // 関数
	#region

    public enum Type
    {
		// ネット
		NET,
		// アウト
		OUT,
		// デュース
		DEUCE,
		// マッチポイント
		MATCH_POINT,
		// サーブミス
		SERVE_MISS
    }

    /// <summary>
    /// 表示処理
    /// </summary>
    /// <param name="_type">タイプ</param>
    /// <param name="_close_method">終了時に呼ばれるデリゲート関数</param>
    public void Show( Type _type, CloseMethod _close_method = null )
    {
		// Only three types play a sound here, and DEUCE and MATCH_POINT stay silent; OUT also
		// calls MainGameManager.OnPointEnter.
		switch( _type )
		{
        case Type.NET:
			// 効果音再生
            SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SHOT_BAD );
            break;
        case Type.OUT:
			// 効果音再生
          	SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SHOT_BAD );
            SingletonCustom<MainGameManager>.Instance.OnPointEnter();
            break;
        case Type.SERVE_MISS:
			// 効果音再生
            SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SHOT_BAD );
            break;
        } 

        this.closeMethod = _close_method;
		// arrayObjSprite and arrayAnim must hold entries in enum order with at least five
		// elements, e.g. SERVE_MISS uses index 4.
		arrayObjSprite[ (int)_type ].SetActive( true );
		arrayAnim[ (int)_type ].Play();

        // 一定時間後然るべき場所に戻る
        WaitAfterExec( arrayAnim[ (int)_type ].clip.length + 0.5f, () =>
        {
            Destroy( this.gameObject );
            if ( this.closeMethod != null ) { this.closeMethod(); }
        } );
    }

    /// <summary>
    /// アウトテキストへのセット
    /// </summary>
    /// <param name="_text">セットする文字列</param>
    public void SetOutText( string _text )
    {
        this.textOut.text = _text;
    }
    #endregion

	// アニメーション
	[SerializeField, Header("アニメーション")]
	private Animation[] arrayAnim;
    // 画像
    [SerializeField, Header("画像")]
    private GameObject[] arrayObjSprite;
    // アウトテキスト
	[SerializeField, Header("アウトテキスト")]
	private TextMesh textOut;

    // デリゲート関数
    private CloseMethod closeMethod;
    public delegate void CloseMethod();
}
