/*
 * Keeps a tk2d button and its attached sprite, sliced-sprite and TextMesh parts looking alike, so
 * one Color, Alpha or TextureName assignment reaches the whole group. The getters read only the
 * button, which serves as the reference value for all parts.
 */
using UnityEngine;

//ボタンのスプライトなどの管理
public class ButtonScript : MonoBehaviour
{
	//ボタン
	[SerializeField][Header( "ボタン" )]
	tk2dButtonController	button = null;
	//パーツ
	[SerializeField][Header( "パーツ(sprite)" )]
	tk2dSpriteController[]	spriteParts = null;
	//パーツ
	[SerializeField][Header( "パーツ(sliced)" )]
	tk2dSlicedController[]	slicedParts = null;
	//テキスト
	[SerializeField][Header( "テキスト" )]
	TextMesh[]				textParts = null;

	Color colorTemp;

	//カラーセット
	public Color Color
	{
		// Pushes the full color, alpha included, to the button and every part. Each part array
		// must be assigned, though an empty one is fine, because its Length is read.
		set
		{
			//ボタン
			button.Color = value;
			//パーツ
			for( int i = 0 ; i < spriteParts.Length ; i ++ )
			{
				spriteParts[ i ].Color = value;
			}
			//パーツ2
			for( int i = 0 ; i < slicedParts.Length ; i ++ )
			{
				slicedParts[ i ].Color = value;
			}
			//テキスト
			for( int i = 0 ; i < textParts.Length ; i ++ )
			{
				textParts[ i ].color = value;
			}
		}

		get
		{
			return button.Color;
		}
	}

	//アルファセット
	public float Alpha
	{
		set
		{
			//ボタン
			button.ColorA = value;
			//パーツ
			for( int i = 0 ; i < spriteParts.Length ; i ++ )
			{
				spriteParts[ i ].ColorA = value;
			}
			//パーツ2
			for( int i = 0 ; i < slicedParts.Length ; i ++ )
			{
				slicedParts[ i ].ColorA = value;
			}
			//テキスト
			for( int i = 0 ; i < textParts.Length ; i ++ )
			{
				colorTemp = textParts[ i ].color;
				// TextMesh.color hands back a struct copy, so the alpha is set on colorTemp and
				// written back whole, which keeps each text's own RGB.
				colorTemp.a = value;
				textParts[ i ].color = colorTemp;
			}
		}

		get
		{
			return button.ColorA;
		}
	}

	//ボタンコントローラ取得
	public tk2dButtonController Button
	{
		get
		{
			return button;
		}
	}
	//ボタンテクスチャネーム取得
	public string TextureName
	{
		get
		{
			return button.TextureName;
		}
		set
		{
			button.TextureName = value;
		}
	}
}
