/*
 * Places up to three graffiti sprites from one randomly chosen row of a fixed table. Each SETTING
 * row gives three slots with a sprite number, a local position and an angle. SetGraffiti draws a
 * row and applies slot n to graffitiList[n]; a slot whose number is negative is hidden by moving
 * its sprite down to y -100.
 */
using UnityEngine;
/// <summary>
/// 落書き生成クラス
/// </summary>
public class GachaGraffiti : MonoBehaviour
{
	/// <summary>
	/// One layout with three slots; an index below 0 marks a slot as unused.
	/// </summary>
	public struct SETTING
	{
		public int index_0;
		public Vector3 vec_0;
		public float rotate_0;

		public int index_1;
		public Vector3 vec_1;
		public float rotate_1;

		public int index_2;
		public Vector3 vec_2;
		public float rotate_2;

		public SETTING(int index_0,Vector3 vec_0, float rotate_0, int index_1, Vector3 vec_1, float rotate_1, int index_2, Vector3 vec_2, float rotate_2)
		{
			this.index_0=index_0;
			this.vec_0=vec_0;
			this.rotate_0=rotate_0;

			this.index_1=index_1;
			this.vec_1=vec_1;
			this.rotate_1=rotate_1;

			this.index_2=index_2;
			this.vec_2=vec_2;
			this.rotate_2=rotate_2;
		}
	}



	/// <summary>
	/// Needs at least three entries, one for each slot of a SETTING.
	/// </summary>
	[SerializeField]tk2dSprite[] graffitiList;

	/// <summary>
	/// Seven rows; four of them fill only two slots and leave the third at -1. Sprite numbers run
	/// from 0 to 13.
	/// </summary>
	public static SETTING[] SettingTable = 
	{
		new SETTING(0,new Vector3(-2.2f,0f,1.0f),0f,
						 11,new Vector3(1.4f,0f,0f),140f,
						 4,new Vector3(-1.3f,0f,-1.1f),63f),

		new SETTING(9,new Vector3(-1.62f,0,0),-30f,
						12,new Vector3(2.2f,0f,1.4f),140f,
						-1,new Vector3(0f,0f,0f),0f),

		new SETTING(1,new Vector3(-2.3f,0f,1.2f),25f,
						3,new Vector3(-0.2f,0f,-1f),140f,
						6,new Vector3(2.5f,0f,1.12f),60f),

		new SETTING(8,new Vector3(2f,0f,-0.5f),0f,
						13,new Vector3(-1.4f,0f,0.8f),0f,
						-1,new Vector3(0f,0f,0f),0f),

		new SETTING(10,new Vector3(2f,0f,-1.2f),-60f,
						7,new Vector3(0.2f,0f,0.8f),0f,
						-1,new Vector3(0f,0f,.0f),0f),

		new SETTING(5,new Vector3(-1.5f,0f,-0.6f),55f,
						2,new Vector3(1.9f,0,0.8f),0f,
						-1,new Vector3(0f,0f,0f),0f),

		new SETTING(11,new Vector3(-1.5f,0f,1.0f),55f,
						6,new Vector3(1.9f,0f,1.4f),0f,
						3,new Vector3(-0.8f,0f,-1.3f),-25f),
	};

	void Start()
	{
	}

	public void SetGraffiti()
	{
		// The int overload of Range excludes the upper bound, so ram is 0 to 6.
		int ram = UnityEngine.Random.Range(0, SettingTable.Length);

		if (SettingTable[ram].index_0 < 0)
		{
			// The unused sprite stays active with its previous image and angle; only its position
			// is moved.
			graffitiList[0].transform.localPosition = new Vector3(0, -100.0f, 0);
		}
		else
		{
			graffitiList[0 ].transform.localPosition = SettingTable[ram].vec_0;
			// The position is local but the angle is set in world space, with x fixed at 90 and
			// the table angle on y.
			graffitiList[0 ].transform.eulerAngles = new Vector3(90,SettingTable[ram].rotate_0, 0);
			// The sprite name is the number appended to the prefix, e.g. index 11 gives
			// "graffiti_11".
			graffitiList[0 ].SetSprite("graffiti_" + SettingTable[ram].index_0);
		}

		if (SettingTable[ram].index_1 < 0)
		{
			graffitiList[1].transform.localPosition = new Vector3(0, -100.0f, 0);
		}
		else
		{
			graffitiList[1 ].transform.localPosition = SettingTable[ram].vec_1;
			graffitiList[1].transform.eulerAngles = new Vector3(90,SettingTable[ram].rotate_1, 0);
			graffitiList[1 ].SetSprite("graffiti_" + SettingTable[ram].index_1);
		}

		if (SettingTable[ram].index_2 < 0)
		{
			graffitiList[2].transform.localPosition = new Vector3(0, -100.0f, 0);
		}
		else
		{
			graffitiList[2 ].transform.localPosition = SettingTable[ram].vec_2;
			graffitiList[2].transform.eulerAngles = new Vector3(90,SettingTable[ram].rotate_2, 0);
			graffitiList[2 ].SetSprite("graffiti_" + SettingTable[ram].index_2);
		}
	}
}
