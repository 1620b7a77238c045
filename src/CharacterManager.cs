/*
 * Shows one of two characters, chosen by number, with its face, hands, effects and a speech
 * bubble. Show sets the character, face and scale, then either appears at once or fades in through
 * an iTween value tween whose callbacks drive alpha. Hide and SetVisible undo this the same way. A
 * normal face runs a blink coroutine that cycles closed, half-closed and open sprites, while
 * special faces show a fixed sprite. Effects follow the isPlayEffect flag, which Show raises and
 * HideEffect clears, and sprite names are built from the character number padded to two digits.
 */
using System.Collections;
using UnityEngine;

public class CharacterManager : SingletonCustom<CharacterManager>
{
	[SerializeField]
	private tk2dSprite caddieSprite;

	[SerializeField]
	private tk2dSprite faceSprite;

	[SerializeField]
	private tk2dSprite[] girlHandSprite;

	[SerializeField]
	private tk2dSprite boyHandSprite;

	[SerializeField]
	private GameObject shineEffect;

	[SerializeField]
	private GameObject exclamationEffect;

	[SerializeField]
	private GameObject[] exclamationSprite;

	[SerializeField]
	private GameObject foggyEffect;

	[SerializeField]
	private GameObject wordObj;

	[SerializeField]
	private TextMesh wordText;

	/// <summary>
	/// Face remembered for the effect shown when a fade-in ends or visibility returns.
	/// </summary>
	private FaceType faceType = FaceType.NORMAL;

	private int charaType;

	/// <summary>
	/// Holds 0 or 1 and is used when Show is asked for character 2; set by SetRandomChara.
	/// </summary>
	private int randomChara;

	private int exclamationNum = 1;

	private float scale = 1f;

	private bool isPlayEffect;

	/// <summary>
	/// Blink timing in seconds. A blink lasts timeBlink plus jitter within ±fluctuation, with
	/// halfOpenRate of it spent half-closed. Every interval, a blink starts with probability 1 −
	/// threshold.
	/// </summary>
	private float timeBlink = 0.15f;

	private float halfOpenRate = 0.05f;

	private float fluctuation = 0.05f;

	private float threshold = 0.3f;

	private float interval = 2f;

	private Status eyeStatus = Status.Open;

	private bool isBlink;

	private float fluctTime;

	public enum FaceType
	{
		SP_0 = 0,
		SP_1 = 1,
		SP_2 = 2,
		SP_3 = 3,
		NORMAL = 4,
		MAX = 5
	}

	private enum Status
	{
		Close = 0,
		HalfClose = 1,
		Open = 2
	}

	private void Start()
	{
		caddieSprite.gameObject.SetActive(false);
	}

