/*
 * Drives a racket selection display. CreateRacket shows the chosen racket in the chosen color,
 * resets and spins its rotation root, and starts iTween animations for its name, power, control
 * gauge and rarity stars. Update then lets the player drag-rotate the racket by touching
 * hitCheckArea, or slowly auto-rotates it after a short pause. Racket objects are created once per
 * index, kept in racketObj, and toggled active, so GetSelectRacketNo reads the selection back from
 * whichever one is active.
 */
using UnityEngine;
using System;

public class RacketSelectManager : MonoBehaviour
{
	[SerializeField][Header("ラケットリスト")]
	RacketListManager	racketListManager;

	[Header("ラケット回転操作ルート")]
	[SerializeField] private Transform		rootRacketOperation = null;
	[Header("ラケット生成アンカー")]
	[SerializeField] private Transform			racketCreateAnchor = null;

	GameSaveData.RACKET_COLOR_TYPE			racketColor;
	private int								selectRacketNo = 0;
	private float							rotIntervalTime = 0;

	/// <summary>
	/// One slot per racket index, filled on first selection and reused afterwards.
	/// </summary>
	private GameObject[]					racketObj = new GameObject[GameDataParams.GetRacketNum()];
	[SerializeField]
	[Header("回転速度")]
	private float ROT_SPEED = 0.5f;

	[SerializeField]
	[Header("タッチ範囲")]
	private GameObject hitCheckArea;
	private bool isTouch = false;
	private bool isAutoRot = false;

	[SerializeField]
	[Header("ラケット名テキスト")]
	private TextMesh racketNameText;

	[SerializeField]
	[Header("パワー")]
	private TextMesh power;
	private const float POWER_ANIM_TIME = 0.2f;

	[SerializeField]
	[Header("コントロールゲージ")]
	private ParamGauge controlGauge;
	private const float CONTROL_ANIM_TIME = 0.3f;

	[SerializeField]
	[Header("レア度")]
	private GameObject[] rarity;
	/// <summary>
	/// Five entries, matching the five SetRarityAlpha handlers; a zero vector means the star's
	/// layout position has not been recorded yet.
	/// </summary>
	private Vector3[] rarityDefaultPos = new Vector3[5];
	private const float RARITY_ANIM_TIME = 0.3f;
	private const float RARITY_ANIM_INTERVAL = 0.08f;
	private int nowAnimRarityNo = 0;

    // ------------------------------------------------ //
    //                                                  //
    //  Function                                        //
    //                                                  //
    // ------------------------------------------------ //

    public void CreateRacket(int _no, GameSaveData.RACKET_COLOR_TYPE _color)
	{
		// Resets the manual or auto rotation left over from the previous selection before the new
		// racket is placed.
		rootRacketOperation.transform.SetEulerAngles(20f, -10f, 35f);

		selectRacketNo = _no;
		racketColor = _color;

		if (racketObj[selectRacketNo] == null)
		{
			racketObj[selectRacketNo] = racketListManager.InstantiateObj<GameObject>( selectRacketNo, racketCreateAnchor.position, Quaternion.identity);
			racketObj[selectRacketNo].transform.parent = rootRacketOperation;
			// Scale is set only when the object is first created, so a reused racket keeps it.
			racketObj[selectRacketNo].transform.localScale = GameDataParams.GetRacketData(selectRacketNo).selectScale * 0.6f;
		}

		racketObj[selectRacketNo].transform.eulerAngles = GameDataParams.GetRacketData(selectRacketNo).eulerAngles;
		racketObj[selectRacketNo].transform.localPosition = new Vector3(0f, -108f, 0f) + GameDataParams.GetRacketData(selectRacketNo).selectOffset;
		racketObj[selectRacketNo].GetComponent<RacketScript>().ChangeColor( (int)racketColor );
		// Hides every other created racket, so at most one stays active; GetSelectRacketNo relies
		// on this.
		for (int i = 0; i < racketObj.Length; i++)
		{
			if (racketObj[i] != null)
			{
				racketObj[i].SetActive(i == selectRacketNo);
			}
		}

		// Auto-rotation waits this one second before Update starts turning the root.
		rotIntervalTime = 1f;
		isAutoRot = true;

        racketNameText.text = GameDataParams.GetRacketData(selectRacketNo).name;
        // Stats are stored as fractions, so a power of 0.75 counts up to 75.
        AnimationPower(GameDataParams.GetRacketData(selectRacketNo).power[(int)racketColor] * 100f);
		AnimationControl(GameDataParams.GetRacketData(selectRacketNo).control[(int)racketColor]);
		// Records each star's scene position once, before AnimationRarity first moves it, so later
		// resets return to the original layout.
		for(int i = 0; i < rarity.Length; i++)
		{
			if(rarityDefaultPos[i] == new Vector3(0f, 0f, 0f))
			{
				rarityDefaultPos[i] = rarity[i].transform.localPosition;
			}
		}		
		AnimationRarity( (int)GameDataParams.GetRacketData(selectRacketNo).rarity );

		iTween.Stop(rootRacketOperation.gameObject);
		// Adds a quick full turn of the root as a selection flourish.
		iTween.RotateAdd(rootRacketOperation.gameObject, iTween.Hash(
			"y",360f, "time", 0.25f, "easetype", iTween.EaseType.linear
			));
	}

