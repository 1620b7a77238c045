/*
 * Once at start, scales the attached particle system's gravity by the x scale of an optional
 * reference transform, so a scaled effect falls in proportion. Gravity is left unchanged when no
 * transform is assigned.
 */
using UnityEngine;

/// <summary>
/// ラケットエフェクトクラス
/// </summary>
public class RacketEffect : MonoBehaviour
{
	[SerializeField,Header("スケールのベースにするオブジェクト")]
	private Transform baseScaleObj = null;

	//-------------------------------------------------------
	// 開始
	//-------------------------------------------------------
	void Start()
	{
		// baseScaleObjに設定されていれば、重力加速度の調整を行う
		if( baseScaleObj != null )
		{
			this.GetComponent<ParticleSystem>().gravityModifier *= baseScaleObj.localScale.x;
		}
	}
}
