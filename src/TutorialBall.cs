/*
 * Runs the tutorial's table tennis ball and reports its contacts to TutorialManager, which
 * advances the lesson. Floor, net and desk collisions count bounces since the last racket hit and
 * decide when the serve or smash step is passed, restarted or re-tossed. Each frame, Update scales
 * the ball by height, keeps its shadows on the desk or floor, and sets a red outline and
 * IsSmashReady while a smash is possible. Init resets rally state and Awake calls it.
 * SetTrailColor must run before the trail methods, and mat must be assigned through SetColor,
 * SetAlpha or Mat before Update runs.
 */
using UnityEngine;

public class TutorialBall : MonoBehaviourExtension
{
    #region ENUM
    #endregion // ENUM

    #region MemberVariables
    /// <summary>
    /// Radius passed to TutorialManager.CheckDeskEdge, so an edge hit needs the whole ball beyond
    /// the desk half's box.
    /// </summary>
    public readonly float BALL_RAD = 0.01f;
    public readonly float TRAIL_TIME = 0.6f;
    /// <summary>
    /// Half-extents of the desk in local x and z; Update keeps the desk shadow within them and
    /// moves the floor shadow only beyond them.
    /// </summary>
    private readonly float SHADOW_DESK_WIDTH = 2.37f;
    private readonly float SHADOW_DESK_HEIGHT = 3.35f;
    public static readonly Vector3 POS_DEFAULT = new Vector3( 0.0f, 8.2f, -3.7f );

    [Header( "影レンダラ" )]
    [SerializeField]
    Renderer rendererShadow;

    [Header( "床影レンダラ" )]
    [SerializeField]
    Renderer rendererFloorShadow;

    [Header( "リジッドボディ" )]
    [SerializeField]
    Rigidbody rigid;

    [SerializeField, Header( "スマッシュエフェクト" )]
    GameObject smashEffect;

    Material mat;

    public enum ColorType
    {
        Normal = 0,
        Boss,
    }

    /// <summary>
    /// Racket number from the last SetRacketHit; only 0, the player side, lets bounces advance or
    /// restart a lesson.
    /// </summary>
    int lastTouchRacketNo;
    int boundCnt;
    int boundPosRacket = -1;

    Color baseBallColor = Color.white;
    Color baseOutLineColor = Color.black;

    bool isCheckServe;

    bool isServeBound;

    /// <summary>
    /// Once set by a PointChecker trigger or a toss landing on the desk, net and desk contacts are
    /// ignored until Init, while floor contacts are still handled.
    /// </summary>
    bool isPointConfirmed;

    /// <summary>
    /// Set by Standby; a tossed ball settles the point on its first desk contact instead of
    /// counting bounces.
    /// </summary>
    bool isToss;

    bool isNet;

    /// <summary>
    /// Set when a smash lands on the far half; OnCollisionEnter then ignores every contact until
    /// Init, so the next step is triggered once.
    /// </summary>
    bool isSmashPractice;

    /// <summary>
    /// Index 0 is the player trail and 1 the CPU trail, matching the racket number ChangeTrailColor
    /// receives; entries are null until SetTrailColor.
    /// </summary>
    TrailRenderer[] arrayTrail = new TrailRenderer[2];

    #endregion // MemberVariables

    #region Accessor
    public Rigidbody Rigid
    {
        get
        {
            return rigid;
        }
        set
        {
            rigid = value;
        }
    }
    public Material Mat { get { return mat; } set { mat = value; } }
    public int BoundCnt { get { return boundCnt; } set { boundCnt = value; } }
    public bool IsCheckServe { get { return isCheckServe; } }
    public bool IsSmashReady { get; set; }
    /// <summary>
    /// True from SetSmashEffect until SetRacketHit or Init switches the effect object off.
    /// </summary>
    public bool IsSmash { get { return smashEffect.activeSelf; } }
    #endregion // Accessor

    #region PublicMethods
    //!< ---Std_Method--- 

