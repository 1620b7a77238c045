/*
 * Configures one table button. SetData stores its number, picks an illustration for numbers below
 * 14, wires the frame click to the given callback with that number, shows the lock when the table
 * is not unlocked, and shows a pulsing New mark for unlocked tables whose AREA_PLAYED key is still
 * 0. SetNew refreshes only the New mark, and the lock object's active state doubles as the unlock
 * flag.
 */
using UnityEngine;


public class TableSelectButton : MonoBehaviour
{
	public delegate void ButtonCallBack(int _no);


	[SerializeField][Header("イラスト")]
	private tk2dSprite			image;
	
	[SerializeField][Header("フレーム")]
	private tk2dButtonController frame;
	
	[SerializeField][Header("鍵")]
	private GameObject			lockObj;

	[SerializeField][Header("New")]
	private GameObject			NewObj;

	
	private int					buttonNo;
	private ButtonCallBack		buttonCallBack;
	
	
	public void SetData(int _no, ButtonCallBack _buttonCallBack, bool _unlock)
	{
		buttonNo			= _no;
		
		// The "00" format pads to two digits, so 3 gives select_area03.
		string no = _no.ToString("00");

		if(_no < 14)
		{
			image.SetSprite("select_area" + no);
		}
		// The delegate reads buttonNo when clicked, not when added.
		frame.AddClickEvent(delegate{_buttonCallBack(buttonNo);});
		lockObj.SetActive(!_unlock);


		if(_unlock)
		{
			// NEW!のイラストつける
			if(PlayerPrefs.GetInt("AREA_PLAYED"+_no, 0) == 0)
			{
				NewObj.SetActive(true);
			}
			else
			{
				NewObj.SetActive(false);
			}
		}
		else
		{
			NewObj.SetActive(false);
		}

		// pingPong loops the scale between its current value and 0.9 every 0.25 s, even while the
		// mark is hidden.
		iTween.ScaleTo(NewObj, iTween.Hash(  
			"x", 0.9f,
			"y", 0.9f,
			"time", 0.25f,
			"islocal",true,
			"EaseType", iTween.EaseType.linear ,
			"looptype",iTween.LoopType.pingPong
			));


	}

	public void SetNew(int _no, bool _unlock)
	{
		if(_unlock)
		{
			// NEW!のイラストつける
			if(PlayerPrefs.GetInt("AREA_PLAYED"+_no, 0) == 0)
			{
				NewObj.SetActive(true);
			}
			else
			{
				NewObj.SetActive(false);
			}
		}
		else
		{
			NewObj.SetActive(false);
		}
		
	}

	
	/// <summary>
	/// 解除する
	/// </summary>
	public void Unlock()
	{
		lockObj.SetActive(false);
	}
	
	/// <summary>
	/// 今解除されているかを返す
	/// </summary>
	public bool IsUnlock()
	{
		return !lockObj.activeSelf;
	}

	public tk2dButtonController Button()
	{
		return frame;
	}
}
