/*
 * Chooses one of five loading sprites at random each time the object is enabled, using rising
 * cumulative thresholds.
 */
using UnityEngine;

public class LoadingObject : MonoBehaviour
{
	[SerializeField]
	private tk2dSpriteController mSprite = null;

	/// <summary>
	/// [xx.x%]で生成判定とする
	/// </summary>
	private int[] CREATE_PERCENT = new int[]{70,80,85,88,100};

	private int mCreateRand;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable()
	{
		// The roll is an integer from 0 to 99, and the first threshold not below it picks the
		// sprite: 82 gives index 2.
		mCreateRand = Random.Range(0,100);
		Debug.Log("mCreateRand = " + mCreateRand);
		for(int i = 0; i < CREATE_PERCENT.Length; i++)
		{
			if( mCreateRand <= CREATE_PERCENT[i] )
			{
				Debug.Log("Create No = " + i);
				mSprite.TextureName = "loading_obj_" + i;
				break;
			}
		}
	}
}