    //!< ---CallBackMethod--- 
    void OnCollisionEnter( Collision _col )
    {
        if ( isSmashPractice )
        {
            return;
        }
        //床に当たった
        if ( _col.transform.name.Contains( "FloorCollider" ) && SingletonCustom<TutorialManager>.Instance.IsWaitServe )
        {
            SingletonCustom<TutorialManager>.Instance.SetServe();
        }

        if ( _col.transform.name.Contains( "FloorCollider" ) && SingletonCustom<TutorialManager>.Instance.IsWaitSmash )
        {
            SingletonCustom<TutorialManager>.Instance.BallToss();
        }

        if ( isPointConfirmed )
        {
            return;
        }

        //ネット

        if ( _col.transform.name.Contains( "net" ) )
        {
            isNet = true;
            SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SE_TURN_OVER, false );
            CreateCrashEffect();
        }

        // On a toss, desk contact only settles the point; otherwise it spawns an effect, plays the
        // bounce sound and counts the bounce.
        if ( _col.transform.name.Contains( "fbx_Desk" ) && !isPointConfirmed )
        {
            //トスの場合
            if ( isToss )
            {
                isPointConfirmed = true;
                return;
            }

            //机の端の時
            if ( SingletonCustom<TutorialManager>.Instance.CheckDeskEdge( transform.localPosition, BALL_RAD ) )
            {
                CreateCrashEffect();
            }
            else
            {
                CreateBoundEffect();
            }

            SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SE_BALL_BOUND, false );

            boundCnt++;