	public void Show(int _charaType, Vector3 _pos, FaceType _faceType = FaceType.NORMAL, float _scale = 1f, bool _isFade = false, float _fadeTime = 0.5f)
	{
		faceType = _faceType;
		scale = _scale;
		charaType = _charaType;
		// Character 2 means use the stored random pick, so SetRandomChara must run first or 0 is
		// used.
		if (charaType == 2)
		{
			charaType = randomChara;
		}
		// Raised here so ShowEffect, whether it runs now or after the fade, actually shows the
		// effects.
		isPlayEffect = true;
		if (_isFade)
		{
			caddieSprite.color = new Color(1f, 1f, 1f, 0f);
			faceSprite.color = new Color(1f, 1f, 1f, 0f);
			for (int i = 0; i < girlHandSprite.Length; i++)
			{
				girlHandSprite[i].color = new Color(1f, 1f, 1f, 0f);
			}
			boyHandSprite.color = new Color(1f, 1f, 1f, 0f);
			// Stops any running fade on this object before starting a new one from alpha 0.
			// SetFadeAlpha runs on each update and CompleteFadeIn shows the effects at the end.
			iTween.Stop(base.gameObject);
			iTween.ValueTo(base.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", _fadeTime, "easetype", iTween.EaseType.linear, "onupdate", "SetFadeAlpha", "oncomplete", "CompleteFadeIn"));
		}
		else
		{
			caddieSprite.color = Color.white;
			faceSprite.color = Color.white;
			for (int j = 0; j < girlHandSprite.Length; j++)
			{
				girlHandSprite[j].color = Color.white;
			}
			boyHandSprite.color = Color.white;
			ShowEffect(_faceType);
		}
		// For character 1 this loads "cady01_body".
		caddieSprite.SetSprite("cady" + charaType.ToString().PadLeft(2, '0') + "_body");
		caddieSprite.transform.position = _pos;
		// Face offsets exist only for characters 0 and 1; other numbers keep the current face
		// position.
		if (charaType == 0)
		{
			faceSprite.transform.SetLocalPosition(-11.5f, 12.2f, -0.1f);
		}
		else if (charaType == 1)
		{
			faceSprite.transform.SetLocalPosition(7.8f, 11.7f, -0.1f);
		}
		if (_faceType == FaceType.NORMAL)
		{
			StartBlink();
		}
		else
		{
			// StopCoroutine by name stops only coroutines started by name, which is how StartBlink
			// starts this one.
			StopCoroutine("RandomChangeBlink");
			// Special faces use their enum value, so SP_2 on character 0 gives
			// "cady00_face_sp_02".
			faceSprite.SetSprite("cady" + charaType.ToString().PadLeft(2, '0') + "_face_sp_" + ((int)_faceType).ToString().PadLeft(2, '0'));
		}
		SetHand(charaType, _faceType);
		caddieSprite.transform.SetLocalScaleX(_scale);
		caddieSprite.transform.SetLocalScaleY(_scale);
		caddieSprite.gameObject.SetActive(true);
	}

	public void Hide(float _delay = 0f, bool _isFade = false, float _fadeTime = 0.5f)
	{
		StopCoroutine("RandomChangeBlink");
		if (_isFade)
		{
			// The fade-out runs after _delay. FadeOutStart makes the sprite visible and opaque,
			// SetFadeAlpha lowers alpha, and CompleteFadeOut deactivates it.
			iTween.ValueTo(base.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", _fadeTime, "delay", _delay, "easetype", iTween.EaseType.linear, "onstart", "FadeOutStart", "onupdate", "SetFadeAlpha", "oncomplete", "CompleteFadeOut"));
			return;
		}
		// Stops both the fade tween on this object and any move tween on the sprite, then resets
		// colors to white so the next instant Show starts opaque.
		iTween.Stop(base.gameObject);
		iTween.Stop(caddieSprite.gameObject);
		caddieSprite.gameObject.SetActive(false);
		caddieSprite.color = Color.white;
		faceSprite.color = Color.white;
		for (int i = 0; i < girlHandSprite.Length; i++)
		{
			girlHandSprite[i].color = Color.white;
		}
		boyHandSprite.color = Color.white;
		HideEffect();
		exclamationNum = 1;
	}

	public void MoveTo(Vector3 _pos, float _time, float _delay = 0f, iTween.EaseType _easeType = iTween.EaseType.linear, bool _isFade = false, float _fadeFrom = 0f, float _fadeTo = 1f, float _fadeTime = 0.5f)
	{
		// Moves the sprite object while an optional fade runs on this object with the same delay;
		// the fade has no completion callback, so effects are not shown again.
		iTween.MoveTo(caddieSprite.gameObject, iTween.Hash("position", _pos, "time", _time, "delay", _delay, "easetype", _easeType));
		if (_isFade)
		{
			iTween.ValueTo(base.gameObject, iTween.Hash("from", _fadeFrom, "to", _fadeTo, "time", _fadeTime, "delay", _delay, "onupdate", "SetFadeAlpha"));
		}
	}

	public void SetPosition(Vector3 _pos)
	{
		caddieSprite.transform.position = _pos;
	}

	public void SetExclamationNum(int _num)
	{
		// Values outside 1 to 3 fall back to 1.
		if (_num >= 1 && _num <= 3)
		{
			exclamationNum = _num;
		}
		else
		{
			exclamationNum = 1;
		}
	}

	public void SetRandomChara()
	{
		// Integer Random.Range excludes its upper bound, so this gives 0 or 1.
		randomChara = Random.Range(0, 2);
	}

	private void StartBlink()
	{
		// Resets to open eyes with no blink in progress before restarting the coroutine, so a
		// restart never resumes mid-blink.
		ResetBlink();
		StopCoroutine("RandomChangeBlink");
		StartCoroutine("RandomChangeBlink");
	}

	private void ResetBlink()
	{
		SetOpenEyes();
		isBlink = false;
		faceSprite.SetSprite("cady" + charaType.ToString().PadLeft(2, '0') + "_face_00");
	}

	private void SetCloseEyes()
	{
		eyeStatus = Status.Close;
		faceSprite.SetSprite("cady" + charaType.ToString().PadLeft(2, '0') + "_face_02");
	}

	private void SetHalfCloseEyes()
	{
		eyeStatus = Status.HalfClose;
		faceSprite.SetSprite("cady" + charaType.ToString().PadLeft(2, '0') + "_face_01");
	}

	private void SetOpenEyes()
	{
		eyeStatus = Status.Open;
		faceSprite.SetSprite("cady" + charaType.ToString().PadLeft(2, '0') + "_face_00");
	}

	private IEnumerator RandomChangeBlink()
	{
		while (true)
		{
			// Steps through one blink: closed, then half-closed, then open, which ends it.
			while (isBlink)
			{
				switch (eyeStatus)
				{
				case Status.Open:
					SetCloseEyes();
					// With zero jitter the eyes stay closed for 0.15 × 0.95 = 0.1425 s, then
					// half-closed for 0.15 × 0.05 = 0.0075 s.
					yield return new WaitForSeconds((timeBlink + fluctTime) * (1f - halfOpenRate));
					break;
				case Status.Close:
					SetHalfCloseEyes();
					yield return new WaitForSeconds((timeBlink + fluctTime) * halfOpenRate);
					break;
				case Status.HalfClose:
					SetOpenEyes();
					isBlink = false;
					yield return null;
					break;
				}
			}
			// About 70% of checks start a blink, and the next check comes after interval seconds
			// whether or not one ran.
			if (Random.Range(0f, 1f) > threshold)
			{
				isBlink = true;
				fluctTime = Random.Range(0f - fluctuation, fluctuation);
			}
			yield return new WaitForSeconds(interval);
		}
	}

	/// <summary>
	/// Tween update callback that sets this alpha, with a full white tint, on the body, the face
	/// and every hand sprite.
	/// </summary>
	private void SetFadeAlpha(float _value)
	{
		caddieSprite.color = new Color(1f, 1f, 1f, _value);
		faceSprite.color = new Color(1f, 1f, 1f, _value);
		for (int i = 0; i < girlHandSprite.Length; i++)
		{
			girlHandSprite[i].color = new Color(1f, 1f, 1f, _value);
		}
		boyHandSprite.color = new Color(1f, 1f, 1f, _value);
	}

	private void CompleteFadeIn()
	{
		ShowEffect(faceType);
	}

	private void FadeOutStart()
	{
		// Forces a visible, opaque starting state and hides effects before the alpha tween takes
		// over.
		caddieSprite.gameObject.SetActive(true);
		caddieSprite.color = Color.white;
		faceSprite.color = Color.white;
		for (int i = 0; i < girlHandSprite.Length; i++)
		{
			girlHandSprite[i].color = Color.white;
		}
		boyHandSprite.color = Color.white;
		HideEffect();
		exclamationNum = 1;
	}

	private void CompleteFadeOut()
	{
		caddieSprite.gameObject.SetActive(false);
	}

	private void ShowEffect(FaceType _faceType)
	{
		if (isPlayEffect)
		{
			// HideEffect clears isPlayEffect, so the flag is raised again right after; only SP_3
			// turns an effect back on here.
			HideEffect();
			isPlayEffect = true;
			if (_faceType == FaceType.SP_3)
			{
				// Sets the fog particle start size to 90, then passes the character scale to
				// ParticleScaler.
				foggyEffect.transform.FindChild("Foggy").GetComponent<ParticleSystem>().startSize = 90f;
				foggyEffect.transform.FindChild("Foggy").GetComponent<ParticleScaler>().SetStartSize(scale);
				foggyEffect.SetActive(true);
			}
			exclamationNum = 1;
		}
	}

	private void HideEffect()
	{
		isPlayEffect = false;
		shineEffect.SetActive(false);
		exclamationEffect.SetActive(false);
		foggyEffect.SetActive(false);
	}

	private void SetHand(int _charaNo, FaceType _faceType)
	{
		// Character 0 uses the girl hand sprites and hides the boy hand; character 1 does the
		// reverse. Hands show for NORMAL, SP_0 and SP_1 and hide for SP_2 and SP_3. Other
		// character numbers leave the hands unchanged.
		if (_charaNo == 0)
		{
			bool isShowHand = false;
			switch (_faceType)
			{
			case FaceType.NORMAL:
				isShowHand = true;
				break;
			case FaceType.SP_0:
				isShowHand = true;
				break;
			case FaceType.SP_1:
				isShowHand = true;
				break;
			case FaceType.SP_2:
				isShowHand = false;
				break;
			case FaceType.SP_3:
				isShowHand = false;
				break;
			default:
				isShowHand = true;
				break;
			}
			for (int i = 0; i < girlHandSprite.Length; i++)
			{
				girlHandSprite[i].gameObject.SetActive(isShowHand);
			}
			boyHandSprite.gameObject.SetActive(false);
		}
		else if (_charaNo == 1)
		{
			bool isShowHand = false;
			switch (_faceType)
			{
			case FaceType.NORMAL:
				isShowHand = true;
				break;
			case FaceType.SP_0:
				isShowHand = true;
				break;
			case FaceType.SP_1:
				isShowHand = true;
				break;
			case FaceType.SP_2:
				isShowHand = false;
				break;
			case FaceType.SP_3:
				isShowHand = false;
				break;
			default:
				isShowHand = true;
				break;
			}
			boyHandSprite.gameObject.SetActive(isShowHand);
			for (int j = 0; j < girlHandSprite.Length; j++)
			{
				girlHandSprite[j].gameObject.SetActive(false);
			}
		}
	}

	public void ShowWord(string _wordText, float _delay = 0f)
	{
		// CancelInvoke cancels every pending Invoke on this component, so a bubble still waiting
		// to appear is dropped for this one.
		CancelInvoke();
		iTween.Stop(wordObj);
		wordObj.SetActive(false);
		wordText.text = _wordText;
		// A zero Y scale keeps the bubble collapsed until AnimationWord runs after _delay.
		wordObj.transform.SetLocalScale(1f, 0f, 1f);
		Invoke("AnimationWord", _delay);
	}

	private void AnimationWord()
	{
		// Places the bubble 302 units left of and 9.8 units above the character, then grows it
		// horizontally from 0 to 1 over 0.3 s.
		wordObj.transform.SetPositionX(caddieSprite.transform.position.x - 302f);
		wordObj.transform.SetPositionY(caddieSprite.transform.position.y + 9.8f);
		wordObj.SetActive(true);
		wordObj.transform.SetLocalScale(0f, 1f, 1f);
		iTween.ScaleTo(wordObj, iTween.Hash("x", 1f, "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad));
	}

	public void HideWord()
	{
		wordObj.SetActive(false);
		CancelInvoke();
		iTween.Stop(wordObj);
	}

	public void SetVisible(bool _isVisible, bool _isFade = false, float _fadeTime = 0.5f)
	{
		if (_isVisible)
		{
			if (_isFade)
			{
				caddieSprite.gameObject.SetActive(true);
				caddieSprite.color = new Color(1f, 1f, 1f, 0f);
				faceSprite.color = new Color(1f, 1f, 1f, 0f);
				for (int i = 0; i < girlHandSprite.Length; i++)
				{
					girlHandSprite[i].color = new Color(1f, 1f, 1f, 0f);
				}
				boyHandSprite.color = new Color(1f, 1f, 1f, 0f);
				iTween.Stop(base.gameObject);
				iTween.ValueTo(base.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", _fadeTime, "easetype", iTween.EaseType.linear, "onupdate", "SetFadeAlpha", "oncomplete", "CompleteFadeIn"));
				return;
			}
			caddieSprite.color = Color.white;
			faceSprite.color = Color.white;
			for (int j = 0; j < girlHandSprite.Length; j++)
			{
				girlHandSprite[j].color = Color.white;
			}
			boyHandSprite.color = Color.white;
			// An instant show restores effects only if they are still flagged on; blinking is not
			// restarted here.
			if (isPlayEffect)
			{
				ShowEffect(faceType);
			}
			caddieSprite.gameObject.SetActive(true);
		}
		else
		{
			// Hiding stops blinking on both the fade path and the instant path.
			StopCoroutine("RandomChangeBlink");
			if (_isFade)
			{
				iTween.ValueTo(base.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", _fadeTime, "easetype", iTween.EaseType.linear, "onstart", "FadeOutStart", "onupdate", "SetFadeAlpha", "oncomplete", "CompleteFadeOut"));
				return;
			}
			iTween.Stop(base.gameObject);
			iTween.Stop(caddieSprite.gameObject);
			caddieSprite.gameObject.SetActive(false);
			caddieSprite.color = Color.white;
			faceSprite.color = Color.white;
			for (int k = 0; k < girlHandSprite.Length; k++)
			{
				girlHandSprite[k].color = Color.white;
			}
			boyHandSprite.color = Color.white;
			HideEffect();
		}
	}

	public void SetEffectVisible(bool _value)
	{
		if (_value)
		{
			isPlayEffect = true;
			ShowEffect(faceType);
		}
		else
		{
			isPlayEffect = false;
			HideEffect();
		}
	}
}
