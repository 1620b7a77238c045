/*
 * Drives the scripted tutorial, with tutorialIdx walking through TutorialTextData.arrayText shown
 * by the character's speech bubble. ClickTutorial advances one step and runs its setup. At steps
 * 5, 16 and 22 it hides the text and sets IsWaitBasicMove, IsWaitServe or IsWaitSmash until
 * CallNextTutorial, which TutorialBall calls for the serve and smash steps, resumes. SetServe and
 * BallToss reset ball and rackets for another attempt. Init runs first and shows step 0 after the
 * camera animation; stepping past the last text saves completion and loads the main game.
 */
using UnityEngine;

public class TutorialManager : SingletonCustom<TutorialManager>
{
    #region ENUM
    #endregion // ENUM

    #region MemberVariables
    [Header( "カメラアニメーション" )]
    [SerializeField]
    Animation animCamera;

    [Header( "ボール" )]
    [SerializeField]
    TutorialBall ball;

    [Header( "操作アニメ" )]
    [SerializeField]
    Animator animator;

    [SerializeField, Header( "指カーソル" )]
    tk2dSprite spCursor;

    [Header( "チュートリアル用ラケット配列" )]
    [SerializeField]
    TutorialRacket[] arrayRacket;

    /// <summary>
    /// Indexes into arrayRacket; the same numbers select the ball's trail in ChangeTrailColor.
    /// </summary>
    public static readonly int MAIN_PLAYER_RACKET_NO = 0;
    public static readonly int CPU_RACKET_NO = 1;

    [Header( "チュートリアル用アンカー" )]
    [SerializeField]
    GameObject tutorialAnchor;

    /// <summary>
    /// Switched on in Init and off at steps 5, 16 and 22 and at the end.
    /// </summary>
    [SerializeField, Header( "チュートリアル用タッチブロック" )]
    GameObject tutorialTouchBloack;

    /// <summary>
    /// IsTutorial reports whether this object is active; it is hidden at each interactive step and
    /// shown again by CallNextTutorial.
    /// </summary>
    [SerializeField, Header( "チュートリアル用フェード" )]
    GameObject tutorialFade;

    [SerializeField, Header( "エフェクト生成ルート" )]
    Transform rootEffect;

    /// <summary>
    /// Compared directly with the ball's local position in CheckDeskEdge.
    /// </summary>
    [SerializeField, Header( "机座標" )]
    Vector3 posDesk;

    /// <summary>
    /// Index 0 is the near half (z &lt; 0) and 1 the far half, as CheckDeskEdge picks them;
    /// WorldPosDesk reads index 0.
    /// </summary>
    [Header( "机当たり判定" )]
    [SerializeField]
    BoxCollider[] arrayColDesk;

    private int tutorialIdx;
    #endregion // MemberVariables

    #region Accessor
    public BoxCollider[] ArrayColDesk { get { return arrayColDesk; } }
    public bool IsWaitBasicMove { get; set; }
    public bool IsWaitServe { get; set; }
    public bool IsWaitSmash { get; set; }
    public Transform RootEffect { get { return rootEffect; } }
    public Vector3 WorldPosDesk
    {
        get
        {
            return arrayColDesk[0].transform.position;
        }
    }

    public bool IsTutorial
    {
        get
        {
            return tutorialFade.activeSelf;
        }
    }
    #endregion // Accessor

    #region PublicMethods
    /// <summary>
    /// Clears leftover effects, then builds each racket, links it to the ball and resets it, before
    /// coloring the ball's two trails from each racket's base data and color number.
    /// </summary>
    public void Init()
    {
        foreach ( Transform child in rootEffect.transform )
        {
            Destroy( child.gameObject );
        }

        for ( int i = 0; i < arrayRacket.Length; i++ )
        {
            arrayRacket[i].CreateRacket();
            arrayRacket[i].SetBall( ball );
            arrayRacket[i].Init();
        }
        ball.SetColor();
        ball.SetTrailColor( arrayRacket[MAIN_PLAYER_RACKET_NO].BaseData.ballTrailColor[arrayRacket[MAIN_PLAYER_RACKET_NO].ColorNo],
            arrayRacket[CPU_RACKET_NO].BaseData.ballTrailColor[arrayRacket[CPU_RACKET_NO].ColorNo] );
        // The ball stays hidden until the serve step; step 0's text appears only after the camera
        // clip's length has elapsed.
        ball.gameObject.SetActive( false );

        tutorialTouchBloack.SetActive( true );
        animator.gameObject.SetActive( false );
        animCamera.Play();
        WaitAfterExec( animCamera.clip.length, () =>
        {
            tutorialFade.SetActive( true );
            SingletonCustom<CharacterManager>.Instance.Show( 0, tutorialAnchor.transform.position, CharacterManager.FaceType.SP_1, 1f, true, 0.5f );
            tutorialIdx = 0;
            SingletonCustom<CharacterManager>.Instance.ShowWord( TutorialTextData.arrayText[tutorialIdx], 0.5f );
        } );
    }

