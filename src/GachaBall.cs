/*
 * Tracks one ball's rally state and draws its height cues. OnCollisionEnter, OnTriggerEnter and
 * SetRacketHit share boundCnt, lastTouchRacketNo, hitEnable and isPointConfirmed to decide when a
 * point ends. Update rescales the ball by height, places and clips the two shadows at the table
 * edges, and sets IsSmash. It also stores the shadowOffset that the next desk bounce copies onto
 * the bounce marker. Awake caches the marker renderer and calls Init, so every flag starts reset
 * before the first frame. Init leaves hitEnable alone; it has to be set true from outside, as
 * GachaBallToss.Toss does.
 */
using UnityEngine;

public class GachaBall : MonoBehaviourExtension
{
    public enum ColorType
    {
        Normal,
        Boss,
    }

    public readonly float BALL_RAD = 0.01f;

    [SerializeField, Header("影レンダラ")]private Renderer rendererShadow;
    [SerializeField, Header("床影レンダラ")]private Renderer rendererFloorShadow;

    [SerializeField, Header("バウンド位置用板ポリ")] private Transform boundPoint;
    [SerializeField, Header("リジッドボディ")] private Rigidbody rigid;
    [SerializeField, Header("スマッシュエフェクト")]private GameObject smashEffect;
    [SerializeField, Header("トレイルエフェクト")] private GameObject trailEffect;
    /// <summary>
    /// Init puts the ball back at this local position.
    /// </summary>
    public static readonly Vector3 POS_DEFAULT = new Vector3(10f, 8.2f, -3.44f);

    /// <summary>
    /// Rewritten each Update and read by OnCollisionEnter, so a bounce marker gets the shadow
    /// clipping from the latest frame.
    /// </summary>
    private Vector2 shadowOffset;
    private readonly Vector3 SHADOW_AREA = new Vector3(2.55f, 0f, 3.555f);
    /// <summary>
    /// Each component equals SHADOW_AREA minus SHADOW_RAD, so edge clipping starts at zero exactly
    /// where Update's threshold is crossed.
    /// </summary>
    private readonly Vector3 SHADOW_LIMIT_AREA = new Vector3(2.43f, 0f, 3.435f);
    private readonly Vector3 BOUND_LIMIT_AREA = new Vector3(2.34f, 0f, 3.335f);
    private readonly float SHADOW_RAD = 0.12f;
    private readonly float SHADOW_DESK_WIDTH = 2.37f;
    private readonly float SHADOW_DESK_HEIGHT = 3.35f;

    private int boundPosRacket = -1;
    private MeshRenderer boundPointMeshRenderer;
    private Material mat;
    private Color baseBallColor = Color.white;
    private Color baseOutLineColor = Color.black;
    private int lastTouchRacketNo;
    private int boundCnt;
    private bool isCheckServe;
    private bool isServeBound;//サーブ時に2回以上バウンドしたか
    private bool isPointConfirmed;
    private TrailRenderer[] arrayTrail = new TrailRenderer[2];
    public bool hitEnable = true;


    private bool isToss;
    private bool isNet;

    public Rigidbody Rigid { get { return rigid; } set { rigid = value; } }
    public Material Mat { get { return mat; } set { mat = value; } }
    public int BoundCnt { get { return boundCnt; } set { boundCnt = value; } }
    public bool IsCheckServe { get { return isCheckServe; } }

    public bool IsSmash { get; set; }

