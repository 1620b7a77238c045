/*
 * Keeps tk2d sprites and text in step with animated values each LateUpdate, also in edit mode.
 * Sprite colour or scale that differs from the cached copy triggers a rebuild, while the public
 * textColor and textScale are written into the text mesh and committed whenever they differ.
 */
using UnityEngine;

[ExecuteInEditMode]
public class tk2dAnimationAdapter : MonoBehaviour
{
    private tk2dBaseSprite	sprite;
    private tk2dTextMesh	textMesh;
    private Color			color		= Color.white;
    private Vector3			scale		= Vector3.one;
    public Color			textColor	= Color.white;
    public Vector3			textScale	= Vector3.one;

	// Use this for initialization
	void Start ()
	{
        sprite		= GetComponent<tk2dBaseSprite>();
		textMesh	= GetComponent<tk2dTextMesh>();

		// Caching the starting values avoids a needless rebuild on the first frame.
		if (sprite != null)
		{
			color	= sprite.color;
			scale	= sprite.scale;
		}

		if (textMesh != null)
		{
			// Copying the mesh values here stops the white defaults from overwriting the text on
			// the first update.
			textColor	= textMesh.color;
			textScale	= textMesh.scale;
		}
	}

	void LateUpdate()
	{
		DoUpdate();
	}

	void DoUpdate()
	{
		if (sprite != null)
		{
			if (sprite.color != color || sprite.scale != scale)
			{
				color	= sprite.color;
				scale	= sprite.scale;
				sprite.Build();
			}
		}

		if (textMesh != null)
		{
			if (textMesh.color != textColor || textMesh.scale != textScale)
			{
				textMesh.color	= textColor;
				textMesh.scale	= textScale;
				textMesh.Commit();
			}
		}
	}
}
