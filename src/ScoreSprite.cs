/*
 * Shows a non-negative integer as a row of digit sprites centered on their parent. Awake measures
 * half a sprite's width, and Set picks one sprite per digit and lays the row out around that
 * center.
 */
using UnityEngine;

/// <summary>
/// スコア表示用スプライトクラス
/// </summary>
public class ScoreSprite : MonoBehaviourExtension
{
	[SerializeField, Header( "数字表示用スプライト" )]
	private tk2dSprite[] arraySpNum = null;
	[Header( "スプライト名称" )]
	public string spriteName = string.Empty;
	[Header( "スプライト間スペース" )]
	public float marginNum = 0f;

	private float sizeSprite = 0f;									// スプライトのサイズ
	
	public Vector3 PosDefault { get; set; }									// 位置デフォルト	

	/// <summary>
	/// スプライトの値を設定する
	/// </summary>
	/// <param name="_num">値</param>
	public void Set( int _num )
	{
		// 桁数を調べる
		int digit = _num.ToString().Length;

		for( int i = 0; i < this.arraySpNum.Length; i++ )
		{
			this.arraySpNum[ i ].gameObject.SetActive( i < digit );
			// 各桁にスプライトセットする処理、10で割った余りがindex
			if( this.arraySpNum[ i ].gameObject.activeSelf )
			{
				// Sprite 0 gets the ones digit and each later sprite the next higher digit.
				// Sprites beyond the digit count are hidden.
				this.arraySpNum[ i ].SetSprite( spriteName + _num % 10 );
				_num /= 10;
			}
		}

		// 位置調整
		float newPos = sizeSprite * ( digit - 1 );		// 桁数分の半分が中心位置
		for( int i = 0; i < this.arraySpNum.Length; i++ )
		{
			// With half-width 10 and three digits, newPos is 20, so the sprites sit at 20, 0 and
			// -20: the ones digit is on the right and the row is centered.
			this.arraySpNum[ i ].transform.SetLocalPositionX( newPos - i * ( sizeSprite * 2 ) );
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// スプライトのサイズ取得
		if( this.arraySpNum.Length > 0 )
		{
			this.sizeSprite = this.arraySpNum[ 0 ].GetComponent<Renderer>().bounds.size.x / 2f;
			this.PosDefault = arraySpNum[ 0 ].transform.localPosition;
		}
	}
}
