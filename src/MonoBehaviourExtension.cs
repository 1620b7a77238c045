/*
 * Base class that adds a delayed call and a check of whether this object owns the top layer's
 * close callback.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// MonoBehaviour に共通の便利機能を足した基底クラス
/// </summary>
public class MonoBehaviourExtension : MonoBehaviour
{
	/// <summary>
	/// 指定秒数待ってから処理を実行する
	/// </summary>
	public void WaitAfterExec(float _time, Action _act)
	{
		StartCoroutine(_WaitAfterExec(_time, _act));
	}

	private IEnumerator _WaitAfterExec(float _time, Action _act)
	{
		yield return new WaitForSeconds(_time);
		_act();
	}

	/// <summary>
	/// 自分のレイヤーが一番上にあり、入力を受け付けてよいか
	/// </summary>
	public bool IsActive()
	{
		// True only when the most recently registered close callback is an instance method of this
		// same object; no callback gives false.
		SceneManager.LayerClose callBack = SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack();
		return callBack != null && ReferenceEquals(callBack.Target, this);
	}
}