            // Only the player's hits count here. Serve example: the ball bounces on the near half
            // (count 1) and then on the far half (count 2, z > 0), which advances the lesson. If
            // the ball is still bouncing on the player side by the fourth contact, the serve or
            // toss is restarted.
            if ( boundCnt > 1 )
            {
                if ( lastTouchRacketNo == 0 )
                {
                    Vector3 pos = transform.localPosition;
                    if ( pos.z > 0.0f )
                    {
                        if ( SingletonCustom<TutorialManager>.Instance.IsWaitServe )
                        {
                            SingletonCustom<TutorialManager>.Instance.CallNextTutorial();
                        }
                    }

                    if ( boundCnt >= 4 )
                    {
                        if ( SingletonCustom<TutorialManager>.Instance.IsWaitServe )
                        {
                            SingletonCustom<TutorialManager>.Instance.SetServe();
                        }

                        if ( SingletonCustom<TutorialManager>.Instance.IsWaitSmash )
                        {
                            SingletonCustom<TutorialManager>.Instance.BallToss();
                        }

                    }
                }
            }
            else if ( SingletonCustom<TutorialManager>.Instance.IsWaitSmash )
            {
                if ( IsSmash )
                {
                    if ( boundCnt == 1 )
                    {
                        if ( transform.localPosition.z > 0 )
                        {
                            isSmashPractice = true;
                            WaitAfterExec( 1f, () => 
                            {
                                SingletonCustom<TutorialManager>.Instance.CallNextTutorial();
                            } );
                        }
                    }
                }
            }
        }
    }
    void OnTriggerEnter( Collider _col )
    {
        if ( _col.transform.name.Contains( "PointChecker" ) && !isPointConfirmed )
        {
            isPointConfirmed = true;
        }
    }

    /// <summary>
    /// Called on each racket hit: bounces are counted from zero for the new hitter, the outline
    /// returns to 0.2 black, and the smash effect is switched off so IsSmash becomes false. Needs
    /// mat to be assigned.
    /// </summary>
    public void SetRacketHit( int _racket_no, bool _is_serve = false )
    {
        lastTouchRacketNo = _racket_no;
        boundCnt = 0;
        isServeBound = false;
        mat.SetFloat( "_Outline", 0.2f );
        mat.SetColor( "_OutlineColor", baseOutLineColor );
        smashEffect.SetActive( false );
    }

    /// <summary>
    /// スマッシュエフェクトON
    /// </summary>
    public void SetSmashEffect()
    {
        // Trails are hidden by zero width while the smash effect shows; ChangeTrailColor makes one
        // visible again.
        DisableTrail();
        smashEffect.SetActive( true );
    }

    /// <summary>
    /// トレイル設定
    /// </summary>
    /// <param name="_color_type_front"></param>
    /// <param name="_color_type_back"></param>
    public void SetTrailColor( GameDataParams.BallTrailColorType _color_type_front, GameDataParams.BallTrailColorType _color_type_back )
    {
        // Removes earlier trails before creating new ones, keeping children whose name contains
        // Smash; Destroy is deferred to the end of the frame, so the children are still enumerated
        // here.
        foreach ( Transform child in this.transform )
        {
            //スマッシュは削除しない
            if ( child.name.Contains( "Smash" ) )
            {
                continue;
            }
            Destroy( child.gameObject );//全削除
        }

        //プレイヤー用のトレイルを生成
        GameObject obj_trail_front = Instantiate( Resources.Load( "Trail/Trail_" + (int)_color_type_front ) ) as GameObject;
        obj_trail_front.transform.parent = this.transform;
        obj_trail_front.transform.localPosition = Vector3.zero;
        arrayTrail[0] = obj_trail_front.GetComponent<TrailRenderer>();
        arrayTrail[0].startWidth = 0;
        arrayTrail[0].endWidth = 0;
        arrayTrail[0].time = 0;

        //CPU前用のトレイルを生成
        GameObject obj_trail_back = Instantiate( Resources.Load( "Trail/Trail_" + (int)_color_type_back ) ) as GameObject;
        obj_trail_back.transform.parent = this.transform;
        obj_trail_back.transform.localPosition = Vector3.zero;
        arrayTrail[1] = obj_trail_back.GetComponent<TrailRenderer>();
        arrayTrail[1].startWidth = 0;
        arrayTrail[1].endWidth = 0;
        arrayTrail[1].time = 0;
    }

    /// <summary>
    /// トレイル非表示
    /// </summary>
    public void DisableTrail()
    {
        arrayTrail[0].startWidth = 0;
        arrayTrail[0].endWidth = 0;
        arrayTrail[1].startWidth = 0;
        arrayTrail[1].endWidth = 0;
    }

    /// <summary>
    /// トレイル切り替え
    /// </summary>
    /// <param name="_racket_no"></param>
    public void ChangeTrailColor( int _racket_no )
    {
        // _racket_no must be 0 or 1, since 1 - _racket_no picks the other trail. For 1: trail 1
        // tapers from 0.15 to 0.05 over TRAIL_TIME (0.6 s), and trail 0 gets zero width and time.
        arrayTrail[_racket_no].startWidth = 0.15f;
        arrayTrail[_racket_no].endWidth = 0.05f;
        arrayTrail[_racket_no].time = TRAIL_TIME;

        arrayTrail[1 - _racket_no].startWidth = 0;
        arrayTrail[1 - _racket_no].endWidth = 0;
        arrayTrail[1 - _racket_no].time = 0;
    }

    /// <summary>
    /// トスモード用
    /// </summary>
    public void SetSmashPracticeToss()
    {
        isCheckServe = false;
    }

    public void SetColor( ColorType _color_type = ColorType.Normal )
    {
        // Fetched lazily; Renderer.material gives this renderer its own material instance, so
        // color changes affect only this ball.
        if ( mat == null )
        {
            mat = GetComponent<MeshRenderer>().material;
        }
        // Kept in baseBallColor so SetAlpha can reapply it with another alpha; an unlisted value
        // keeps the previous color.
        switch ( _color_type )
        {
            case ColorType.Normal:
                baseBallColor = Color.white;
                break;
            case ColorType.Boss:
                baseBallColor = new Color( 1f, 0.47f, 0f );
                break;
        }
        mat.SetColor( "_Color", baseBallColor );
    }

    /// <summary>
    /// アルファセット
    /// </summary>
    /// <param name="_is_enable"></param>
    public void SetAlpha( bool _is_enable )
    {
        if ( mat == null )
        {
            mat = GetComponent<MeshRenderer>().material;
        }
        // Only alpha changes, 1 when enabled and 0.5 otherwise, for both the ball and outline
        // colors.
        if ( _is_enable )
        {
            mat.SetColor( "_Color", new Color( baseBallColor.r, baseBallColor.g, baseBallColor.b, 1f ) );
            mat.SetColor( "_OutlineColor", new Color( baseOutLineColor.r, baseOutLineColor.g, baseOutLineColor.b, 1f ) );
        }
        else
        {
            mat.SetColor( "_Color", new Color( baseBallColor.r, baseBallColor.g, baseBallColor.b, 0.5f ) );
            mat.SetColor( "_OutlineColor", new Color( baseOutLineColor.r, baseOutLineColor.g, baseOutLineColor.b, 0.5f ) );
        }
    }

    /// <summary>
    /// ボールを落下状態にする
    /// </summary>
    public void Standby( bool _is_toss_serve = false )
    {
        // No null check here, unlike Init, so SetTrailColor must have run. Only the trail time
        // changes; widths are left as they are.
        for (int i = 0; i < arrayTrail.Length; i++ )
        {
            arrayTrail[i].time = 0.75f;
        }
        Rigid.useGravity = true;
        isToss = _is_toss_serve;
    }

    public void Init()
    {
        // Awake calls Init before SetTrailColor has filled the array, hence the null check.
        for ( int i = 0; i < arrayTrail.Length; i++ )
        {
            if ( arrayTrail[i] != null ) arrayTrail[i].time = 0;
        }
        // Parks the ball at POS_DEFAULT with gravity off and no motion; Standby turning gravity
        // back on is what releases it.
        Rigid.useGravity = false;
        Rigid.velocity = Vector3.zero;
        Rigid.angularVelocity = Vector3.zero;
        transform.localPosition = POS_DEFAULT;
        boundCnt = 0;
        isCheckServe = true;
        isPointConfirmed = false;
        isToss = false;
        isNet = false;
        isServeBound = false;
        boundPosRacket = -1;
        IsSmashReady = false;
        isSmashPractice = false;
        smashEffect.SetActive( false );
    }

    #endregion // PublicMethods

    #region PrivateMethods

    /// <summary>
    /// クラッシュ演出作成
    /// </summary>
    void CreateCrashEffect()
    {
        // Placed under TutorialManager.RootEffect at the ball's world position and destroyed 0.5 s
        // later through WaitAfterExec.
        GameObject obj_crash = Instantiate( Resources.Load( "CrashWaveEffect" ) ) as GameObject;
        obj_crash.transform.parent = SingletonCustom<TutorialManager>.Instance.RootEffect;
        obj_crash.transform.position = this.transform.position;
        WaitAfterExec( 0.5f, () => { Destroy( obj_crash ); } );
    }
    /// <summary>
    /// バウンド演出作成
    /// </summary>
    void CreateBoundEffect()
    {
        // The smash wave is used while the smash effect is active. These objects are not destroyed
        // here; TutorialManager.Init clears RootEffect's children.
        if ( IsSmash )
        {
            GameObject obj_wave = Instantiate( Resources.Load( "SmashWaveEffect" ) ) as GameObject;
            obj_wave.transform.parent = SingletonCustom<TutorialManager>.Instance.RootEffect;
            obj_wave.transform.position = this.transform.position;
            obj_wave.GetComponent<ParticleSystem>().Play();
        }
        else
        {
            GameObject obj_wave = Instantiate( Resources.Load( "WaveEffect" ) ) as GameObject;
            obj_wave.transform.parent = SingletonCustom<TutorialManager>.Instance.RootEffect;
            obj_wave.transform.position = this.transform.position;
            obj_wave.GetComponent<ParticleSystem>().Play();
        }
    }
    #endregion // PrivateMethods

    #region -----UnityMethod-----
    void Update()
    {
        // per = clamp(7.35 / y, 0, 1) and scale = 10 + clamp((1 - per) * 30, 0, 5). At y = 7.35 or
        // lower, scale is 10. At POS_DEFAULT's y = 8.2, per ≈ 0.896 and scale ≈ 13.1. From about y
        // = 8.82 upward, scale stays at 15.
        float per = Mathf.Clamp( 7.35f / this.transform.localPosition.y, 0.0f, 1.0f );
        float scale = 10.0f + Mathf.Clamp((  1.0f - per ) * 30, 0.0f, 5.0f );

        this.transform.SetLocalScale( scale, scale, scale );

        if ( isToss )
        {
            if ( Racket.BALL_HEIGHT_MAX > this.transform.localPosition.y && this.transform.localPosition.y > 7.300f && rigid.velocity.y < 0 )
            {
                mat.SetFloat( "_Outline", 0.7f );
                mat.SetColor( "_OutlineColor", Color.red );
            }
            else
            {
                mat.SetFloat( "_Outline", 0.2f );
                mat.SetColor( "_OutlineColor", Color.black );
            }
        }

        // The desk shadow offset is zero over the desk and pulls the shadow back once the ball
        // passes an edge, by at most 1. With x = 3.0, ofs_x = clamp(2.37 - 3.0, -1, 0) = -0.63,
        // which keeps the shadow on the edge at 2.37; at x = 4.0 it clamps to -1 and the shadow
        // sits at 3.0.
        float ofs_x = 0.0f;
        float ofs_z = 0.0f;
        if ( this.transform.localPosition.x > 0.0f )
        {
            ofs_x = Mathf.Clamp( SHADOW_DESK_WIDTH - this.transform.localPosition.x, -1.0f, 0 );
        }
        else
        {
            ofs_x = Mathf.Clamp( -SHADOW_DESK_WIDTH - this.transform.localPosition.x, 0.0f, 1.0f );
        }

        if ( this.transform.localPosition.z > 0.0f )
        {
            ofs_z = Mathf.Clamp( SHADOW_DESK_HEIGHT - this.transform.localPosition.z, -1.0f, 0 );
        }
        else
        {
            ofs_z = Mathf.Clamp( -SHADOW_DESK_HEIGHT - this.transform.localPosition.z, 0.0f, 1.0f );
        }

        rendererShadow.transform.SetLocalPositionX( this.transform.localPosition.x + ofs_x );
        rendererShadow.transform.SetLocalPositionZ( this.transform.localPosition.z + ofs_z );

        // The floor shadow follows the ball only when it is outside the desk in x or z; over the
        // desk it is held at local origin.
        if ( this.transform.localPosition.x > SHADOW_DESK_WIDTH || this.transform.localPosition.x < -SHADOW_DESK_WIDTH ||
            this.transform.localPosition.z > SHADOW_DESK_HEIGHT || this.transform.localPosition.z < -SHADOW_DESK_HEIGHT )
        {
            rendererFloorShadow.transform.SetLocalPositionX( this.transform.localPosition.x );
            rendererFloorShadow.transform.SetLocalPositionZ( this.transform.localPosition.z );
        }
        else
        {
            rendererFloorShadow.transform.SetLocalPositionX( 0.0f );
            rendererFloorShadow.transform.SetLocalPositionZ( 0.0f );
        }

        // Same offsets multiplied by 5 for the shadow texture, so they saturate 0.2 past the edge:
        // x = 2.57 gives (2.37 - 2.57) * 5 = -1.
        if ( this.transform.localPosition.x > 0.0f )
        {
            ofs_x = Mathf.Clamp( ( SHADOW_DESK_WIDTH - this.transform.localPosition.x ) * 5, -1.0f, 0 );
        }
        else
        {
            ofs_x = Mathf.Clamp( ( -SHADOW_DESK_WIDTH - this.transform.localPosition.x ) * 5, 0.0f, 1.0f );
        }

        if ( this.transform.localPosition.z > 0.0f )
        {
            ofs_z = Mathf.Clamp( ( SHADOW_DESK_HEIGHT - this.transform.localPosition.z ) * 5, -1.0f, 0 );
        }
        else
        {
            ofs_z = Mathf.Clamp( ( -SHADOW_DESK_HEIGHT - this.transform.localPosition.z ) * 5, 0.0f, 1.0f );
        }

        rendererShadow.material.SetTextureOffset( "_MainTex", new Vector2( ofs_x, ofs_z ) );


        // Smash window: gravity on, exactly one bounce since the last hit, the smash step active,
        // and the ball over the near half (z < 0). Inside the window, the red outline and
        // IsSmashReady also need y ≥ 7.7. IsSmashReady is recomputed every frame here, so a value
        // set from outside is overwritten.
        if ( rigid.useGravity && boundCnt == 1
            && SingletonCustom<TutorialManager>.Instance.CheckSmashChance(this.transform.localPosition)
            && SingletonCustom<TutorialManager>.Instance.IsWaitSmash
            && this.transform.localPosition.z < 0 )
        {
            if ( this.transform.localPosition.y >= 7.700f )
            {
                mat.SetFloat( "_Outline", 0.7f );
                mat.SetColor( "_OutlineColor", Color.red );
                IsSmashReady = true;
            }
            else
            {
                mat.SetFloat( "_Outline", 0.2f );
                mat.SetColor( "_OutlineColor", Color.black );
                IsSmashReady = false;
            }
        }
        else
        {
            mat.SetFloat( "_Outline", 0.2f );
            mat.SetColor( "_OutlineColor", Color.black );
            IsSmashReady = false;
        }
    }

    void Awake()
    {
        Init();
    }
    #endregion // UnityMethod
}
