/*
 * Holds one desk's scene setup: its type, its camera start point, its front and back colliders and
 * the objects placed on it. Callers read these through the getters. GetFallObjectIdx reports which
 * area objects sit low enough, SetSuspendResume destroys an area object by index, and SetDrop
 * scatters the front and back objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeskSetting : MonoBehaviour {

	[SerializeField]
	[Header("エリア配置オブジェクト配列")]
	private GameObject[] arrayAreaObj;
	[Header("机種別")]
	[SerializeField]
	private GameDataParams.DeskType deskType;
	[SerializeField]
	[Header("手前サイド配置オブジェクト")]
	private GameObject[] arrayObjFront;
	[Header("奥サイド配置オブジェクト")]
	[SerializeField]
	private GameObject[] arrayObjBack;
	[SerializeField]
	[Header("手前サイド当たり判定")]
	private BoxCollider colFront;
	[SerializeField]
	[Header("奥サイド当たり判定")]
	private BoxCollider colBack;
	[SerializeField]
	[Header("カメラ開始地点")]
	private Vector3 posDefCamera = new Vector3(0f, 16.48f, -5.06f);

	public Vector3 PosDefCamera{ get{ return posDefCamera; } }
	public GameDataParams.DeskType DeskType{ get{ return deskType; } } 

	public int GetDeskNo() {
		return (int)deskType;
	}

	public BoxCollider GetFrontCol() {
		return colFront;	
	}

	public BoxCollider GetBackCol() {
		return colBack;
	}

	/// <summary>
	/// Collects the indices of area objects whose Rigidbody, on the object itself or else the first
	/// found in its children, sits at world height 670 or below. Null slots and objects without a
	/// Rigidbody are skipped, and the list is empty when none match.
	/// </summary>
	public List<int> GetFallObjectIdx() {
		List<int> idx_list = new List<int>();
		//配置されている物理オブジェの障害物を残すか消すか判定
		for(int i = 0; i < arrayAreaObj.Length; i++) {
			if(arrayAreaObj[i] != null) {
				Rigidbody rigid = arrayAreaObj[i].GetComponent<Rigidbody>();
				if(rigid == null) {
					rigid = arrayAreaObj[i].GetComponentInChildren<Rigidbody>();
				}
				if(rigid != null) {
					//高さで判定
					if(rigid.transform.position.y <= 670f) {
						idx_list.Add(i);
					}
				}
			}
		}

		return idx_list;
	}

	public void SetSuspendResume(int _idx) {
		if(arrayAreaObj[_idx] != null) {
			Destroy(arrayAreaObj[_idx]);
		}
	}

	/// <summary>
	/// Front objects land within ±size/2.5 of collider 0's local position and back objects within
	/// ±size/3 of collider 1's, e.g. a size.x of 10 gives ±4 at the front and about ±3.33 at the
	/// back. Heights are kept, and at least two colliders are needed.
	/// </summary>
	public void SetDrop(BoxCollider[] _array_drop_col) 
    {
		//座標_array_drop_colからランダムな位置になるようにセットし直し
		for(int i = 0; i < arrayObjFront.Length; i++) {
			arrayObjFront[i].transform.localPosition = new Vector3(
				_array_drop_col[0].transform.localPosition.x + Random.Range(-_array_drop_col[0].size.x / 2.5f, _array_drop_col[0].size.x / 2.5f),
				arrayObjFront[i].transform.localPosition.y,
				_array_drop_col[0].transform.localPosition.z + Random.Range(-_array_drop_col[0].size.z / 2.5f, _array_drop_col[0].size.z / 2.5f)
			);
        }

		for(int i = 0; i < arrayObjBack.Length; i++) {
			arrayObjBack[i].transform.localPosition = new Vector3(
				_array_drop_col[1].transform.localPosition.x + Random.Range(-_array_drop_col[1].size.x / 3.0f, _array_drop_col[1].size.x / 3.0f),
				arrayObjBack[i].transform.localPosition.y,
				_array_drop_col[1].transform.localPosition.z + Random.Range(-_array_drop_col[1].size.z / 3.0f, _array_drop_col[1].size.z / 3.0f)
			);
		}
    }
}
