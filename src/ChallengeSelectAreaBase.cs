/*
 * Builds one page of the challenge area selector and lets the player buy access to a locked area
 * with points. InitArea chooses between a normal page and a coming-soon page, fills in stage
 * thumbnails, sets the lock state and shows clear marks. Tapping the lock opens a confirm dialog.
 * Confirming spends points, stores the unlock in PlayerPrefs, shakes the lock sprite and hides the
 * lock after a delay. The isPlayingUnlockAnim flag covers that whole dialog-and-animation sequence
 * and blocks repeat taps.
 */
using System;
using UnityEngine;

public class ChallengeSelectAreaBase : MonoBehaviour
{
	[SerializeField]
	[Header("ステージボタン")]
	private ChallengeSelectButton[] challengeSelectButton;

	[Header("エリア名テキスト")]
	[SerializeField]
	private TextMesh areaText;

	[SerializeField]
	[Header("ロックオブジェクト")]
	private GameObject lockObj;

	[Header("鍵画像")]
	[SerializeField]
	private GameObject lockSprite;

	[Header("クリア済みマーク")]
	[SerializeField]
	private GameObject[] clearMark;

	[Header("通常ページ")]
	[SerializeField]
	private GameObject normalPage;

	[Header("カミングスーンページ")]
	[SerializeField]
	private GameObject comingSoonPage;

	/// <summary>
	/// Area index shown by this page; it stays 0 until InitArea is first called.
	/// </summary>
	private int selectAreaNo;

	private int CHALLENGE_UNLOCK_POINT = 2000;

	private static string PREF_UNLOCK_CHALLENGE = "PREF_UNLOCK_CHALLENGE";

	/// <summary>
	/// Set when the confirm dialog opens and cleared by either answer path: UnlockArea after the
	/// animation, or NoUnlockArea.
	/// </summary>
	private bool isPlayingUnlockAnim;

	private void OnEnable()
	{
		// Re-runs setup with the last assigned area whenever the page is reactivated, so unlocks
		// or clears made meanwhile show up.
		InitArea(selectAreaNo);
	}

	public void InitArea(int _areaNo)
	{
		selectAreaNo = _areaNo;
		// Indices at or past the configured area count get the coming-soon page and no further
		// setup.
		if (selectAreaNo >= SingletonCustom<ChallengeStageData>.Instance.GetAreaNum())
		{
			normalPage.SetActive(false);
			comingSoonPage.SetActive(true);
			return;
		}
		normalPage.SetActive(true);
		comingSoonPage.SetActive(false);
		// The area label is 1-based, so index 0 is shown as area 1.
		areaText.text = "区域" + (selectAreaNo + 1);
		for (int i = 0; i < challengeSelectButton.Length; i++)
		{
			challengeSelectButton[i].SetThumbnail(SingletonCustom<ChallengeStageData>.Instance.GetStagePrefab(selectAreaNo, i).GetThumbnail(), selectAreaNo, i);
		}
		lockObj.SetActive(true);
		// An area opens if the clear requirement on the previous area is met or it was bought;
		// area 0 has no previous area and is forced open below.
		if (GameSaveData.CheckChallengeUnlockNeedClear(selectAreaNo - 1) || IsUnlockChallenge(selectAreaNo))
		{
			lockObj.SetActive(false);
		}
		if (selectAreaNo == 0)
		{
			lockObj.SetActive(false);
		}
		// Clear marks follow ChallengeData.STAGE_ONESET_NUM, not the button array length, so
		// clearMark needs at least that many entries.
		for (int j = 0; j < ChallengeData.STAGE_ONESET_NUM; j++)
		{
			clearMark[j].SetActive(GameSaveData.IsChallengeClear(selectAreaNo, j));
		}
	}

	public void ClickLockButton()
	{
		// Taps are ignored while the scroll manager marks buttons invalid or an unlock is already
		// in progress.
		if (!SingletonCustom<Scene_ChallengeSelect>.Instance.GetScrollManager().IsButtonInvalid() && !isPlayingUnlockAnim)
		{
			if (GameSaveData.GetHavePoint() >= CHALLENGE_UNLOCK_POINT)
			{
				SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, CHALLENGE_UNLOCK_POINT + "要使用点数解锁" + Environment.NewLine + "这块区域吗？", DM.PARAM_LIST.BUTTON_TEXT, DM.List("是", "否"), DM.PARAM_LIST.CALL_BACK, DM.List(UnlockChallenge, NoUnlockArea));
				// Only the affordable branch blocks input; the not-enough-points dialog leaves the
				// flag unchanged.
				isPlayingUnlockAnim = true;
			}
			else
			{
				SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "点数不足" + Environment.NewLine + "要免费获得" + Environment.NewLine + "点数吗？", DM.PARAM_LIST.BUTTON_TEXT, DM.List("是", "否"), DM.PARAM_LIST.CALL_BACK, DM.List(OpenPointGet, null));
			}
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f);
		}
	}

	public void UnlockChallenge()
	{
		// The unlock is stored before the points are taken, and then the scene's point display is
		// refreshed.
		SetUnlockChallenge(selectAreaNo);
		GameSaveData.ReduceHavePoint(CHALLENGE_UNLOCK_POINT, true);
		SingletonCustom<Scene_ChallengeSelect>.Instance.UpdatePointDisplay();
		AnimationUnlock();
	}

	private void AnimationUnlock()
	{
		iTween.ShakePosition(lockSprite, iTween.Hash("x", 5f, "y", 5f, "delay", 0.3f, "time", 1f));
		// The 1.5 s delay covers the shake's 0.3 s delay plus its 1 s run before the lock is
		// hidden.
		Invoke("UnlockArea", 1.5f);
	}

	private void UnlockArea()
	{
		isPlayingUnlockAnim = false;
		lockObj.SetActive(false);
		SingletonCustom<Scene_ChallengeSelect>.Instance.PlayUnlockEffect();
	}

	private void NoUnlockArea()
	{
		isPlayingUnlockAnim = false;
	}

	public void OpenPointGet()
	{
		SingletonCustom<PointGetManager>.Instance.OpenDialog();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f);
	}

	/// <summary>
	/// On success it grants 100 points and plays the point production; either way it restarts menu
	/// music if sound is on.
	/// </summary>
	private void CompleteVideoAd(bool _success)
	{
		if (_success)
		{
			GameSaveData.AddHavePoint(100, true);
			SingletonCustom<PointGetProduction>.Instance.Start(100, false, null, 0f, true);
		}
		if (SingletonCustom<AudioManager>.Instance.IsSound())
		{
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true, 0f, GameDataParams.BGM_VOLUME, 1f);
		}
	}

	public static bool IsUnlockChallenge(int _areaNo)
	{
		// The key is the prefix plus the area number, so area 2 reads "PREF_UNLOCK_CHALLENGE2";
		// only a stored 1 counts as unlocked.
		return PlayerPrefs.GetInt(PREF_UNLOCK_CHALLENGE + _areaNo, 0) == 1;
	}

	public static void SetUnlockChallenge(int _areaNo)
	{
		PlayerPrefs.SetInt(PREF_UNLOCK_CHALLENGE + _areaNo, 1);
		// Saved at once so a purchase survives an abrupt exit.
		PlayerPrefs.Save();
	}

	public bool IsPlayingUnlockAnim()
	{
		return isPlayingUnlockAnim;
	}
}
