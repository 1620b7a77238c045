/*
 * Spins an icon while shown. Update turns it about Z by −rotSpeed degrees per second, so the
 * default 360 gives one clockwise turn each second. Init resets the angle and hides the object.
 */
using UnityEngine;

/// <summary>
/// 通信中のアニメーション。アイコンを回し続ける。
/// </summary>
public class AccessAnimation : MonoBehaviour
{
	[SerializeField]
	private Transform icon;
	[SerializeField]
	private float rotSpeed = 360f;

	private bool isPlay;

	public void Init()
	{
		isPlay = false;
		icon.localEulerAngles = Vector3.zero;
		gameObject.SetActive(false);
	}

	public void StartAnimation()
	{
		gameObject.SetActive(true);
		isPlay = true;
	}

	public void EndAnimation()
	{
		isPlay = false;
		gameObject.SetActive(false);
	}

	void Update()
	{
		if (isPlay)
		{
			icon.Rotate(0f, 0f, -rotSpeed * Time.deltaTime);
		}
	}
}
