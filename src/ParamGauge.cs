/*
 * Shows a value as a bar: SetData passes value/maxValue, clamped to 0–1, to the gauge's X scale,
 * so 10 of 20 gives 0.5.
 */
using UnityEngine;

/// <summary>
/// ラケットの能力値ゲージ。値の分だけゲージを伸ばす。
/// </summary>
public class ParamGauge : MonoBehaviour
{
	[SerializeField, Header("ゲージ")]
	private Transform gauge;
	[SerializeField, Header("ゲージ最大の値")]
	private float maxValue = 20f;

	public void SetData(float _value)
	{
		gauge.SetLocalScaleX(Mathf.Clamp01(_value / maxValue));
	}
}
