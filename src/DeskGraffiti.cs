/*
 * Scatters one randomly chosen decal sprite per sprite collection onto a desk and tints them.
 * UpdateGraffiti picks, places and rotates each sprite inside the desk collider with the same
 * index. SetColor reruns that and then applies a tint chosen by desk index. The collection, sprite
 * and collider arrays are matched by index.
 */
using UnityEngine;

public class DeskGraffiti : MonoBehaviour {

	[SerializeField]
	[Header("スプライトコレクション")]
	private tk2dSpriteCollectionData[] arrayCollectionData;
	[Header("画像配列")]
	[SerializeField]
	private tk2dSprite[] arraySprite;

	private readonly float WORLD_SIZE = 2.8f;
	private readonly float SPRITE_SIZE = 286f;

	public void SetColor(int _desk_idx, Vector3 _pos_desk, BoxCollider[] _array_col_desk) {
		UpdateGraffiti(_pos_desk, _array_col_desk);

		// Desk index 3 gets plain white; every other index gets the same brownish tint.
		if(_desk_idx == 3) {
			for(int i = 0; i < arraySprite.Length; i++) {
				arraySprite[i].color = Color.white;
			}
		} else {
			for(int i = 0; i < arraySprite.Length; i++) {
				arraySprite[i].color = new Color32(107, 90, 80, 255);
			}
		}
	}

	public void UpdateGraffiti(Vector3 _pos_desk, BoxCollider[] _array_col_desk) {
		for(int i = 0; i < arrayCollectionData.Length; i++) {
			int idx = -1;
			//コレクションの数だけランダム
			idx = Random.Range(0, arrayCollectionData[i].Count);
			//スプライトセットしたあと、全体のサイズをもらう
			arraySprite[i].SetSprite(arrayCollectionData[i], idx);
			Vector3 size = arraySprite[i].CurrentSprite.GetUntrimmedBounds().size;
			//長いほうの辺をもらう
			float size_z = (size.x > size.y)? size.x : size.y;
			//ワールドサイズでの長いほうの辺の長さに変換して、当たり判定の大きさと比較する
			float offset = WORLD_SIZE / SPRITE_SIZE * size_z;

			arraySprite[i].transform.SetLocalPosition(
				_pos_desk.x + _array_col_desk[i].center.x + Random.Range(-(_array_col_desk[i].size.x - offset) / 2, (_array_col_desk[i].size.x - offset) / 2), 
				arraySprite[i].transform.localPosition.y, 
				_pos_desk.z + _array_col_desk[i].center.z + Random.Range(-(_array_col_desk[i].size.z - offset) / 2, (_array_col_desk[i].size.z - offset) / 2)
			);
			arraySprite[i].transform.SetEulerAnglesY(Random.Range(0f, 360f));
		}
	}	
}
