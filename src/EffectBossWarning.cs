/*
 * Plays the boss alert sound and stops music on Show; CallClose starts the boss music, destroys
 * the object, then runs the stored callback.
 */
using UnityEngine;

public class EffectBossWarning : MonoBehaviourExtension {

	public delegate void CloseMethod();
	private CloseMethod closeMethod;

	public void Show(CloseMethod _close_method) {
		closeMethod = _close_method;

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_MAIN_BOSS_ALERT);
		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
	}

	public void CallClose() {
		SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.BOSS, true, 0f, GameDataParams.BGM_VOLUME, 1f);
		Destroy(this.gameObject);
		if(closeMethod != null) {
			closeMethod();
		}
	}
}
