/*
 * Referees a table-tennis rally from the ball's own physics contacts and draws its shadows, size,
 * outline and trails. Collisions with the table, net and out-area objects become scoring calls on
 * MainGameManager and LayoutManager, and isPointConfirmed makes only the first deciding event of a
 * rally count until Init clears it. Each racket hit calls SetRacketHit to record the hitter and
 * restart the bounce count. Init freezes physics and resets every rally flag, and Standby turns
 * gravity back on. SetTrailColor must run before Standby, DisableTrail or ChangeTrailColor, since
 * those index the trail array directly.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using CustomizeExtensions;

public class Ball : MonoBehaviourExtension 
{
    /// <summary>
	/// ボール初期化座標
	/// </summary>
    public static readonly Vector3 POS_DEFAULT = new Vector3 (0, 8.2f, -3.7f);
    /// <summary>
    /// ボールの大きさ（半径）
    /// </summary>
    public readonly float BALL_RAD = 0.01f;
    /// <summary>
    /// トレイルの光の残る時間（秒）
    /// </summary>
    public readonly float TRAIL_TIME = 0.6f;
    /// <summary>
    /// 卓球台影の幅
    /// </summary>
    private readonly float SHADOW_DESK_WIDTH = 2.37f;
    /// <summary>
    /// 卓球台影の高さ
    /// </summary>
    private readonly float SHADOW_DESK_HEIGHT = 3.35f;
    /// <summary>
    /// 影レンダラ
    /// </summary>
    [SerializeField, Header ("影レンダラ")]
    private Renderer rendererShadow = null;
	/// <summary>
	/// 床影レンダラ
	/// </summary>
	[SerializeField, Header ("床影レンダラ")]
	private Renderer rendererFloorShadow = null;
    /// <summary>
    /// リジッドボディ
    /// </summary>
    [Header ("リジッドボディ")]
    [SerializeField]
    private Rigidbody rigid = null;
    public Rigidbody Rigid
    {
        get { return rigid; }
        set { rigid = value; }
    }
    /// <summary>
    /// スマッシュエフェクト
    /// </summary>
    [SerializeField, Header ("スマッシュエフェクト")]
    private GameObject smashEffect = null;
    /// <summary>
    /// Filled lazily from the MeshRenderer by SetColor or SetAlpha. SetRacketHit, and Update during
    /// a toss, write to it without that lookup, so one of those two must run first.
    /// </summary>
    private Material mat = null;
	/// <summary>
	/// ボール色
	/// </summary>
	private Color baseBallColor = Color.white;
	/// <summary>
	/// 輪郭色
	/// </summary>
	private Color baseOutLineColor = Color.black;
    public Material Mat
    {
        get { return mat; }
        set { mat = value; }
    }
    /// <summary>
    /// トレイル配列
    /// </summary>
    private TrailRenderer[] arrayTrail = new TrailRenderer[2];
	/// <summary>
	/// 最後に触れたラケット番号
	/// </summary>
	private int lastTouchRacketNo = 0;
	/// <summary>
	/// バウンド回数
	/// </summary>
	private int boundCnt = 0;
    public int BoundCnt
    {
        get { return boundCnt; }
        set { boundCnt = value; }
    }
	/// <summary>
	/// サーブ判定中か
	/// </summary>
	private bool isCheckServe = false;
    public bool IsCheckServe
    {
        get { return isCheckServe; }
    }
	/// <summary>
	/// ポイント確定中か
	/// </summary>
	private bool isPointConfirmed = false;
    /// <summary>
    /// トス中フラグ
    /// </summary>
    private bool isToss = false;
	/// <summary>
	/// ネットを超えたか
	/// </summary>
	private bool isNet = false;
	/// <summary>
	/// サーブで相手側に入ったか
	/// </summary>
	private bool isServeBound = false;
    /// <summary>
    /// スマッシュ可能か
    /// </summary>
    public bool IsSmashReady { get; set; }
	/// <summary>
	/// スマッシュ状態か
	/// </summary>
	public bool IsSmash
	{
		get{ return smashEffect.activeSelf;}
	}
	/// <summary>
	/// バウンド遅延時間
	/// </summary>
    private float boundDelayTime = 0;
    /// <summary>
    /// 最後に触れたラケット番号
    /// </summary>
    public int LastTouchRacketNo
	{
        get { return lastTouchRacketNo; }
		set { lastTouchRacketNo = value;}
    }
    /// <summary>
    /// 衝突判定
    /// </summary>
    /// <param name="_col">衝突した相手がは行った</param>
    private void OnCollisionEnter (Collision _col)
    {
		if(isPointConfirmed)
		{
			return;
		}

		// Area objects end the rally at once through OutArea, before the net or bounce logic runs.
		if(_col.transform.name.Contains("fbx_Desk_AreaObj_subset"))
		{
			OutArea();
			return;
		}

		// A net contact does not return here, so the same contact still goes through the table
		// checks below.
		if(_col.transform.name.Contains("net"))
		{
			isNet = true;
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_TURN_OVER, false, 0);
			CreateCrashEffect();
		}

		bool isFloorHit = true;
		// A contact counts as a bounce only if every contact point lies at least 90% of a radius
		// below the centre. Example: with the centre at y 8.0 the limit is 7.991, so a point at
		// 7.99 keeps the bounce and one at 7.995 (a side graze) cancels it.
		for (int i = 0; i < _col.contacts.Length; ++i)
		{
			Vector3 pos = _col.contacts[i].point;
			//同じような高さの時はバウンド判定を出さない
			if(pos.y > transform.position.y - BALL_RAD*0.9f)
			{
				isFloorHit = false;
			}
		}

		//ラケットと台の輪の部分に当たったら大バウンド判定とする
		if(SingletonCustom<MainGameManager>.Instance.CheckDeskEdge(transform.localPosition, BALL_RAD))
		{
			isFloorHit = true;
		}

		if(boundDelayTime > 0)
		{
			isFloorHit = false;
		}

		if(_col.transform.name.Contains("fbx_Desk") && !isPointConfirmed)
		{
			if(isFloorHit)
			{
				boundDelayTime = 0.1f;

				// The tossed ball touching the table before it is struck is a serve miss.
				if(isToss)
				{
					SingletonCustom<MainGameManager>.Instance.OnServeMiss();
					isPointConfirmed = true;
					return;
				}

				if(SingletonCustom<MainGameManager>.Instance.CheckDeskEdge(transform.localPosition, BALL_RAD))
				{
					CreateCrashEffect();
				}
				else
				{
					CreateBoundEffect();
				}
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_BOUND, false, 0);

				//サーブ判定中フラグがたっていて、サーブした方の陣地でバウンドしたら、サーブ判定終了
				//トスを上げるラケット番号とサーブ動作を行うラケット番号が同じだからとりあえず、サーブを打った側で判断に
				if(isCheckServe && (SingletonCustom<MainGameManager>.Instance.ServeRacketNo == MainGameManager.MAIN_PLAYER_RACKET_NO? transform.localPosition.z < 0: transform.localPosition.z > 0))
				{
					isCheckServe = false;
					isServeBound = true;
					return;
				}

				boundCnt += 1;

				// Trace for the serve's second bounce: boundCnt becomes 1. On the server's half
				// again, the extra increment makes it 2, so the rally ends below (or is a serve
				// miss if the net was touched). On the far half after a net touch it is a serve
				// net. Otherwise play continues.
				if(isServeBound)
				{
					if(SingletonCustom<MainGameManager>.Instance.ServeRacketNo == MainGameManager.MAIN_PLAYER_RACKET_NO? transform.localPosition.z < 0: transform.localPosition.z > 0)
					{
						boundCnt += 1;
						isServeBound = false;
						if(isNet)
						{
							SingletonCustom<MainGameManager>.Instance.OnServeMiss();
							isPointConfirmed = true;
							return;
						}
					}
					else if(isNet)
					{
						SingletonCustom<MainGameManager>.Instance.OnServeNet();
						isPointConfirmed = true;
						return;
					}
				}

                // Second bounce since the last hit. Racket 0's side is z < 0 and racket 1's is z
                // >= 0. The point goes to the player whose side the ball did not bounce on: if
                // racket 0 hit and it bounced twice at z 0.5, AddPoint(0).
                if (boundCnt > 1)
                {
                    if (lastTouchRacketNo == 0)
                    {
                        SingletonCustom<LayoutManager>.Instance.AddPoint(transform.localPosition.z < 0 ? (1 - lastTouchRacketNo) : lastTouchRacketNo);
                    }
                    else
                    {
                        SingletonCustom<LayoutManager>.Instance.AddPoint(transform.localPosition.z >= 0 ? (1 - lastTouchRacketNo) : lastTouchRacketNo);
                    }

                    isPointConfirmed = true;
                    return;
                }

                // In a normal rally, a first bounce back on the hitter's own half is an error and
                // is reported for the opponent. A bounce on the far half does nothing until a
                // second bounce.
                if (!isCheckServe)
                {
                    if (lastTouchRacketNo == 0)
                    {
                        if (transform.localPosition.z < 0)
                        {
                            SingletonCustom<MainGameManager>.Instance.OnOut("失误", 1 - lastTouchRacketNo);
                            isPointConfirmed = true;
                        }
                    }
                    else
                    {
                        if (transform.localPosition.z >= 0)
                        {
                            SingletonCustom<MainGameManager>.Instance.OnOut("失误", 1 - lastTouchRacketNo);
                            isPointConfirmed = true;
                        }
                    }
                }
			}
        }
    }

	/// <summary>
	/// トリガー判定
	/// </summary>
	/// <param name="_col">衝突した相手がは行った</param>
	private void OnTriggerEnter (Collider _col)
	{
		if(_col.transform.name.Contains("PointChecker") && !isPointConfirmed)
		{
			OutArea();
		}
	}

	/// <summary>
	/// With no bounce since the last hit, the ball left play without landing. During serve checking
	/// the opponent scores directly; otherwise OnOut gets the "OVER" label. After at least one
	/// bounce the receiver failed to return it, so the last toucher scores.
	/// </summary>
	private void OutArea()
	{
		if (boundCnt == 0 )
		{
			if(isCheckServe )
			{
				SingletonCustom<LayoutManager>.Instance.AddPoint(1 - lastTouchRacketNo);
			}
			else
			{
				SingletonCustom<MainGameManager>.Instance.OnOut("OVER", 1 - lastTouchRacketNo);
			}
		}
		else
		{
			SingletonCustom<LayoutManager>.Instance.AddPoint(lastTouchRacketNo);
		}
		isPointConfirmed = true;
	}

    /// <summary>
    /// ラケットが打った時の、再初期化処理
    /// </summary>
    public void SetRacketHit(int _racket_no, bool _is_serve = false)
    {
		// Resetting the outline also clears the red toss highlight from Update. Turning off the
		// smash effect means IsSmash lasts only until the next hit.
		lastTouchRacketNo = _racket_no;
        boundCnt = 0;
		isServeBound = false;
		mat.SetFloat("_Outline", 0.2f);
		mat.SetColor("_OutlineColor", baseOutLineColor);

		smashEffect.SetActive(false);
    }

	/// <summary>
	/// スマッシュ状態に
	/// </summary>
	public void SetSmashEffect()
	{
		DisableTrail();
		smashEffect.SetActive(true);
	}

	/// <summary>
	/// トレイルの色を設定する
	/// </summary>
	/// <param name="_color_type_front">Type front color.</param>
	/// <param name="_color_type_back">Type back color.</param>
	public void SetTrailColor(GameDataParams.BallTrailColorType _color_type_front, GameDataParams.BallTrailColorType _color_type_back)
	{
		// Clears the earlier trails by destroying every child whose name lacks "Smash", then
		// builds two new trails from Resources using the enum's integer value.
		foreach(Transform t in transform)
		{
			if(!t.name.Contains("Smash"))
			{
				Destroy(t.gameObject);
			}
		}

		{
			GameObject obj = Instantiate(Resources.Load("Trail/Trail_" + (int)_color_type_front)) as GameObject;
			obj.transform.parent = transform;
			obj.transform.localPosition = Vector3.zero;

			arrayTrail[0] = obj.GetComponent<TrailRenderer>();
			// New trails start invisible, with zero width and time, until ChangeTrailColor shows
			// one.
			arrayTrail[0].startWidth = 0;
			arrayTrail[0].endWidth = 0;
			arrayTrail[0].time = 0;
		}
		{
			GameObject obj = Instantiate(Resources.Load("Trail/Trail_" + (int)_color_type_back)) as GameObject;
			obj.transform.parent = transform;
			obj.transform.localPosition = Vector3.zero;

			arrayTrail[1] = obj.GetComponent<TrailRenderer>();
			arrayTrail[1].startWidth = 0;
			arrayTrail[1].endWidth = 0;
			arrayTrail[1].time = 0;
		}
	}


	public void DisableTrail()
	{
		// Hides both trails by width only and leaves their time as it is.
		arrayTrail[0].startWidth = 0;
		arrayTrail[0].endWidth = 0;
		arrayTrail[1].startWidth = 0;
		arrayTrail[1].endWidth = 0;
	}

    /// <summary>
    /// トレイルの色を変更する（2つあって、割とごまかしている形に）
    /// </summary>
    /// <param name="_racket_no"></param>
    public void ChangeTrailColor(int _racket_no)
    {
        // Shows the hitting racket's trail and fully hides the other one.
        arrayTrail[_racket_no].startWidth = 0.15f;
        arrayTrail[_racket_no].endWidth = 0.05f;
        arrayTrail[_racket_no].time = TRAIL_TIME;
        arrayTrail[ 1- _racket_no].startWidth = 0;
        arrayTrail[1 - _racket_no].endWidth = 0;
        arrayTrail[1 - _racket_no].time = 0;
    }


	/// <summary>
	/// カラー設定
	/// </summary>
	/// <param name="_color_type">カラータイプ</param>
	public enum ColorType
	{
		Normal,
		Boss,	//ボス色
	}

    public void SetColor( ColorType _color_type = ColorType.Normal )
    {
        if (mat == null)
        {
            // Reading .material gives this renderer its own material instance, so colour changes
            // affect only this ball.
            mat = GetComponent<MeshRenderer>().material;
        }

		switch(_color_type)
		{
		case(ColorType.Normal):
			baseBallColor = Color.white;
			break;
		case(ColorType.Boss):
			baseBallColor = new Color(1, 0.47f, 0, 1);
			break;
		}

        mat.SetColor("_Color", baseBallColor);
        // Every colour change ends at half alpha until SetAlpha(true) is called.
        SetAlpha(false);
	}

    /// <summary>
    /// 透明度を変更する
    /// </summary>
    /// <param name="_is_enable">Is enable.</param>
    public void SetAlpha(bool _is_enable)
    {
        if (mat == null)
        {
            mat = GetComponent<MeshRenderer>().material;
        }
        if (_is_enable)
        {
			// Only alpha changes, 1 here and 0.5 below. The RGB always comes from baseBallColor
			// and baseOutLineColor, so SetColor must run first for the boss colour to keep.
			mat.SetColor("_Color", new Color(baseBallColor.r, baseBallColor.g, baseBallColor.b, 1));
			mat.SetColor("_OutlineColor", new Color(baseOutLineColor.r, baseOutLineColor.g, baseOutLineColor.b, 1));
        }
        else
        {
			mat.SetColor("_Color", new Color(baseBallColor.r, baseBallColor.g, baseBallColor.b, 0.5f));
			mat.SetColor("_OutlineColor", new Color(baseOutLineColor.r, baseOutLineColor.g, baseOutLineColor.b, 0.5f));
        }
    }

    /// <summary>
    /// 物理演算を実行する
    /// </summary>
    public void Standby(bool _is_toss_serve = false )
    {
        for (int i = 0; i < arrayTrail.Length; i++)
        {
            // Only the time is restored. Widths stay at zero, so trails stay hidden until
            // ChangeTrailColor.
            arrayTrail[i].time = 0.75f;
        }
        Rigid.useGravity = true;
        isToss = _is_toss_serve;
    }

    /// <summary>
    /// 物理演算を止めて、初期化
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < arrayTrail.Length; i++)
        {
            // Trail entries are checked for null because this runs from Awake, before any trail
            // exists.
            if (arrayTrail[i] != null) arrayTrail[i].time = 0f;
        }
        Rigid.useGravity = false;
        Rigid.velocity = Vector3.zero;
        Rigid.angularVelocity = Vector3.zero;
        //トランスフォームの中心をずらしているため、ローカル位置とする
        transform.localPosition = POS_DEFAULT;
		boundCnt = 0;
		// Starts the next rally in serve checking, with no bounces, no net contact and no
		// confirmed point.
		isCheckServe = true;
		isPointConfirmed = false;
        isToss = false;
		isNet = false;
		isServeBound = false;
        IsSmashReady = false;
		smashEffect.SetActive(false);
    }

	/// <summary>
	/// 台に飛沫
	/// </summary>
	private void CreateCrashEffect()
	{
		var obj_crash = Instantiate(Resources.Load("CrashWaveEffect")) as GameObject;
		obj_crash.transform.parent = SingletonCustom<MainGameManager>.Instance.RootEffect;
		obj_crash.transform.position = transform.position;
		// Removes the crash effect 0.5 s later through the base class's delayed call.
		WaitAfterExec(0.5f, () => 
		{
			Destroy(obj_crash);
		} );
	}

	private void CreateBoundEffect()
	{
		// Picks the smash variant while the smash effect object is active.
		if(IsSmash)
		{
			var cloneEffect = Instantiate(Resources.Load("SmashWaveEffect")) as GameObject;
			cloneEffect.transform.parent = SingletonCustom<MainGameManager>.Instance.RootEffect;
			cloneEffect.transform.position = transform.position;
			cloneEffect.GetComponent<ParticleSystem>().Play();
		}
		else
		{
			var cloneEffect = Instantiate(Resources.Load("WaveEffect")) as GameObject;
			cloneEffect.transform.parent = SingletonCustom<MainGameManager>.Instance.RootEffect;
			cloneEffect.transform.position = transform.position;
			cloneEffect.GetComponent<ParticleSystem>().Play();
		}
	}

	// Update is called once per frame
	void Update ()
    {
		if(boundDelayTime > 0)
		{
			boundDelayTime -= Time.deltaTime;
		}
        // Scale grows with height above 7.35. Example: y 8.2 gives a rate of 7.35/8.2 ≈ 0.896 and
        // a size of 10 + 0.104*30 ≈ 13.1. Heights at or below 7.35 give 10, and from about 8.82 up
        // the size is held at 15.
        float height_rate = Mathf.Clamp(7.35f / transform.localPosition.y, 0, 1);
        float size = 10+ Mathf.Clamp((1f - height_rate) * 30, 0, 5);

        float shadow_ball_x = 0;
        float shadow_ball_y = 0;
        float shadow_desk_left_pos = 0;
        float shadow_desk_right_pos = 0;
        float shadow_desk_bottom_pos = 0;
        float shadow_desk_top_pos = 0;

        //片方のコート分の広さの影の範囲を調整
        if (transform.localPosition.z < 0)
        {
            shadow_desk_right_pos = SingletonCustom<MainGameManager>.Instance.ArrayColDesk[0].center.x + SingletonCustom<MainGameManager>.Instance.ArrayColDesk[0].size.x / 2 * 0.927f;
            shadow_desk_left_pos = SingletonCustom<MainGameManager>.Instance.ArrayColDesk[0].center.x - SingletonCustom<MainGameManager>.Instance.ArrayColDesk[0].size.x / 2 * 0.927f;
            shadow_desk_top_pos = SingletonCustom<MainGameManager>.Instance.ArrayColDesk[0].center.z + SingletonCustom<MainGameManager>.Instance.ArrayColDesk[0].size.z / 2 * 0.927f;
            shadow_desk_bottom_pos = SingletonCustom<MainGameManager>.Instance.ArrayColDesk[0].center.z - SingletonCustom<MainGameManager>.Instance.ArrayColDesk[0].size.z / 2 * 0.927f;
        }
        else
        {
            shadow_desk_right_pos = SingletonCustom<MainGameManager>.Instance.ArrayColDesk[1].center.x + SingletonCustom<MainGameManager>.Instance.ArrayColDesk[1].size.x / 2 * 0.927f;
            shadow_desk_left_pos = SingletonCustom<MainGameManager>.Instance.ArrayColDesk[1].center.x - SingletonCustom<MainGameManager>.Instance.ArrayColDesk[1].size.x / 2 * 0.927f;
            shadow_desk_top_pos = SingletonCustom<MainGameManager>.Instance.ArrayColDesk[1].center.z + SingletonCustom<MainGameManager>.Instance.ArrayColDesk[1].size.z / 2 * 0.927f;
            shadow_desk_bottom_pos = SingletonCustom<MainGameManager>.Instance.ArrayColDesk[1].center.z - SingletonCustom<MainGameManager>.Instance.ArrayColDesk[1].size.z / 2 * 0.927f;
        }

		//x方向の位置によって影が右か左どちらに出るかを判定する
		if(transform.localPosition.x > SingletonCustom<MainGameManager>.Instance.ArrayColDesk[transform.localPosition.z < 0? 0:1].center.x)
		{
			shadow_ball_x = Mathf.Clamp(shadow_desk_right_pos - transform.localPosition.x, -1, 0);
		}
		else
		{
			shadow_ball_x = Mathf.Clamp(shadow_desk_left_pos - transform.localPosition.x, 0 , 1);
		}

		//z方向の位置によって影が左か右どちらに出るかを判定する
		if(transform.localPosition.z > SingletonCustom<MainGameManager>.Instance.ArrayColDesk[transform.localPosition.z < 0? 0:1].center.z)
		{
			shadow_ball_y = Mathf.Clamp(shadow_desk_top_pos - transform.localPosition.z, -1, 0);
		}
		else
		{
			shadow_ball_y = Mathf.Clamp(shadow_desk_bottom_pos - transform.localPosition.z, 0 , 1);
		}

		//親と位置を合わせて、座標を再度ずらす
		rendererShadow.transform.SetLocalPositionX(transform.localPosition.x + shadow_ball_x);
		rendererShadow.transform.SetLocalPositionZ(transform.localPosition.z + shadow_ball_y);

		// Uses the full, unshrunk bounds of every desk collider. Off the table the floor shadow
		// follows the ball; over it the floor shadow is parked at local 0,0.
		bool isGround = false;
		//ゲームオブジェクトが台なら当たりとする
		for(int i = 0; i < SingletonCustom<MainGameManager>.Instance.ArrayColDesk.Length; ++i)
		{
			if(transform.localPosition.x > SingletonCustom<MainGameManager>.Instance.ArrayColDesk[i].center.x - SingletonCustom<MainGameManager>.Instance.ArrayColDesk[i].size.x / 2 && 
				transform.localPosition.x < SingletonCustom<MainGameManager>.Instance.ArrayColDesk[i].center.x + SingletonCustom<MainGameManager>.Instance.ArrayColDesk[i].size.x / 2 &&
				transform.localPosition.z > SingletonCustom<MainGameManager>.Instance.ArrayColDesk[i].center.z - SingletonCustom<MainGameManager>.Instance.ArrayColDesk[i].size.z / 2 && 
				transform.localPosition.z < SingletonCustom<MainGameManager>.Instance.ArrayColDesk[i].center.z + SingletonCustom<MainGameManager>.Instance.ArrayColDesk[i].size.z / 2)
			{
				isGround = true;
			}
		}

		if(!isGround)
		{
			rendererFloorShadow.transform.SetLocalPositionX(transform.localPosition.x);
			rendererFloorShadow.transform.SetLocalPositionZ(transform.localPosition.z);
		}
		else
		{
			rendererFloorShadow.transform.SetLocalPositionX(0);
			rendererFloorShadow.transform.SetLocalPositionZ(0);
		}

		//同様に、位置が右か左（手前か奥）どちらに出るかを判定する
		if(transform.localPosition.x > SingletonCustom<MainGameManager>.Instance.ArrayColDesk[transform.localPosition.z < 0? 0:1].center.x)
		{
			shadow_ball_x = Mathf.Clamp((shadow_desk_right_pos - transform.localPosition.x) * 5, -1, 0);
		}
		else
		{
			shadow_ball_x = Mathf.Clamp((shadow_desk_left_pos - transform.localPosition.x) * 5, 0 , 1);
		}

		//同様に、位置が下か上かを判定する
		if(transform.localPosition.z > SingletonCustom<MainGameManager>.Instance.ArrayColDesk[transform.localPosition.z < 0? 0:1].center.z)
		{
			shadow_ball_y = Mathf.Clamp((shadow_desk_top_pos - transform.localPosition.z) * 5, -1, 0);
		}
		else
		{
			shadow_ball_y = Mathf.Clamp((shadow_desk_bottom_pos - transform.localPosition.z) * 5, 0 , 1);
		}

		//台外では影の位置を変えない
		if(!isGround)
		{
			// Off the table the offset is fixed at (1,1).
			shadow_ball_x = 1;
			shadow_ball_y = 1;
		}

		//割合で影テクスチャのUVを変更する
		rendererShadow.material.SetTextureOffset("_MainTex", new Vector2(shadow_ball_x, shadow_ball_y));

        transform.SetLocalScale(size, size, size);

        //出す時のみ設定
        if(isToss)
        {
            // During a toss, a thick red outline marks the window where the ball is falling and
            // lies between 7.3 and Racket.BALL_HEIGHT_MAX.
            if(Racket.BALL_HEIGHT_MAX > transform.localPosition.y && 7.3f < transform.localPosition.y && 0 > rigid.velocity.y)
            {
                mat.SetFloat("_Outline", 0.7f);
                mat.SetColor("_OutlineColor", Color.red);
            }
            else
            {
                mat.SetFloat("_Outline", 0.2f);
                mat.SetColor("_OutlineColor", Color.black);
            }
        }

		//ボールの処理状態中のみ
		if(Rigid.useGravity && boundCnt > 0 && SingletonCustom<MainGameManager>.Instance.CheckSmashChance(transform.localPosition))
		{
			if(transform.localPosition.y >= 7.8f)
			{
				IsSmashReady = true;
			}
			else
			{
				IsSmashReady = false;
			}
		}
		else
		{
			IsSmashReady = false;
		}
	}

	void Awake()
	{
		// Init needs the rigidbody and smash effect assigned; arrayTrail entries stay null until
		// SetTrailColor runs, and Init skips them until then.
		Init();
	}
}
