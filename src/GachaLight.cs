/*
 * Turns on one of four light objects at Start by the local hour, or by debugHour when debugFlg is
 * set, turns the other three off, and records which one in a flag that the Check methods return.
 */
using UnityEngine;
using System;

public class GachaLight : MonoBehaviour {

	public bool debugFlg;
	public int debugHour;

	public GameObject morningLight;
	public GameObject noonLight;
	public GameObject eveningLight;
	public GameObject nightLight;

	//ライトが朝昼晩夜間でどのライトを使っているかのフラグ
	private bool morningFlg;
    private bool noonFlg;
    private bool eveningFlg;
	private bool nightFlg;

	void Start () {
		

		// The hour is read once, so the lights do not change while the object lives.
		float _hour = DateTime.Now.Hour;
		if (debugFlg)
		{
			_hour = debugHour;
		}
		// Hours 5–10 give morning, 11–15 noon, 16–18 evening and all others night; e.g. 18 gives
		// evening and 19 gives night, and an out-of-range debugHour such as 30 also gives night.
		if (_hour >= 5 && _hour < 11)
		{
			morningLight.SetActive(true);
			noonLight.SetActive(false);
			eveningLight.SetActive(false);
			nightLight.SetActive(false);
			morningFlg=true;
		}
		else if (_hour >= 11 && _hour < 16)
		{
			morningLight.SetActive(false);
			noonLight.SetActive(true);
			eveningLight.SetActive(false);
			noonFlg=true;
			nightLight.SetActive(false);
		}
		else if (_hour >= 16 && _hour < 19)
		{
			morningLight.SetActive(false);
			noonLight.SetActive(false);
			eveningLight.SetActive(true);
			nightLight.SetActive(false);
			eveningFlg=true;
		}
		else
		{
			morningLight.SetActive(false);
			noonLight.SetActive(false);
			eveningLight.SetActive(false);
			nightLight.SetActive(true);
			nightFlg=true;
		}
	}

	/// <summary>
	/// All four checks return false until Start has run; afterwards exactly one returns true.
	/// </summary>
	public bool CheckMorning()
	{
		return morningFlg;
	}
    public bool CheckNoon()
    {
        return noonFlg;
    }
    public bool CheckEvening()
    {
        return eveningFlg;
    }
	public bool CheckNight()
	{
		return nightFlg;
	}
}
