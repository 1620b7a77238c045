/*
 * Drives a full-screen sprite's alpha with iTween. FadeIn tweens towards 1 and calls _end after
 * _time plus _wait; FadeOut tweens towards 0. Each stops any running tween and starts from the
 * current alpha, so a new fade takes over mid-way.
 */
using System;
using UnityEngine;

/// <summary>
/// 画面全体のフェード
/// </summary>
public class Fade : MonoBehaviour
{
	[SerializeField]
	private tk2dSprite spFade;

	/// <summary>
	/// _time秒で暗くし、_wait秒待ってから_endを呼ぶ
	/// </summary>
	public void FadeIn(float _time, float _wait, Action _end = null)
	{
		spFade.gameObject.SetActive(true);
		iTween.Stop(gameObject);
		// iTween calls SetAlpha by name on each update, so that method name must stay as it is.
		iTween.ValueTo(gameObject, iTween.Hash("from", spFade.color.a, "to", 1f, "time", _time, "easetype", iTween.EaseType.linear, "onupdate", "SetAlpha"));
		StartCoroutine(_End(_time + _wait, _end));
	}

	/// <summary>
	/// _time秒で明るくする
	/// </summary>
	public void FadeOut(float _time)
	{
		iTween.Stop(gameObject);
		iTween.ValueTo(gameObject, iTween.Hash("from", spFade.color.a, "to", 0f, "time", _time, "easetype", iTween.EaseType.linear, "onupdate", "SetAlpha"));
	}

	private System.Collections.IEnumerator _End(float _time, Action _end)
	{
		yield return new WaitForSeconds(_time);
		if (_end != null)
		{
			_end();
		}
	}

	private void SetAlpha(float _alpha)
	{
		Color col = spFade.color;
		col.a = _alpha;
		spFade.color = col;
	}
}
