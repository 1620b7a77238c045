/*
 * Destroys its own GameObject delay seconds after Start runs.
 */
using UnityEngine;

public class AutoDestroyer : MonoBehaviour {

	public float delay = 2.0f;

	void Start() {
		Destroy (gameObject, delay);
	}
}
