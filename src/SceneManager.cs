/*
 * Keeps one root object per screen, with only the current one active, and switches between them
 * behind a fade sprite. NextScene starts a coroutine that fades to opaque, closes open overlays,
 * swaps the active root and fades back. While this runs, mFadeFlg blocks a second switch and the
 * back key. If the new screen is listed for reload, its root is rebuilt from a stored copy during
 * the swap. mLayerCloseList is a stack of close callbacks: open layers push onto it, the back key
 * calls the top one, and the layer pops it with CloseComplete once it has closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 画面(レイヤー)の切り替えと、レイヤーを閉じるときのコールバックの管理
/// </summary>
public class SceneManager : SingletonCustom<SceneManager>
{
	public enum SceneType
	{
		TITLE,
		RACKET_SELECT,
		AREA_SELECT,
		MAIN_GAME,
		TUTORIAL,
		MULTI_MENU,
		CLUB_SELECT,
		ONLINE_BATTLE,
		CHALLENGE_SELECT,
		CHALLENGE,
		GACHA,
		SCHOOL_SERIES,
		MAX,
	}

	public enum LayerCloseType
	{
		NORMAL,			// 戻るキーなどで閉じる
		CHANGE_SCENE,	// 画面遷移で閉じる
	}

	public delegate void LayerClose(LayerCloseType _closeType);

	private const float FADE_TIME = 0.25f;

	[Header("各画面のルート(SceneType順)")]
	[SerializeField]
	private GameObject[] arrayLayer;
	[Header("入るたびに作り直す画面")]
	[SerializeField]
	private SceneType[] arrayReloadScene;
	/// <summary>
	/// Indexed by SceneType like arrayLayer. An entry is non-null only for screens in
	/// arrayReloadScene, and _NextScene uses that to decide whether to rebuild.
	/// </summary>
	private GameObject[] arrayLayerOrigin;
	[Header("フェード画像")]
	[SerializeField]
	private tk2dSprite spFade;

	private SceneType mNowScene = SceneType.TITLE;
	private SceneType mPrevScene = SceneType.TITLE;
	private bool mFadeFlg;
	private readonly List<LayerClose> mLayerCloseList = new List<LayerClose>();

	void Awake()
	{
		for (int i = 0; i < arrayLayer.Length; i++)
		{
			arrayLayer[i].SetActive(i == (int)mNowScene);
		}
		// 作り直す画面は手つかずの写しを取っておく
		arrayLayerOrigin = new GameObject[arrayLayer.Length];
		foreach (SceneType type in arrayReloadScene)
		{
			// The copy is made under the same parent while the layer is untouched, so each later
			// visit starts from this state instead of what the last visit left.
			arrayLayerOrigin[(int)type] = Instantiate(arrayLayer[(int)type], arrayLayer[(int)type].transform.parent);
		}
		SetFadeAlpha(0f);
	}

	void Update()
	{
		// 戻るキーで一番上のレイヤーを閉じる
		if (Input.GetKeyDown(KeyCode.Escape) && !mFadeFlg && mLayerCloseList.Count > 0)
		{
			// The callback is not popped here; the layer calls CloseComplete once it has actually
			// closed, so a handler that stays open keeps its entry.
			mLayerCloseList[mLayerCloseList.Count - 1](LayerCloseType.NORMAL);
		}
	}

	/// <summary>
	/// 次の画面へ遷移する
	/// </summary>
	public void NextScene(SceneType _nextScene, LoadingManager.FADE_TYPE _fadeType = LoadingManager.FADE_TYPE.OUT, bool _isSkipFade = false, float _delay = 0f)
	{
		if (mFadeFlg) return;
		mFadeFlg = true;
		// With _isSkipFade both fades take zero time. Otherwise each takes FADE_TIME, for example
		// 0.25 s out plus 0.25 s in, after any _delay.
		StartCoroutine(_NextScene(_nextScene, _isSkipFade ? 0f : FADE_TIME, _delay));
	}

	private IEnumerator _NextScene(SceneType _nextScene, float _fadeTime, float _delay)
	{
		if (_delay > 0f) yield return new WaitForSeconds(_delay);
		yield return StartCoroutine(_Fade(0f, 1f, _fadeTime));

		// 画面の外に重ねたレイヤー(ヘルプ、ポーズなど)だけ閉じる。画面内のレイヤーは画面ごと消える。
		List<LayerClose> closeList = new List<LayerClose>(mLayerCloseList);
		// The stack is emptied before any callback runs. A callback that calls CloseComplete then
		// finds nothing to pop, and the next screen's OnEnable registers onto an empty stack.
		mLayerCloseList.Clear();
		for (int i = closeList.Count - 1; i >= 0; i--)
		{
			Component target = closeList[i].Target as Component;
			// Only callbacks on Components outside the current root are called, top first. The
			// rest are dropped without a call, including those whose target is not a Component,
			// since their layer is hidden with the root.
			if (target != null && !target.transform.IsChildOf(arrayLayer[(int)mNowScene].transform))
			{
				closeList[i](LayerCloseType.CHANGE_SCENE);
			}
		}
		arrayLayer[(int)mNowScene].SetActive(false);
		mPrevScene = mNowScene;
		mNowScene = _nextScene;
		Debug.Log("NextScene : " + mPrevScene + " -> " + mNowScene);
		if (arrayLayerOrigin[(int)mNowScene] != null)
		{
			// 前回の画面を捨て、写しから新しく作る
			Destroy(arrayLayer[(int)mNowScene]);
			// The new copy takes the old object's slot. Destroy removes the old one only at the
			// end of the frame, but it is already inactive from when it was left.
			arrayLayer[(int)mNowScene] = Instantiate(arrayLayerOrigin[(int)mNowScene], arrayLayerOrigin[(int)mNowScene].transform.parent);
		}
		// Activation comes after the swap, so the screen's OnEnable runs on the fresh copy and
		// sees mPrevScene already updated.
		arrayLayer[(int)mNowScene].SetActive(true);

		yield return StartCoroutine(_Fade(1f, 0f, _fadeTime));
		mFadeFlg = false;
	}

	private IEnumerator _Fade(float _from, float _to, float _time)
	{
		// Unscaled time keeps the fade moving while Time.timeScale is 0 during a pause. With _time
		// 0 the loop is skipped; from 0 to 1 over 0.25 s, the alpha is 0.5 at t = 0.125.
		for (float t = 0f; t < _time; t += Time.unscaledDeltaTime)
		{
			SetFadeAlpha(Mathf.Lerp(_from, _to, t / _time));
			yield return null;
		}
		// Sets the exact end value, since the last loop step stops short of it.
		SetFadeAlpha(_to);
	}

	private void SetFadeAlpha(float _alpha)
	{
		Color col = spFade.color;
		col.a = _alpha;
		spFade.color = col;
	}

	public bool GetFadeFlg() { return mFadeFlg; }
	public SceneType GetNowScene() { return mNowScene; }
	public bool CheckNowScene(SceneType _type) { return mNowScene == _type; }
	public bool CheckPrevScene(SceneType _type) { return mPrevScene == _type; }

	/// <summary>
	/// 今開いたレイヤーを閉じるときのコールバックを積む
	/// </summary>
	public void AddNowLayerCloseCallBack(LayerClose _callBack)
	{
		mLayerCloseList.Add(_callBack);
	}

	public LayerClose GetNowLayerCloseCallBack()
	{
		// Returns null when no layer is open.
		return mLayerCloseList.Count > 0 ? mLayerCloseList[mLayerCloseList.Count - 1] : null;
	}

	/// <summary>
	/// 一番上のレイヤーが閉じ終わった
	/// </summary>
	public void CloseComplete()
	{
		// Popping an empty stack does nothing, which happens after a scene change has already
		// cleared it.
		if (mLayerCloseList.Count > 0)
		{
			mLayerCloseList.RemoveAt(mLayerCloseList.Count - 1);
		}
	}
}
