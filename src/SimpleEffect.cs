/*
 * Removes its game object lifeTime seconds after Start, using the inherited WaitAfterExec delayed
 * call.
 */
using UnityEngine;

/// <summary>
/// シンプルエフェクトクラス
/// </summary>
public class SimpleEffect : MonoBehaviourExtension
{
	[SerializeField,Header("削除までの時間")]
	private float lifeTime = 0f;

	//-------------------------------------------------------
	// 開始
	//-------------------------------------------------------
	void Start()
	{
		WaitAfterExec( lifeTime, () => {
			Destroy( this.gameObject );
		} );
	}
}