    /// <summary>
    /// 机の当たり判定
    /// </summary>
    /// <param name="_pos_ball"></param>
    /// <param name="_rad"></param>
    /// <returns></returns>
    public bool CheckDeskEdge( Vector3 _pos_ball, float _rad )
    {
        // Picks the desk half from the sign of z and returns true when the ball, radius included,
        // lies wholly outside that half's box in x or z. Example: posDesk.x = 0 and a box 4.0 wide
        // give an x span of -2.0 to 2.0, so a ball at x = 2.02 with radius 0.01 has its near side
        // at 2.01 > 2.0 and returns true. The z span uses the box centre, but the x span ignores
        // center.x.
        int idx;
        if ( _pos_ball.z < 0 )
        {
            idx = 0;
        }
        else
        {
            idx = 1;
        }
        if ( _pos_ball.x + _rad < posDesk.x - arrayColDesk[idx].size.x / 2.0f || _pos_ball.x - _rad > posDesk.x + arrayColDesk[idx].size.x / 2.0f ||
           _pos_ball.z + _rad < posDesk.z + ( arrayColDesk[idx].center.z - arrayColDesk[idx].size.z / 2.0f ) || _pos_ball.z - _rad > posDesk.z + ( arrayColDesk[idx].center.z + arrayColDesk[idx].size.z / 2.0f ) )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Accepts every position, so TutorialBall's smash window rests only on its own checks.
    /// </summary>
    public bool CheckSmashChance(Vector3 _pos_ball)
    {
        return true;
    }

    /// <summary>
    /// //チュートリアルクリック
    /// </summary>
    public void ClickTutorial()
    {
        // The index moves first, so each case below sets up the step now being shown, not the one
        // just left.
        tutorialIdx++;
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false );

        if ( tutorialIdx < TutorialTextData.arrayText.Length )
        {
            // Chooses the character's face for the new step; unlisted steps use NORMAL.
            switch ( tutorialIdx )
            {
                case 6:
                case 15:
                case 17:
                case 23:
                case 25:
                    //進む時のテキスト用エモーション
                    SingletonCustom<CharacterManager>.Instance.Show( 0, tutorialAnchor.transform.position, CharacterManager.FaceType.SP_1, 1f, false, 0.5f );
                    break;
                case 7:
                case 11:
                case 21:
                    //返す
                    SingletonCustom<CharacterManager>.Instance.Show( 0, tutorialAnchor.transform.position, CharacterManager.FaceType.SP_0, 1f, false, 0.5f );
                    break;
                case 9:
                    //バックハンド用テキスト用エモーション
                    SingletonCustom<CharacterManager>.Instance.Show( 0, tutorialAnchor.transform.position, CharacterManager.FaceType.SP_3, 1f, false, 0.5f );
                    break;
                default:
                    SingletonCustom<CharacterManager>.Instance.Show( 0, tutorialAnchor.transform.position, CharacterManager.FaceType.NORMAL, 1f, false, 0.5f );
                    break;
            }
            SingletonCustom<CharacterManager>.Instance.ShowWord( TutorialTextData.arrayText[tutorialIdx], 0 );
            switch ( tutorialIdx )
            {
                case 2:
                    //移動の説明のアニメ表示
                    spCursor.color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
                    animator.gameObject.SetActive( true );
                    break;
                case 3:
                    animator.SetBool( "isNext0", true );
                    break;
                case 5:
                    tutorialTouchBloack.SetActive( false );
                    tutorialFade.SetActive( false );
                    animator.gameObject.SetActive( false );
                    SingletonCustom<CharacterManager>.Instance.Hide( 0, false, 0.5f );
                    SingletonCustom<CharacterManager>.Instance.HideWord();
                    IsWaitBasicMove = true;
                    break;
                case 10:
                    animator.gameObject.SetActive( true );
                    animator.Play( "AnimTutorial_3" );
                    break;
                case 12:
                    animator.SetBool( "isNext1", true );
                    break;
                case 14:
                case 15:
                    animator.SetBool( "isNext2", true );
                    break;
                case 16:
                    tutorialTouchBloack.SetActive( false );
                    tutorialFade.SetActive( false );
                    animator.gameObject.SetActive( false );
                    SingletonCustom<CharacterManager>.Instance.Hide( 0, false, 0.5f );
                    SingletonCustom<CharacterManager>.Instance.HideWord();

                    // Serve step: shows the ball, resets it and the rackets through SetServe, and
                    // disables the player racket's grip.
                    IsWaitServe = true;
                    ball.gameObject.SetActive( true );
                    SetServe();
                    //グリップ不可
                    arrayRacket[MAIN_PLAYER_RACKET_NO].IsGrip = false;
                    IsWaitServe = true;
                    break;
                // Smash step: the same reset as SetServe but without a serve; only the player
                // racket may receive, and BallToss throws the ball.
                case 22:
                    tutorialTouchBloack.SetActive( false );
                    tutorialFade.SetActive( false );
                    animator.gameObject.SetActive( false );
                    SingletonCustom<CharacterManager>.Instance.Hide( 0, false, 0.5f );
                    SingletonCustom<CharacterManager>.Instance.HideWord();

                    //毎ラリー初期化
                    ball.gameObject.SetActive( true );
                    ball.Init();
                    ball.DisableTrail();
                    for ( int i = 0; i < arrayRacket.Length; i++ )
                    {
                        arrayRacket[i].SetBall( ball );
                        arrayRacket[i].Init();
                        arrayRacket[i].IsReceiveEnable = false;
                    }
                    arrayRacket[MAIN_PLAYER_RACKET_NO].IsReceiveEnable = true;
                    BallToss();
                    IsWaitSmash = true;
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Reached once the index passes the last text.
            GameSaveData.SetTutorial( true );

            tutorialTouchBloack.SetActive( false );
            tutorialFade.SetActive( false );
            SingletonCustom<CharacterManager>.Instance.Hide( 0, false, 0.5f );
            SingletonCustom<CharacterManager>.Instance.HideWord();

            //本編
            GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SINGLE);
            SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT, false );
        }
    }

    /// <summary>
    /// サーブセット
    /// </summary>
    public void SetServe()
    {
        // Resets ball and rackets and disables receiving on every racket before the player racket
        // prepares its serve; used at step 16 and when TutorialBall sees the serve fail.
        ball.Init();
        ball.DisableTrail();
        for ( int i = 0; i < arrayRacket.Length; i++ )
        {
            arrayRacket[i].SetBall( ball );
            arrayRacket[i].Init();
            arrayRacket[i].IsReceiveEnable = false;
        }
        arrayRacket[MAIN_PLAYER_RACKET_NO].SetServe();

    }

    /// <summary>
    /// 次のチュートリアルを呼ぶ関数
    /// </summary>
    public void CallNextTutorial()
    {
        // The flags are checked in turn, and each one that is set plays the transition sound,
        // shows the fade and advances one step before it is cleared.
        if ( IsWaitBasicMove )
        {
            SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SE_TRANSITION, false );
            tutorialFade.SetActive( true );
            ClickTutorial();
            IsWaitBasicMove = false;
        }

        if ( IsWaitServe )
        {
            SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SE_TRANSITION, false );
            tutorialFade.SetActive( true );
            ClickTutorial();
            IsWaitServe = false;
        }

        if ( IsWaitSmash )
        {
            SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SE_TRANSITION, false );
            tutorialFade.SetActive( true );
            ClickTutorial();
            IsWaitSmash = false;
        }
    }

    public void BallToss()
    {
        // Order matters: Init moves the ball to POS_DEFAULT with gravity off, so the toss position
        // is set after it, and Standby turns gravity on before the launch velocity.
        // SetSmashPracticeToss clears the serve flag Init set, and Standby gets no toss flag, so
        // desk bounces are counted.
        arrayRacket[MAIN_PLAYER_RACKET_NO].IsReceiveEnable = true;
        ball.Init();
        ball.SetSmashPracticeToss();
        ball.transform.SetLocalPosition( 3.33f, 7.8f, 0.46f );
        ball.Standby();
        // Negative x and z send the ball toward the near half (z < 0), where TutorialBall checks
        // the smash window.
        ball.Rigid.velocity = new Vector3( -1.6f, 7.5f, -1.5f );
    }
    #endregion // PublicMethods

    #region PrivateMethods
    #endregion // PrivateMethods
}
