/*
 * Starts the capsule list's slow motion when the ping-pong ball enters at normal time scale.
 */
using UnityEngine;

public class GachaSlowMotion : MonoBehaviour {
	[SerializeField]
	private GachaCapsuleList capsuleList;
	void OnTriggerEnter( Collider collider ) {
		if( collider.gameObject.name == "PIngPong_Ball" && 1f == Time.timeScale ) {
			this.capsuleList.SlowMotion();
		}
	}
}
