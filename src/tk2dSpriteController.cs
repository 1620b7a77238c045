/*
 * Wraps the tk2dBaseSprite on the same object to set its colour, alpha and sprite name.
 */
using UnityEngine;

/// <summary>
/// 同じオブジェクトの2D Toolkitスプライトを色・画像名で操作する
/// </summary>
public class tk2dSpriteController : MonoBehaviour
{
	private tk2dBaseSprite mSprite;

	protected tk2dBaseSprite Sprite
	{
		get
		{
			// Fetched on first use, and fetched again once the cached component is destroyed.
			if (mSprite == null)
			{
				mSprite = GetComponent<tk2dBaseSprite>();
			}
			return mSprite;
		}
	}

	public Color Color
	{
		get { return Sprite.color; }
		set { Sprite.color = value; }
	}

	public float ColorA
	{
		get { return Sprite.color.a; }
		set
		{
			// Color is a struct, so the alpha is changed on a copy and written back.
			Color col = Sprite.color;
			col.a = value;
			Sprite.color = col;
		}
	}

	public string TextureName
	{
		get { return Sprite.CurrentSprite.name; }
		set { Sprite.SetSprite(value); }
	}
}
