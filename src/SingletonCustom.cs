using UnityEngine;

/// <summary>
/// シーン内に一つだけ置くクラスの基底。Instance はロード中のシーンにある一つを返す。
/// </summary>
public class SingletonCustom<T> : MonoBehaviourExtension where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// A destroyed instance compares equal to null, so a newly loaded scene's object is found again.
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}
}