	private void AnimationPower( float _power )
    {
		iTween.Stop(power.gameObject);
		iTween.ValueTo(power.gameObject, iTween.Hash(
			"from", 0, "to", _power, "time", POWER_ANIM_TIME, "easetype", iTween.EaseType.linear, "onupdate", (Action<object>)((value) =>
			{
				// The tweened value arrives as an object and is rounded to a whole number for
				// display.
				power.text = Convert.ToInt32(value).ToString();
			})
		));
	}

	private void AnimationControl( float _control )
	{
		iTween.Stop(controlGauge.gameObject);
		iTween.ValueTo(controlGauge.gameObject, iTween.Hash(
			"from", 0, "to", _control, "time", CONTROL_ANIM_TIME, "easetype", iTween.EaseType.easeOutQuad, "onupdate", (Action<object>)((value) =>
			{
				controlGauge.SetData((float)value);
			})
		));
	}

	private void AnimationRarity( int _rarity )
	{
		// Stops the alpha tweens still running on this object from a previous selection, so old
		// handlers no longer change the stars.
		iTween.Stop(gameObject);
		
		for (int i = 0; i < rarity.Length; i++)
		{
			// Every star starts transparent and raised 20 units, so stars beyond the rarity stay
			// hidden.
			rarity[i].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, 0.0f);
			rarity[i].transform.localPosition = rarityDefaultPos[i];
			rarity[i].transform.AddLocalPositionY(20f);
		}

		nowAnimRarityNo = 0;
		// Shows rarity plus one stars, staggered; rarity 2 animates stars 0 to 2 with delays 0,
		// 0.08 and 0.16 seconds. Each alpha tween calls its star's handler by name, e.g.
		// SetRarityAlpha1.
		for (int i = 0; i < _rarity + 1; i++)
		{
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", 0, "to", 1.0f, "delay",RARITY_ANIM_INTERVAL * i, "time", RARITY_ANIM_TIME, "easetype", iTween.EaseType.linear, "onupdate", "SetRarityAlpha" + i
			));
			iTween.MoveTo(rarity[i], iTween.Hash(
				"y", rarityDefaultPos[i].y, "delay", RARITY_ANIM_INTERVAL * i, "time", RARITY_ANIM_TIME, "islocal", true, "easetype", iTween.EaseType.easeOutQuad
			));
		}
	}

	private void SetRarityAlpha0( float _value )
	{
		rarity[0].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value);
	}
	private void SetRarityAlpha1(float _value)
	{
		rarity[1].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value);
	}
	private void SetRarityAlpha2(float _value)
	{
		rarity[2].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value);
	}
	private void SetRarityAlpha3(float _value)
	{
		rarity[3].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value);
	}
	private void SetRarityAlpha4(float _value)
	{
		rarity[4].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value);
	}
	private void Update()
	{
		if (SingletonCustom<TouchManager>.Instance.TouchFlg())
		{
			if (SingletonCustom<TouchManager>.Instance.CheckHitObject(hitCheckArea))
			{
				// Dragging starts only when the touch hits the area, but continues until release
				// even if the finger leaves it. Auto-rotation stays off until the next
				// CreateRacket.
				isTouch = true;
				isAutoRot = false;
			}
		}
		else
		{
			isTouch = false;
		}

		if (isTouch)
		{
			//　位置指定
			CalcManager.mCalcVector3.x = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
			// Vertical drag tilts about the world X axis and horizontal drag turns about the world
			// Y axis.
			CalcManager.mCalcVector3.y = -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x;
			CalcManager.mCalcVector3.z = 0;
			rootRacketOperation.Rotate(CalcManager.mCalcVector3, Space.World);
		}

		// 一定時間で回転
		if (isAutoRot)
		{
			if (rotIntervalTime >= 0f)
			{
				rotIntervalTime -= Time.deltaTime;
			}
			else
			{
				// Turns ROT_SPEED degrees every frame once the pause has run out.
				rootRacketOperation.Rotate(0, ROT_SPEED, 0, Space.World);
			}
		}
	}

	/******************************************/
	/**
	* @brief 選択ラケトNo取得
	* 
	* @return : 選択ラケトNo
	* 
	*/
	/******************************************/
	public int GetSelectRacketNo()
	{
		// Returns the first active racket, or 0 when none has been created yet.
		for (int i = 0; i < racketObj.Length; i++)
		{
			if (racketObj[i] != null )
			{
				if (racketObj[i].activeSelf)
				{
					return i;
				}
			}
		}
		return 0;
	}

	/******************************************/
	/**
	* @brief 所持カラー取得
	* 
	* @return : 所持カラー
	* 
	*/
	/******************************************/
	public GameSaveData.RACKET_COLOR_TYPE GetSelectClubColor()
	{
		// Returns the color passed to the last CreateRacket call.
		return racketColor;
	}
}
