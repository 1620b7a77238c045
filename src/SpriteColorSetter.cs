/*
 * Sets or fades the alpha of a tk2d sprite or sliced sprite on the same object while keeping its
 * RGB. SetAlpha applies a clamped value at once. FadeOut and FadeIn reset alpha to 1 or 0 and let
 * Update step it by speed per second until it reaches either bound.
 */
using UnityEngine;

/// <summary>
/// スプライトの色を設定するクラス
/// </summary>
public class SpriteColorSetter : MonoBehaviour
{
	private tk2dSprite targetSprite = null;			// 対象のスプライト
	private tk2dSlicedSprite targetSpriteSliced = null;			// 対象のスライススプライト

	private float alpha = 0f;	// アルファ値
	private float speed = 0f;		// 速度
	private bool isFading = false;	// フェード中か

	/// <summary>
	/// 直接アルファ値を指定する
	/// </summary>
	/// <param name="_alpha">アルファ値</param>
	public void SetAlpha( float _alpha )
	{
		// Out-of-range input is clamped, so 1.5 becomes 1. When neither sprite type was found, the
		// call does nothing.
		_alpha = Mathf.Clamp( _alpha, 0f, 1f );

		// スプライト
		if( targetSprite != null )
		{
			targetSprite.color = new Color( targetSprite.color.r, targetSprite.color.g, targetSprite.color.b, _alpha );
		}

		// スライススプライト
		if( targetSpriteSliced != null )
		{
			targetSpriteSliced.color = new Color( targetSpriteSliced.color.r, targetSpriteSliced.color.g, targetSpriteSliced.color.b, _alpha );
		}
	}

	/// <summary>
	/// フェードアウト開始
	/// </summary>
	public void FadeOut( float _speed = -2f )
	{
		if( targetSprite == null && targetSpriteSliced == null )
		{
			return;
		}

		// The fade always restarts from fully opaque, whatever the current alpha. With the default
		// speed -2 it reaches 0 in 0.5 s, and a speed of zero or above ends the fade on the first
		// Update.
		this.alpha = 1f;
		this.speed = _speed;
		this.isFading = true;

		// スプライト
		if( targetSprite != null )
		{
			targetSprite.color = new Color( targetSprite.color.r, targetSprite.color.g, targetSprite.color.b, alpha );
		}

		// スライススプライト
		if( targetSpriteSliced != null )
		{
			targetSpriteSliced.color = new Color( targetSpriteSliced.color.r, targetSpriteSliced.color.g, targetSpriteSliced.color.b, alpha );
		}
	}

	/// <summary>
	/// フェードイン開始
	/// </summary>
	public void FadeIn( float _speed = 2f )
	{
		if( targetSprite == null && targetSpriteSliced == null )
		{
			return;
		}

		// The fade always restarts from fully transparent. With the default speed 2 it reaches 1
		// in 0.5 s.
		this.alpha = 0f;
		this.speed = _speed;
		this.isFading = true;

		// スプライト
		if( targetSprite != null )
		{
			targetSprite.color = new Color( targetSprite.color.r, targetSprite.color.g, targetSprite.color.b, alpha );
		}

		// スライススプライト
		if( targetSpriteSliced != null )
		{
			targetSpriteSliced.color = new Color( targetSpriteSliced.color.r, targetSpriteSliced.color.g, targetSpriteSliced.color.b, alpha );
		}
	}

	//-------------------------------------------------------
	// 更新
	//-------------------------------------------------------
	void Update()
	{
		// フェード中は
		if( isFading )
		{
			// フェード処理
			this.alpha = Mathf.Clamp( this.alpha + ( this.speed * Time.deltaTime ), 0f, 1f );
			// スプライト
			if( targetSprite != null )
			{
				targetSprite.color = new Color( targetSprite.color.r, targetSprite.color.g, targetSprite.color.b, alpha );
			}
			// スライススプライト
			if( targetSpriteSliced != null )
			{
				targetSpriteSliced.color = new Color( targetSpriteSliced.color.r, targetSpriteSliced.color.g, targetSpriteSliced.color.b, alpha );
			}

			// Clamping makes alpha land exactly on 0 or 1, so the fade stops there. It also stops
			// when a fade hits the bound it started from.
			if( this.alpha == 0f || this.alpha == 1f )
			{
				this.isFading = false;
			}
		}
	}

	//-------------------------------------------------------
	// 初期化
	//-------------------------------------------------------
	void Awake()
	{
		// スプライトチェック
		this.targetSprite = GetComponent<tk2dSprite>();
		// The sliced sprite is looked up only when no plain sprite exists, so at most one target
		// is ever set.
		if( this.targetSprite == null )
		{
			// スプライトがなければスライススプライトもチェック
			this.targetSpriteSliced = GetComponent<tk2dSlicedSprite>();
		}
	}
}
