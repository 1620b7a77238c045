/*
 * Runs the gacha scene. OnEnable registers a return to the title scene, starts the BGM, finds the
 * Fade and calls Init, which rolls the ball color and resets camera, racket, ball and UI into
 * TITLE. ToGame or ToRetry switch to GAME behind a fade, start the ball toss and, inside the fade
 * callback, roll and save the prize racket and color. HitCapsule switches to RESULT and shows the
 * result after 1.3 s. rareBall, set by RareBallCheck, sets the rarity odds in SelectGetRacketData.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ガチャメインクラス
/// </summary>
public class Scene_Gacha : StateBaseClass
{
	public enum STATE_TYPE { 
		TITLE,
		GAME,
		RESULT,
		RETRY_WAIT,
	}

	public System.Collections.Generic.List<GachaCapsule> capsulePrefab;

	[HeaderAttribute("タイトル")]
	[SerializeField] private GachaTitle title;      //タイトル
	[HeaderAttribute("リザルト")]
	[SerializeField] private GachaResult result;    //リザルト

    [SerializeField][Header("メニュー")]
    public GachaMenu menu;                          //メニュー

	[Header("ボール")]
	[SerializeField] private GachaBall ball;        //ボール
    
	[SerializeField][Header("ラケット")] private GachaRacket racket;      //ラケット

	[Header("ガチャカプセル管理")]
    [SerializeField]
    public GachaCapsuleList capsuleList;			//カプセル管理
	[Header("ボールトス")]
	[SerializeField] private GachaBallToss ballToss;		//ボールトス

	/// <summary>
	/// Written by SelectGetRacketData; number and color of the racket just won.
	/// </summary>
	public int GetRacketDataNum = 0;      //獲得したラケット番号
	public GameSaveData.RACKET_COLOR_TYPE GetRacketDataColor = GameSaveData.RACKET_COLOR_TYPE.COLOR_0;

	public GachaBall.ColorType rareBall;

    [SerializeField][Header("スクリーンショット時に非表示にするもの")]
    private GameObject[] invisibleScreenShotObj;          //スクリーンショット時に非表示にするタイトルUI

    public bool debugFlg = false;
    public int debugIndex = 0;

	/// <summary>
	/// Only GAME is tested, as a guard in ToGame and ToRetry.
	/// </summary>
	private STATE_TYPE StateType = STATE_TYPE.TITLE;

    //=========================================================================
	//		メンバ変数
	//=========================================================================

    private Fade fade;
    public Camera camera3D;
    public int hitKindCapsule;
	public int PLAY_POINT = 500;
	/// <summary>
	/// Zero means "not captured yet"; GameStart stores the camera position on its first call. A
	/// camera really at the origin would be recaptured on every call.
	/// </summary>
	private Vector3 defaultCameraPos = new Vector3(0,0,0);
	private Vector3 defaultCameraRot = new Vector3(68.395f,0,0);
	//=========================================================================
	//		関数
	//=========================================================================

	void OnEnable()
	{
		OpenLayer();
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

		// The BGM restarts only when the gacha track is not already playing, so enabling the scene
		// again keeps it running.
		if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.GACHA))
		{
			SingletonCustom<AudioManager>.Instance.BgmStop();
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.GACHA, true,0.0f,GameDataParams.BGM_VOLUME);
		}

        // ToGame and ToRetry use fade in their callbacks, so it must be found before either is
        // called.
        if (fade == null)
        {
            fade = FindObjectOfType<Fade>();
        }
        Init();
	}

	/// <summary>
	/// レイヤー終了
	/// </summary>
	/// <param name="_closeType">Close type</param>
	void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ReturnScene();

		return;
	}

	/// <summary>
	/// レイヤー開く
	/// </summary>
	void OpenLayer()
	{
        // LayerEnd is run when the current layer closes and sends the game back to the TITLE
        // scene.
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
		return;
	}

	private void ReturnScene()
	{
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE);
	}

    public void Init()
    {
		// RacketStart rolls the ball color first; GameStart then repeats the racket Init, SetBall
		// and SetServe.
		RacketStart();
		camera3D.transform.eulerAngles = defaultCameraRot;
		GameStart();
    }

	public void RacketStart()
	{
		RareBallCheck();

		//現状はラケットプレハブは１個しか使っていないので0で固定。
		racket.CreateRacket(0);
		racket.Init();
		racket.SetBall(ball);
		racket.SetServe();
        title.racketObj1.Init();
        title.racketObj2.Init();
	}

	public void GameStart()
	{
        // First call stores the camera position; later calls restore it.
        if (defaultCameraPos == new Vector3(0, 0, 0))
        {
			defaultCameraPos = camera3D.transform.position;
        }
        else
        {
			camera3D.transform.position = defaultCameraPos;
        }
		StateType = STATE_TYPE.TITLE;

		capsuleList.Init();
		title.Show();
		result.Hide();


		racket.Init();
		racket.SetBall(ball);
		racket.SetServe();
	
		ball.Init();
		// The racket stays hidden on the title screen until ToGame or ToRetry shows it.
		racket.gameObject.SetActive(false);
		menu.Show();
    }

	public void RareBallCheck()
	{
		// Range(0,100) gives 0–99, so values 0–19 give Boss, a 20% chance.
		int rare = UnityEngine.Random.Range(0,100);

		if (rare < 20)
		{
			ball.SetColor(GachaBall.ColorType.Boss);

			rareBall = GachaBall.ColorType.Boss;	
		}
		else
		{
			ball.SetColor(GachaBall.ColorType.Normal);
			rareBall = GachaBall.ColorType.Normal;
		}
	}

    /// <summary>
    /// スクリーンショット
    /// </summary>
    public void ScreenShot()
    {
        // Captures the full screen. ScreenShotBeforeAfter is the before-and-after hook, and
        // CloseScreenShotDialog ends the pause.
        SingletonCustom<ScreenShotManager>.Instance.ScreenShot(ScreenShotBeforeAfter, CloseScreenShotDialog, 0, 0, Screen.width, Screen.height, "TTOD_Challenge[" + GameSaveData.GetSelectChallengeAreaNo() + "," + GameSaveData.GetSelectChallengeStageNo() + "]_[time]");
    }

    /// <summary>
    /// スクリーンショットするときの前後処理
    /// </summary>
    /// <param name="_before"></param>
    public void ScreenShotBeforeAfter(bool _before)
    {
        // Before: pause everything and hide the listed objects. After: show them again and open
        // the preview. The pause stays until CloseScreenShotDialog sets NONE.
        if (_before)
        {
            StateBaseClass.SetPauseFlg(PAUSE_LEVEL.ALL);
            for (int i = 0; i < invisibleScreenShotObj.Length; i++)
            {
                invisibleScreenShotObj[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < invisibleScreenShotObj.Length; i++)
            {
                invisibleScreenShotObj[i].SetActive(true);
            }
            SingletonCustom<ScreenShotManager>.Instance.ShowScreenShot(true);
        }
    }

    /// <summary>
    /// スクリーンショットダイアログの終了処理
    /// </summary>
    public void CloseScreenShotDialog()
    {
        StateBaseClass.SetPauseFlg(PAUSE_LEVEL.NONE);
    }

    // Use this for initialization
    void Start()
    {
    }
	
    // Update is called once per frame
    void Update()
    {
		// Runs StateBaseClass's per-frame logic.
		base.Update();
	}

	public void ToGame()
	{
		// The state is set to GAME before the fade starts, so a second tap during the fade is
		// ignored.
		if (StateType == STATE_TYPE.GAME)
		{
			return;
		}

		result.Hide();

		StateType = STATE_TYPE.GAME;
		fade.FadeIn(0.5f, 0.2f, () => {
			fade.FadeOut(0.5f);
			title.Hide();
			menu.Hide();
			ballToss.TossStart();
			racket.gameObject.SetActive(true);
			// The prize is chosen and saved here, as the toss starts, not when a capsule is hit.
			SelectGetRacketData();
		});
    }

	public void ToTitle()
	{
		GameStart();
		// GameStart has already restored the camera once a position has been captured; this
		// repeats it.
		camera3D.transform.position = defaultCameraPos;
	}

	public void ToRetry()
	{
		if (StateType == STATE_TYPE.GAME)
		{
			return;
		}

		// Unlike ToGame, the callback reruns RacketStart, so each retry rolls a new ball color.
		StateType = STATE_TYPE.GAME;
		fade.FadeIn(0.5f, 0.2f, () => {
			fade.FadeOut(0.5f);
			RacketStart();
			menu.Hide();
			ballToss.TossStart();
			racket.gameObject.SetActive(true);
			camera3D.transform.position = defaultCameraPos;

			capsuleList.Init();
			//うぇいうぇいアニメが動いて以下処理がぶつかってたので、調整
			result.Hide();

			racket.Init();
			racket.SetBall(ball);
			racket.SetServe();

			ball.Init();
			SelectGetRacketData();
		});
	}

	public void SelectGetRacketData()
	{

		GameDataParams.Rarity _rarity = GameDataParams.Rarity.NORMAL;

		// Normal ball: 0–9 is SUPER_RARE (10%), 10–29 is RARE (20%), otherwise NORMAL (70%). Boss
		// ball: 0–29 is SUPER_RARE (30%), otherwise RARE (70%), never NORMAL.
		int rare = UnityEngine.Random.Range(0, 100);
		if (rareBall == GachaBall.ColorType.Normal)
		{
			if (rare < 10) _rarity = GameDataParams.Rarity.SUPER_RARE;
			else if (rare < 30) _rarity = GameDataParams.Rarity.RARE;
		}
		else
		{
			if(rare < 30) _rarity = GameDataParams.Rarity.SUPER_RARE;
			else _rarity = GameDataParams.Rarity.RARE;
		}


		var racketNoList = new System.Collections.Generic.List<int>();
		for (int i = 0; i < GameDataParams.GetRacketNum(); i++)
		{
			if (GameDataParams.GetRacketData(i).rarity == _rarity)
			{
				racketNoList.Add(i);
			}
		}

		//条件クリアでしか手に入らないラケットはガチャの候補から除外
		{
			// Every key of RACKET_UNLOCK_NEED_NUM is removed; List.Remove does nothing for a
			// number not in the list.
			var racketIndexes = new int[GameDataParams.RACKET_UNLOCK_NEED_NUM.Count];
            GameDataParams.RACKET_UNLOCK_NEED_NUM.Keys.CopyTo(racketIndexes,0);
			for (int i = 0; i < racketIndexes.Length; i++)
			{
				racketNoList.Remove(racketIndexes[i]);
			}
		}

		// Racket 50 is also dropped from the candidates.
		racketNoList.Remove(50);

		// Each rarity must keep at least one candidate after these removals, or
		// racketNoList[racketListIndex] throws.
		int racketListIndex = UnityEngine.Random.Range(0, racketNoList.Count);
		GetRacketDataNum = racketNoList[racketListIndex];		//何番のラケットを獲得したか

		// Each unlock combination is covered, so a color is always assigned. Color 0 locked gives
		// COLOR_0. With 0 and 2 unlocked, COLOR_1 is chosen. With 0 and 1 unlocked, COLOR_2 is
		// chosen. With only 0 unlocked, COLOR_1 or COLOR_2 is picked at random. With all three
		// unlocked, any one is picked at random.
		bool getColor0 = GameSaveData.IsUnlockRacket(GetRacketDataNum, GameSaveData.RACKET_COLOR_TYPE.COLOR_0);
		bool getColor1 = GameSaveData.IsUnlockRacket(GetRacketDataNum, GameSaveData.RACKET_COLOR_TYPE.COLOR_1);
		bool getColor2 = GameSaveData.IsUnlockRacket(GetRacketDataNum, GameSaveData.RACKET_COLOR_TYPE.COLOR_2);

		if (getColor0 == false)
		{
			GetRacketDataColor = GameSaveData.RACKET_COLOR_TYPE.COLOR_0;
            Debug.Log("カラー0が解放されてなかったら:"+GetRacketDataColor);
		}
		else if(getColor0 == true && getColor1 == false&&getColor2 == true )
		{
			GetRacketDataColor = GameSaveData.RACKET_COLOR_TYPE.COLOR_1;
            Debug.Log("カラー0とカラー2が解放されててカラー1が解放されてなかったら:"+GetRacketDataColor);
        }
        else if (getColor0 == true && getColor1 == true && getColor2 == false)
        {
			GetRacketDataColor = GameSaveData.RACKET_COLOR_TYPE.COLOR_2;
            Debug.Log("カラー0とカラー1が解放されててカラー2が解放されてなかったら:"+GetRacketDataColor);

        }
        else if (getColor0 == true && getColor1 == false && getColor2 == false)
        {   
			// Range(0,2) returns 0 or 1, an even split between COLOR_1 and COLOR_2.
			int colorRand = UnityEngine.Random.Range(0,2);
			if(colorRand == 0){GetRacketDataColor = GameSaveData.RACKET_COLOR_TYPE.COLOR_1;}
			else{GetRacketDataColor = GameSaveData.RACKET_COLOR_TYPE.COLOR_2;}
			Debug.Log("カラー0が解放されててカラー1とカラー2が解放されてなかったら:"+GetRacketDataColor);
        }
        else  if(getColor0 == true)
        {
            if(getColor1 == true){
				if(getColor2 == true){
					int colorRand = UnityEngine.Random.Range(0,3);
            		if(colorRand==0){GetRacketDataColor =  GameSaveData.RACKET_COLOR_TYPE.COLOR_0;}
					else if(colorRand==1){GetRacketDataColor =  GameSaveData.RACKET_COLOR_TYPE.COLOR_1;}
					else{GetRacketDataColor =  GameSaveData.RACKET_COLOR_TYPE.COLOR_2;}
					Debug.Log("全色解放されてたらランダム:"+GetRacketDataColor);
				}
			}
        }

		Debug.Log("ラケット解放-----------------");
        // The unlock is written to save data right away, before the result is shown.
        GameSaveData.SetUnlockRacket(GetRacketDataNum, true, true, GetRacketDataColor);
    }

	/// <summary>
	/// カプセルに当たったとき
	/// </summary>
	public void HitCapsule(int _num, int _kind)
	{
		// Leaving GAME lets ToGame and ToRetry run again.
		StateType = STATE_TYPE.RESULT;

		ballToss.TossEnd();

		hitKindCapsule = _kind;

		// The coroutine is started by its name string, so renaming Fase2 without updating this
		// string stops the result from appearing.
		StartCoroutine("Fase2");
	}
	public void SlowMotion()
	{
		Vector3 cameraPos;
		Vector3 ballPos = ball.transform.position;
			
		// The camera goes 4 units above the ball and 2 back on z and keeps its rotation.
		cameraPos = new Vector3(ballPos.x,ball.transform.position.y+4, ball.transform.position.z-2);
		camera3D.transform.position = cameraPos;
	}

	public void NohitCapsule()
	{
		camera3D.transform.position = defaultCameraPos;		
	}
	IEnumerator Fase2(){

		// The result screen opens and the racket is hidden 1.3 s after the hit.
		yield return new WaitForSeconds(1.3f);

		result.Show();
		racket.gameObject.SetActive(false);

		yield break;
	}



}
