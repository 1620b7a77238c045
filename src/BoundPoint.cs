/*
 * SetWave restarts the marker's flash: it stops running tweens, restores the scale captured in
 * Start, sets the material white, then fades it to transparent over 0.5 s.
 */
using UnityEngine;

public class BoundPoint : MonoBehaviourExtension {

	private Vector3 defScale;
	private Material mat;

	public void SetWave()
	{
		iTween.Stop(gameObject);
		this.transform.localScale = this.defScale;
		mat.SetColor("_Color", Color.white);
		iTween.ColorTo(this.gameObject, new Color(1f, 1f, 1f, 0f), 0.5f);
	}

	void Start()
	{
		defScale = this.transform.localScale;
		mat = this.GetComponent<MeshRenderer>().material;
	}
}
