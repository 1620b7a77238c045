/*
 * Shows a won item in a pop-up and lets the player turn it by dragging. GachaDialog.Open grows and
 * spins the frame into place and plays a sound as the animation ends. PopPen puts a physics-free
 * copy of the given prefab under PenPos, moves it to layer 13 and fills the name and comment from
 * GachaSetting.EraserTable. While that copy exists, Update turns PenPos by the drag delta.
 * DeleteEraser removes the copy, and Close slides the frame back up. Init, Update and PopPen all
 * write the shared CalcManager.mCalcVector3 scratch vector.
 */
using UnityEngine;
using System.Linq;

public static class GameObjectExtensions
{
    public static GameObject[] GetChildren(this GameObject self, bool includeInactive = false)
    {
        // GetComponentsInChildren also returns self's own Transform, so the Where drops it; the
        // result holds descendants at any depth, and inactive ones only when includeInactive is
        // true.
        return self.GetComponentsInChildren<Transform>(includeInactive).Where(c => c != self.transform).Select(c => c.gameObject).ToArray();
    }
}

public class GachaDialog : MonoBehaviour
{
    public Scene_Gacha sceneGacha;

	public GameObject DialogPos;
	public GameObject PenPos;
	/// <summary>
	/// Copy made by PopPen; while it is null, Update returns at once and dragging does nothing.
	/// </summary>
	private GameObject createEraser;

	public TextMesh comment;
	public TextMesh name;

	/// <summary>
	/// Becomes true when a touch hits hitCheck and stays true while that touch lasts, even if the
	/// pointer leaves hitCheck; it clears only when no touch is active.
	/// </summary>
	private bool mTouchFlg;
	public GameObject hitCheck;
	public GameObject colorMark;

	public GameObject PopEffect;

	public GameObject backFrame;

	public GameObject retryButton;
	public GameObject titleFrame;

	// Use this for initialization
	void Start()
	{
		Init();
		iTween.ScaleTo(retryButton,iTween.Hash("x",0.9,"y",0.9,"time",0.5f,"islocal",true,"EaseType",iTween.EaseType.linear,"looptype",iTween.LoopType.pingPong));
	}

	public void Init()
	{
		// Local y 1200 is the same height Close moves the frame to.
		backFrame.transform.localPosition = new Vector3(0, 1200f, 0);
		CalcManager.mCalcVector3.x = 40f;
		CalcManager.mCalcVector3.y = 240f;
		CalcManager.mCalcVector3.z = 20f;
		HideEffect();
	}

    // Update is called once per frame
    void Update()
    {
		if (createEraser == null)
		{
			return;
		}

		if (SingletonCustom<TouchManager>.Instance.TouchFlg())
		{
			if (SingletonCustom<TouchManager>.Instance.CheckHitObject(hitCheck))
			{
				mTouchFlg = true;
			}
		}
		else
		{
			mTouchFlg = false;
		}

		if (mTouchFlg)
		{
			// Vertical drag turns about x and negated horizontal drag about y, so a delta of (5,
			// 2) rotates PenPos by (2, -5, 0) degrees in that frame.
			CalcManager.mCalcVector3.x = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
			CalcManager.mCalcVector3.y = -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x;
			CalcManager.mCalcVector3.z = 0;
			PenPos.transform.Rotate(CalcManager.mCalcVector3);
		}
    }

	public void Open()
	{
		backFrame.transform.localPosition = Vector3.zero;
		// Scale starts at zero in x and y and grows to 1 over 0.3 s while RotateAdd adds 720
		// degrees, two full turns, over the same 0.3 s; the sound is delayed by the same 0.3 s.
		backFrame.transform.localScale = new Vector3(0,0,1);
		iTween.ScaleTo(backFrame,iTween.Hash("x",1,"y",1,"islocal",true,"time",0.3f,"easetype",iTween.EaseType.linear));
		iTween.RotateAdd(backFrame,iTween.Hash("z",720,"islocal",true,"time",0.3f,"easetype",iTween.EaseType.linear));
		Invoke("DelaySePlay",0.3f);
	}

	private void DelaySePlay()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_RESULT);
	}

	public void Close()
	{
		iTween.MoveTo(backFrame, iTween.Hash("y", 1200, "time", 1, "islocal", true, "easetype", iTween.EaseType.linear));
	}

	public void PopPen(GameObject obj, int _index, GameSaveData.RACKET_COLOR_TYPE _color)
	{
		// The mark shows for every color except COLOR_0.
		if (_color == GameSaveData.RACKET_COLOR_TYPE.COLOR_0)
		{
			colorMark.SetActive(false);
		}
		else
		{
			colorMark.SetActive(true);
		}

		PenPos.transform.localRotation = new Quaternion();
		CalcManager.mCalcVector3.x = 40f;
		CalcManager.mCalcVector3.y = 240f;
		CalcManager.mCalcVector3.z = 20f;

		createEraser = GameObject.Instantiate(obj, PenPos.transform.position, new Quaternion()) as GameObject;
		// Removing the Rigidbody keeps physics from moving the display copy away from PenPos.
		Destroy(createEraser.GetComponent<Rigidbody>());
		createEraser.transform.parent = PenPos.transform;
		createEraser.transform.localPosition = Vector3.zero;
		createEraser.transform.eulerAngles = new Vector3(-20f, -150f, 40f);
		createEraser.transform.localScale = Vector3.one*350;
        createEraser.gameObject.layer = 13;
        // GetChildren runs with its default, so inactive descendants keep their old layer.
        foreach(GameObject childObj in createEraser.GetChildren())
        {
            childObj.gameObject.layer = 13;
        }

		// _index must be a valid EraserTable row, 0 to 21.
		comment.text = GachaSetting.EraserTable[_index].comment;
		name.text = GachaSetting.EraserTable[_index].name;
	}

	public void DeleteEraser()
	{
		Destroy(createEraser);
		// Clearing the field is what makes Update stop handling drags.
		createEraser = null;
	}

	public void ShowEffect()
	{
		PopEffect.SetActive(true);
	}

	public void HideEffect()
	{
		PopEffect.SetActive(false);
	}
}
