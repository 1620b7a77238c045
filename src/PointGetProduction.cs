/*
 * Shows a "+nP" popup. After an optional delay the text grows from scale 0 to 1 over 0.3 s and a
 * sound plays. Held-point displays then refresh, and after SHOW_TIME the popup hides and the end
 * callback runs.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ポイント獲得の演出。「+〇P」を出して消す。
/// </summary>
public class PointGetProduction : SingletonCustom<PointGetProduction>
{
	private const float SHOW_TIME = 1.5f;

	[SerializeField]
	private GameObject root;
	[SerializeField]
	private TextMesh textPoint;

	/// <summary>
	/// 演出開始。_isUpdateDisplayなら(ふつうは)所持ポイント表示を新しい値へ進める。
	/// </summary>
	public void Start(int _point, bool _isPlaySe = true, Action _endCallBack = null, float _delay = 0f, bool _isUpdateDisplay = true)
	{
		// Stopping all coroutines first means a new call cancels any pending one, whose end
		// callback then never runs.
		StopAllCoroutines();
		StartCoroutine(_Production(_point, _isPlaySe, _endCallBack, _delay, _isUpdateDisplay));
	}

	private IEnumerator _Production(int _point, bool _isPlaySe, Action _endCallBack, float _delay, bool _isUpdateDisplay)
	{
		if (_delay > 0f)
		{
			yield return new WaitForSeconds(_delay);
		}
		textPoint.text = "+" + _point + "P";
		root.SetActive(true);
		root.transform.localScale = new Vector3(0f, 0f, 1f);
		iTween.ScaleTo(root, iTween.Hash("x", 1f, "y", 1f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		if (_isPlaySe)
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.POINT_GET);
		}
		if (_isUpdateDisplay)
		{
			// Every HavePointDisplay in the scene is found afresh on each call.
			foreach (HavePointDisplay display in FindObjectsOfType<HavePointDisplay>())
			{
				display.UpdateDisplay();
			}
		}
		yield return new WaitForSeconds(SHOW_TIME);
		root.SetActive(false);
		if (_endCallBack != null)
		{
			_endCallBack();
		}
	}
}
