/*
 * Splash that starts with the fade sprite fully opaque and lowers alpha by 0.025 each frame, about
 * 40 frames. It then waits until AudioManager reports its resources loaded, and loads
 * Scene_TableTennis.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Scene_Blank : MonoBehaviour
{
	// fade
	[Header("フェード画像")]
	[SerializeField]
	tk2dSprite		spFade;						// フェード画像


	public void Start()
	{
		Color	col = spFade.color;
		col.a = 1.0f;
		spFade.color = col;
		StartCoroutine(_Splash());
	}

	private IEnumerator _Splash()
	{

		yield return new WaitForEndOfFrame();
		float frame = 1.0f;
		while (frame > 0.0f)
		{
			Color color = spFade.color;
			color.a = frame;
			spFade.color = color;
			yield return new WaitForEndOfFrame();
			frame -= 0.025f;
		}

		while(!SingletonCustom<AudioManager>.Instance.IsLoadResource)
		{
			yield return new WaitForEndOfFrame();
		}

		UnityEngine.SceneManagement.SceneManager.LoadScene("Scene_TableTennis");
	}
}