    private void OnCollisionEnter(Collision _col)
    {
        // Same as hitEnable == false. After a racket hit or the net clears the flag, every
        // collision is ignored until hitEnable is set true again.
        if (!hitEnable == true)
        {
            return;
        }
        if (_col.transform.name.Contains("net"))
        {
            // The net check does not return, so the desk check below still runs in the same call.
            hitEnable = false;
            isNet = true;
            this.CreateCrashEffect();
        }

        if (_col.transform.name.Contains("fbx_Desk"))
        {
            // On a toss serve the first desk contact ends the point at once, with no bounce marker
            // and no change to boundCnt.
            if (isToss == true)
            {
                isPointConfirmed = true;
                return;
            }
            //バウンド用の画像表示
            boundPoint.SetLocalPositionX(Mathf.Clamp(this.transform.localPosition.x, -BOUND_LIMIT_AREA.x, BOUND_LIMIT_AREA.x));
            // The marker is clamped inside the table, e.g. a ball bouncing at x = 2.5 puts the
            // marker at x = 2.34.
            boundPoint.SetLocalPositionZ(Mathf.Clamp(this.transform.localPosition.z, -BOUND_LIMIT_AREA.z, BOUND_LIMIT_AREA.z));
            boundPoint.GetComponent<BoundPoint>().SetWave();
            // Uses the shadowOffset from the last Update, so the marker is clipped at the table
            // edge the same way as the shadow.
            boundPointMeshRenderer.material.mainTextureOffset = shadowOffset;
            boundPointMeshRenderer.enabled = true;

            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_BOUND);

            boundCnt++;

            // A second bounce with no racket hit in between ends the point, because SetRacketHit
            // and Init reset boundCnt to 0.
            if (boundCnt > 1)
            {
                isPointConfirmed = true;
            }
        }
    }

    private void OnTriggerEnter(Collider _col)
    {
        if(_col.transform.name.Contains("PointChecker") == true)
        {
            // Only sets the flag; a point that is already confirmed stays confirmed.
            if(isPointConfirmed == false)
            {
                isPointConfirmed = true;
            }
        }
    }

    //ラケットとの衝突時の処理
    public void SetRacketHit(int _racket_no, bool _is_serve = false)
    {
        // Stops a racket from registering twice on one shot, since hitEnable is cleared below.
        if (hitEnable == false)
        {
            return;
        }

        if (_is_serve == false)
        {
            // The point ends if the same racket hits twice in a row or the ball is hit before it
            // bounces. E.g. racket 0 hits, the ball bounces (boundCnt 1), then racket 1 hits: play
            // goes on. If racket 1 hits before the bounce (boundCnt 0), the point is confirmed.
            if (lastTouchRacketNo == _racket_no || boundCnt <= 0)
            {
                lastTouchRacketNo = _racket_no;
                //ポイントを確定する。あるいは失敗を表示する
                isPointConfirmed = true;
            }
        }

        hitEnable = false;
        lastTouchRacketNo = _racket_no;
        // Resets the bounce count so the two-bounce rule in OnCollisionEnter counts from this
        // shot.
        boundCnt = 0;
        isServeBound = false;
        smashEffect.SetActive(false);
    }

    public void SetSmashEffect(bool _flg)
    {
        smashEffect.SetActive(_flg);
    }
    public void SetTrailEffect(bool _flg)
    {
        trailEffect.SetActive(_flg);
    }

    //トレイルの色をセットする
    public void SetTrailColor(GameDataParams.BallTrailColorType _color_type_front, GameDataParams.BallTrailColorType _color_type_back)
    {
    }

    //トレイル色の変更
    public void ChangeTrailColor(int _racket_no)
    {
        // Expects _racket_no to be 0 or 1, and 1 - _racket_no picks the other racket. The hitter's
        // trail tapers from 0.15 to 0.05 and the other trail gets zero width.
        if (arrayTrail[_racket_no] == null || arrayTrail[1 - _racket_no] == null) return;
        arrayTrail[_racket_no].startWidth =0.15f;
        arrayTrail[_racket_no].endWidth = 0.05f;
        arrayTrail[1 - _racket_no].startWidth = 0f;
        arrayTrail[1 - _racket_no].endWidth = 0f;
    }

    /// <summary>
    /// The chosen color is kept in baseBallColor so SetAlpha can later change only its alpha.
    /// </summary>
    public void SetColor(ColorType _color_type = ColorType.Normal)
    {

        switch (_color_type)
        {
            case ColorType.Normal:
                baseBallColor = Color.white;
                break;
            case ColorType.Boss:
                baseBallColor = new Color(1f, 0.47f, 0f, 1f);
                break;
        }

        // The material is fetched lazily, so this also works when it is called before anything
        // else has set mat.
        if (mat == null)
        {
            mat = GetComponent<MeshRenderer>().material;
        }
        mat.SetColor("_Color", baseBallColor);
    }

    /// <summary>
    /// Keeps the RGB of the current ball and outline colors and switches alpha between 1 and 0.5.
    /// </summary>
    public void SetAlpha(bool _is_enable)
    {
        if (mat == null)
        {
            mat = GetComponent<MeshRenderer>().material;
        }
        if (_is_enable == true)
        {
            mat.SetColor("_Color", new Color(baseBallColor.r, baseBallColor.g, baseBallColor.b, 1f));
            mat.SetColor("_OutlineColor", new Color(baseOutLineColor.r, baseOutLineColor.g, baseOutLineColor.b, 1f));
        }
        else
        {
            mat.SetColor("_Color", new Color(baseBallColor.r, baseBallColor.g, baseBallColor.b, 0.5f));
            mat.SetColor("_OutlineColor", new Color(baseOutLineColor.r, baseOutLineColor.g, baseOutLineColor.b, 0.5f));
        }
    }

    //スタンバイする
    public void Standby(bool _is_toss_serve = false)
    {
        // Entries of arrayTrail that were never assigned are skipped; the trail effect shows instead.
        for (int i = 0; i < arrayTrail.Length; i++)
        {
            if (arrayTrail[i] != null) arrayTrail[i].time = 0.75f;
        }

        Rigid.useGravity = true;

        // Setting this makes the next desk contact end the point (see OnCollisionEnter).
        this.isToss = _is_toss_serve;
    }

    //初期化する
    public void Init()
    {
        // Clears velocity and rally flags for a new point. hitEnable is not touched here.
        Rigid.useGravity = true;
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
        IsSmash = false;

        smashEffect.SetActive(false);
    }

    private void CreateCrashEffect()
    {
    }

    private void Update()
    {
        //影の座標
        float alpha = 7.35f / this.transform.localPosition.y;
        // alpha (7.35 / height) is used only for the scale below.
        shadowOffset = Vector2.zero;
        // Once |z| passes 3.435, the offset grows toward the table edge. E.g. z = 3.495 gives area
        // -0.06, so 0.06/0.12 = 0.5, signed by -z, which gives -0.5. It reaches -1 at z = 3.555.
        if (SHADOW_AREA.z - SHADOW_RAD < Mathf.Abs(this.transform.localPosition.z))
        {
            float area = SHADOW_LIMIT_AREA.z - Mathf.Abs(this.transform.localPosition.z);
            float posZ = Mathf.Clamp(Mathf.Abs(area) / SHADOW_RAD, 0f, 1f) * Mathf.Sign(-this.transform.localPosition.z);
            shadowOffset.y = posZ;
        }
        // Same ramp on x, starting at |x| = 2.43.
        if (SHADOW_AREA.x - SHADOW_RAD < Mathf.Abs(this.transform.localPosition.x))
        {
            float area = SHADOW_LIMIT_AREA.x - Mathf.Abs(this.transform.localPosition.x);
            float posX = Mathf.Clamp(Mathf.Abs(area) / SHADOW_RAD, 0f, 1f) * Mathf.Sign(-this.transform.localPosition.x);
            shadowOffset.x = posX;
        }


        // Below y = 7.35, alpha is at least 1 and the scale stays 10. At y = 8.2, alpha is about
        // 0.896, giving 10 + 3.1. The cap of 15 is reached at y = 8.82.
        float scale = 10f + Mathf.Clamp((1f - alpha) * 30f, 0, 5f);
        this.transform.SetLocalScale(scale, scale, scale);
        float offset = 0f;
        float floorOffsetX = 0f;
        float floorOffsetY = 0f;
        if (this.transform.localPosition.x > 0f)
        {
            // The shadow is pinned to the desk edge when the ball is past it. E.g. x = 2.87 gives
            // offset -0.5, so the shadow sits at 2.37. Once the ball is more than 1 unit out, the
            // shadow trails it by 1.
            offset = Mathf.Clamp(SHADOW_DESK_WIDTH - this.transform.localPosition.x, -1f, 0f);
        }
        else
        {
            offset = Mathf.Clamp(-SHADOW_DESK_WIDTH - this.transform.localPosition.x, 0f, 1f);
        }
        if (this.transform.localPosition.z > 0f)
        {
            // floorOffsetY is reused: this value is used for the shadow position below, then
            // overwritten for the texture offset.
            floorOffsetY = Mathf.Clamp(SHADOW_DESK_HEIGHT - this.transform.localPosition.z, -1f, 0f);
        }
        else
        {
            floorOffsetY = Mathf.Clamp(-SHADOW_DESK_HEIGHT - this.transform.localPosition.z, 0f, 1f);
        }
        rendererShadow.transform.SetLocalPositionX(this.transform.localPosition.x + offset);
        rendererShadow.transform.SetLocalPositionZ(this.transform.localPosition.z + floorOffsetY);


        // Outside the table rectangle the floor shadow follows the ball; over the table it is
        // parked at the local origin.
        if ((this.transform.localPosition.x > this.SHADOW_DESK_WIDTH //テーブルよりも奥
            || this.transform.localPosition.x < -this.SHADOW_DESK_WIDTH
            || this.transform.localPosition.z > this.SHADOW_DESK_HEIGHT
            || this.transform.localPosition.z < -this.SHADOW_DESK_HEIGHT))
        {
            //際の影
            rendererFloorShadow.transform.SetLocalPositionX(this.transform.localPosition.x);
            rendererFloorShadow.transform.SetLocalPositionZ(this.transform.localPosition.z);
        }
        else
        {
            //机の上の影
            rendererFloorShadow.transform.SetLocalPositionX(0f);
            rendererFloorShadow.transform.SetLocalPositionZ(0f);
        }

        if (this.transform.localPosition.x > 0f)
        {
            // Past the edge the texture slides out five times faster than the ball moves. E.g. x =
            // 2.47 gives (2.37 - 2.47) * 5 = -0.5, and it is fully -1 at x = 2.57.
            floorOffsetX = Mathf.Clamp((SHADOW_DESK_WIDTH - this.transform.localPosition.x) * 5f, -1f, 0f);
        }
        else
        {
            floorOffsetX = Mathf.Clamp((-SHADOW_DESK_WIDTH - this.transform.localPosition.x) * 5f, 0f, 1f);
        }
        if (this.transform.localPosition.z > 0f)
        {
            floorOffsetY = Mathf.Clamp((SHADOW_DESK_HEIGHT - this.transform.localPosition.z) * 5f, -1f, 0f);
        }
        else
        {
            floorOffsetY = Mathf.Clamp((-SHADOW_DESK_HEIGHT - this.transform.localPosition.z) * 5f, 0f, 1f);
        }
        this.rendererShadow.material.SetTextureOffset("_MainTex", new Vector2(floorOffsetX, floorOffsetY));

        //スマッシュ判定
        if (boundCnt > 0 && transform.localPosition.y >= 7.7f){
            IsSmash = true;
        }
    }

    private void Awake()
    {
        shadowOffset = Vector2.zero;
        // Cached here because OnCollisionEnter needs the marker renderer on every bounce.
        boundPointMeshRenderer = boundPoint.GetComponent<MeshRenderer>();
        baseBallColor = Color.white;
        baseOutLineColor = Color.black;
        Init();
    }
}
