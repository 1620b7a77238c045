/*
 * Pulses an object's scale around the size captured in Awake. With scaleWidth 0.1 it swings
 * between 0.9 and 1.1 times that size, once every cycleTime seconds. ResetScale restarts the cycle
 * from the base size.
 */
using UnityEngine;

/// <summary>
/// 目立たせたいボタンを脈打つように拡縮する
/// </summary>
public class ObjectStress : MonoBehaviour
{
	[SerializeField]
	private float scaleWidth = 0.1f;
	[SerializeField]
	private float cycleTime = 1f;

	private Vector3 defScale = Vector3.one;
	private float time;

	void Awake()
	{
		defScale = transform.localScale;
	}

	void Update()
	{
		time += Time.deltaTime;
		float scale = 1f + scaleWidth * Mathf.Sin(time / cycleTime * Mathf.PI * 2f);
		transform.localScale = defScale * scale;
	}

	/// <summary>
	/// 元の大きさに戻して最初から
	/// </summary>
	public void ResetScale()
	{
		time = 0f;
		transform.localScale = defScale;
	}
}
