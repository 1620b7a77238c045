/*
 * Stage button in the area selector; it passes clicks to the scene with its stage number and shows
 * a stage thumbnail.
 */
using UnityEngine;
using UnityEngine.Events;

public class ChallengeSelectButton : MonoBehaviour
{
	public delegate void ButtonCallBack(int _no);

	[SerializeField]
	[Header("フレーム")]
	private tk2dButtonController buttonFrame;

	private int buttonNo;

	private ButtonCallBack buttonCallBack;

	private void Start()
	{
		// The number is the last character of the GameObject name, so "Stage3" gives 3. Only
		// single digits work, and a non-digit makes int.Parse throw.
		buttonNo = int.Parse(base.gameObject.name.Substring(base.gameObject.name.Length - 1));
		buttonFrame.AddClickEvent(delegate
		{
			SingletonCustom<Scene_ChallengeSelect>.Instance.ClickStageButton(buttonNo);
		});
	}

	public void SetThumbnail(Texture2D _tex, int _areaNo, int _stageNo)
	{
		// Sets the texture on the renderer of the child named "Thumbnail"; reading material gives
		// that renderer its own material instance.
		buttonFrame.transform.FindChild("Thumbnail").GetComponent<Renderer>().material.mainTexture = _tex;
	}
}
