/*
 * On Awake, gives each target renderer a material drawn independently from the candidates. Integer
 * Random.Range excludes its upper bound, so every index is valid, and an empty list leaves each
 * material as it was.
 */
using System;
using UnityEngine;

/// <summary>
/// ランダムマテリアル設定クラス
/// </summary>
public class RandomMaterialSetting : MonoBehaviour
{
	[SerializeField,Header("対象レンダラー")]
	private Renderer [] arrayTargetRenderer = null;
	[SerializeField,Header("設定候補マテリアル")]
	private Material [] arraySettingMat = null;

	//-------------------------------------------------------
	// 開始
	//-------------------------------------------------------
	void Awake()
	{
		for( int i = 0; i < arrayTargetRenderer.Length; i++ )
		{
			if( arraySettingMat.Length > 0 )
			{
				arrayTargetRenderer[i].material = arraySettingMat[UnityEngine.Random.Range( 0,arraySettingMat.Length )];
			}
		}
	}
}
