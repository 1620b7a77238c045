/*
 * Plays a one-shot area number banner. It makes sure the main game music is running and shows the
 * current single-play area number. It then animates the background and texts in, fades out from
 * 1.5 s, and at 2 s calls the stored close callback and destroys its own object, so each instance
 * serves one Show.
 */
using UnityEngine;

public class EffectAreaNum : MonoBehaviourExtension {

	[SerializeField]
	[Header("背景")]
	private Transform background;
	[Header("エリアタイトル　ルート")]
	[SerializeField]
	private GameObject objRootAreaTitle;
	[SerializeField]
	[Header("エリア数　ルート")]
	private GameObject objRootAreaNum;
	[Header("エリアタイトル テキスト")]
	[SerializeField]
	private TextMesh textAreaTitle;
	[Header("エリア数　テキスト")]
	[SerializeField]
	private TextMesh textAreaNum;

	public delegate void CloseMethod();
	private CloseMethod closeMethod;

	public void Show(CloseMethod _close_method) {
		closeMethod = _close_method;

		// Music is only restarted when the main game track isn't already playing, so back-to-back
		// banners don't reset it.
		if(!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MAIN_GAME)) {
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_GAME, true, 0f, GameDataParams.BGM_VOLUME, 1f);
		}

		textAreaNum.text = SingletonCustom<MainGameManager>.Instance.SingleAreaNum.ToString();

		background.localScale = new Vector3(1.0f, 0f, 1.0f);
		iTween.ScaleTo(background.gameObject, iTween.Hash(
			iTween.PARAM_LIST.Y, 1f,
			iTween.PARAM_LIST.TIME, 0.5f,
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
		));

		// Both roots hop 40 units above the title root's starting y in 0.1 s. From 0.15 s they
		// bounce back down to that same y over 0.5 s, the title 0.05 s later, so the number root
		// ends level with the title root.
		float text_y = objRootAreaTitle.transform.localPosition.y;
		iTween.MoveTo(objRootAreaTitle, iTween.Hash(
			iTween.PARAM_LIST.Y, text_y + 40f,
			iTween.PARAM_LIST.TIME, 0.1f,
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
		));
		iTween.MoveTo(objRootAreaNum, iTween.Hash(
			iTween.PARAM_LIST.Y, text_y + 40f,
			iTween.PARAM_LIST.TIME, 0.1f,
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
		));

		WaitAfterExec(0.15f, () => {
			iTween.MoveTo(objRootAreaTitle, iTween.Hash(
				iTween.PARAM_LIST.Y, text_y,
				iTween.PARAM_LIST.DELAY, 0.05f,
				iTween.PARAM_LIST.TIME, 0.5f,
				iTween.PARAM_LIST.IS_LOCAL, true,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBounce
			));
			iTween.MoveTo(objRootAreaNum, iTween.Hash(
				iTween.PARAM_LIST.Y, text_y,
				iTween.PARAM_LIST.TIME, 0.5f,
				iTween.PARAM_LIST.IS_LOCAL, true,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBounce
			));
		});

		textAreaTitle.transform.localScale = new Vector3(0f, 0f, 1.0f);
		textAreaNum.transform.localScale = new Vector3(0f, 0f, 1.0f);

		iTween.ScaleTo(textAreaTitle.gameObject, iTween.Hash(
			iTween.PARAM_LIST.X, 1.0f,
			iTween.PARAM_LIST.Y, 1.0f,
			iTween.PARAM_LIST.TIME, 0.25f,
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
		));

		iTween.ScaleTo(textAreaNum.gameObject, iTween.Hash(
			iTween.PARAM_LIST.X, 1.0f,
			iTween.PARAM_LIST.Y, 1.0f,
			iTween.PARAM_LIST.TIME, 0.25f,
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
		));

		WaitAfterExec(1.5f, () => {
			iTween.ColorTo(this.gameObject, iTween.Hash(
				iTween.PARAM_LIST.COLOR, new Color(1f, 1f, 1f, 0f),
				iTween.PARAM_LIST.TIME, 0.5f
			));
		});

		// The 0.5 s fade started at 1.5 s ends here. The callback runs before Destroy, which Unity
		// defers to the end of the frame.
		WaitAfterExec(2f, () => {
			if(closeMethod != null) {
				closeMethod();
			}
			Destroy(gameObject);
		});
	}
}
