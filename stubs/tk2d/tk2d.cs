// Stand-in for 2D Toolkit's sprites, sliced sprites, text meshes, sprite collections and camera:
// they hold their values (colour, sprite name, scale, dimensions) and draw nothing.
using UnityEngine;

/// <summary>
/// Sprite, text and camera values are held without drawing; CurrentSprite falls back to a
/// definition named spriteName.
/// </summary>
public class tk2dSpriteDefinition
{
	public string name;
	public Vector3 untrimmedSize = Vector3.one;
	public Bounds GetUntrimmedBounds() { return new Bounds(Vector3.zero, untrimmedSize); }
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public int Count { get { return spriteDefinitions.Length; } }
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public tk2dSpriteCollectionData Collection;
	public string spriteName = "";
	public int spriteId;

	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			if (Collection != null && spriteId >= 0 && spriteId < Collection.Count) return Collection.spriteDefinitions[spriteId];
			return new tk2dSpriteDefinition { name = spriteName };
		}
	}

	public void SetSprite(string name) { spriteName = name; }
	public void SetSprite(tk2dSpriteCollectionData collection, int id)
	{
		Collection = collection;
		spriteId = id;
		spriteName = CurrentSprite.name;
	}
	/// <summary>
	/// This is empty here, unlike 2D Toolkit, where Build rebuilds the sprite's mesh.
	/// </summary>
	public void Build() { }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions = new Vector2(100, 100);
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public void Commit() { }
}

public class tk2dCamera : MonoBehaviour
{
	public float nativeResolutionWidth = 720f;
	public float nativeResolutionHeight = 1280f;
}
