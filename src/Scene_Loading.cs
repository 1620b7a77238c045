/*
 * Switches straight to the main scene when this object awakes.
 */
using UnityEngine;

public class Scene_Loading : MonoBehaviour 
{
	private void Awake()
	{
		Application.LoadLevel("Scene_Main");
	}
}
