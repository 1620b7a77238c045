/*
 * Holds the racket prefabs in a serialized list indexed by racket number. It clones a prefab on
 * request and exposes a prefab's mesh components and the list length. An index outside the list
 * throws when the list is accessed.
 */
using UnityEngine;
using System.Collections.Generic;

public class RacketListManager : MonoBehaviour
{
    [SerializeField, Header("ラケットリスト")]
    public List<GameObject> objList;

    //----------------------------------------------------------.
    //生成関数1
    public T InstantiateObj<T>(int _no, Vector3 _pos, Quaternion _rot)
    {
        var clonedObj = Instantiate(objList[_no], _pos, _rot);
        // Only T = GameObject returns the clone. Any other T returns default(T), but the clone has
        // already been created in the scene.
        if (typeof(T) == typeof(GameObject))
        {
            return (T)System.Convert.ChangeType(clonedObj, typeof(T));
        }
        else
        {
            return default(T);
        }
    }

    public MeshRenderer GetMeshRenderer(int _no)
    {
        return objList[_no].GetComponent<MeshRenderer>();
    }

    public MeshFilter GetMeshFilter(int _no)
    {
        return objList[_no].GetComponent<MeshFilter>();
    }

    //リスト数を取得.
    public int GetRacketNum()
    {
        return objList.Count;
    }
}
