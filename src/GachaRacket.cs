/*
 * Makes a Racket subclass drive a single GachaBall. SetBall must be called first, because
 * SetServe, Init's callbacks, Update and FixedUpdate all use TargetBall. CreateRacket rebuilds the
 * racket model from a RacketListManager prefab and takes the hit box size from that model's
 * BoxCollider. Init stores three callbacks in hitMethod, serveMethod and tossMethod. While
 * IsReceiveEnable is set, Update and FixedUpdate both call HitCheck, so the check runs at frame
 * rate and at physics rate. HitCheck looks for the ball in three steps: a box cast at the current
 * check point, then an overlap test, then a sweep along the logged swing positions. On a hit it
 * sets the ball's velocity from its height.
 */
using UnityEngine;

public class GachaRacket : Racket
{
    public GachaBall TargetBall = null;
    readonly Vector3 POS_START_DEFAULT = new Vector3(0,8.35f, -4);
    readonly float ANGLE_HIT_POS_FIX = 5;

    #region ラケット共通項目
    //----------------------------------------------------------.
    public void SetBall(GachaBall _ball)
    {
        TargetBall = _ball;
    }

    public void SetServe()
    {
        IsReceiveEnable = true;
        IsServe = false;

        TargetBall.SetAlpha(true);

        // Uses the default z distance, with its sign matching the sign of this racket's forward z.
        TargetBall.transform.SetLocalPositionZ(GachaBall.POS_DEFAULT.z * Mathf.Sign(transform.forward.z));
        TargetBall.transform.SetLocalPositionX(ballServePos.x);
    }

    //----------------------------------------------------------.
    public void CreateRacket(int _no)
    {
        // Every existing model child is destroyed first, so repeated calls never stack models.
        foreach (Transform child in rootModel)
        {
            Destroy(child.gameObject);
        }

        selectNo = _no;
        colorNo = 0;

        {
            // Only the list on the loaded prefab's component is read; the manager object itself is
            // never placed in the scene.
            RacketListManager rlm = ((GameObject)Resources.Load("RacketListManager")).GetComponent<RacketListManager>();

            objModel = rlm.InstantiateObj<GameObject>(selectNo, Vector3.zero, Quaternion.Euler(MODEL_DEF_ROT));
            objModel.transform.parent = rootModel;

            objModel.transform.localPosition = Vector3.zero;
            objModel.transform.localScale = Vector3.one;
            objModel.transform.SetLocalEulerAngles(MODEL_DEF_ROT.x, MODEL_DEF_ROT.y, MODEL_DEF_ROT.z);

            // colorNo was just set to 0, so a rebuilt model always starts with its first color
            // material.
            objModel.GetComponent<RacketScript>().ChangeColor(colorNo);

            matRacket = objModel.GetComponent<Renderer>().material;

            rootBaseRot.SetEulerAngles(0f, 0f, 0);
            rootBaseRot.transform.SetLocalPositionY(0);

            BaseData = GameDataParams.GetRacketData(selectNo);
            rootModel.transform.SetLocalPositionY(BaseData.offsetY);

            colModel = objModel.GetComponent<BoxCollider>();

            // The collider's y and z sizes are swapped. For example, a size of (0.5, 0.1, 0.6)
            // gives CHECK_SIZE (0.5, 0.6, 0.1).
            CHECK_SIZE = new Vector3(colModel.size.x, colModel.size.z, colModel.size.y);
            HitCheckWidth = CHECK_SIZE.x;
        }
    }

    //----------------------------------------------------------.
    public void Init()
    {
        // Base setup runs first. The three flags are then cleared, so the racket cannot receive,
        // toss or serve until something enables them again, such as SetServe.
        base.Init();

        IsReceiveEnable = false;
        IsToss = false;
        IsServe = false;

        //----------------------------------------------------------.
        hitMethod = () =>
        {
            // HitCheck calls this after it has set the ball's new velocity. It marks the hit,
            // plays sounds, spawns the smash effect at the ball and replaces the trail effect with
            // the smash effect.
            TargetBall.SetRacketHit(racketNo);

            PlayReceiveSe();

            //ショット彡エフェクト
            GameObject obj = Instantiate(Resources.Load("EffectSmash")) as GameObject;
            obj.transform.position = TargetBall.transform.position;
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SMASH);

            TargetBall.SetSmashEffect(true);
            TargetBall.SetTrailEffect(false);
        };

        //----------------------------------------------------------.
        serveMethod = (Vector3 _velocity) =>
        {
            // Both the serve and toss callbacks call Standby before assigning the velocity. Serve
            // passes false and flags the racket hit with true, while toss passes true.
            TargetBall.Standby(false);
            TargetBall.Rigid.velocity = _velocity;
            TargetBall.SetRacketHit(racketNo, true);
        };

        //----------------------------------------------------------.
        tossMethod = (Vector3 _velocity) =>
        {
            TargetBall.Standby(true);
            TargetBall.Rigid.velocity = _velocity;
        };

        //----------------------------------------------------------.
        if (playType == PlayType.Cpu)
        {
            checkPoint.transform.SetLocalPositionZ(0.25f);
        }

        transform.localPosition = POS_START_DEFAULT;
    }

    void Update()
    {
        base.Update();

        #region サーブ位置ボール移動
        // While serving but before tossing, the ball follows ballServePos.x every frame.
        if (IsServe && !IsToss)
        {
            // racketNo is cast to a TouchHelper.TouchType, which chooses the touch input for this
            // racket.
            if (SingletonCustom<TouchHelper>.Instance.CheckTouchUp((TouchHelper.TouchType)racketNo))
            {
                TargetBall.SetAlpha(false);
            }

            TargetBall.transform.SetLocalPositionX(ballServePos.x);
        }
        #endregion

        #region 返球可能
        if (IsReceiveEnable)
        {
            HitCheck(TargetBall.Rigid);
        }
        #endregion
    }

    //----------------------------------------------------------.
    void FixedUpdate()
    {
        base.FixedUpdate();

        if (playType == PlayType.Cpu)
        {
            // For CPU rackets, the check point's position is recorded on every physics step.
            posPrevCheck = checkPoint.position;
        }

        if (isCheckServeStart)
        {
            TargetBall.SetAlpha(true);
        }

        if (IsReceiveEnable)
        {
            HitCheck(TargetBall.Rigid);
        }
    }

    //----------------------------------------------------------.
    //--- 引数2つの線分二つが交差する点を返す.
    Vector2 LineIntersect(Vector2 origin1, Vector2 direction1, Vector2 origin2, Vector2 direction2)
    {
        Vector2 intersection = Vector2.zero;

        Vector2 start1 = origin1 - direction1;

        float tangent1 = start1.y / start1.x;

        Vector2 start2 = origin2 - direction2;

        float tangent2 = start2.y / start2.x;

        intersection.x = (tangent1 * origin1.x - tangent2 * origin2.x + origin2.y - origin1.y) / (tangent1 - tangent2);
        intersection.y = tangent1 * (intersection.x - origin1.x) + origin1.y;

        return intersection;
    }

    //----------------------------------------------------------.
    public override void HitCheck(Rigidbody _rigid)
    {
        // Returns at once when the ball's hitEnable is false; no cast runs and the velocity is
        // left unchanged.
        if (!_rigid.GetComponent<GachaBall>().hitEnable) return;

        RaycastHit hit;
        // BoxCast and CheckBox take half extents, so the box tested is twice these sizes. The
        // height is CHECK_SIZE.y doubled plus half of the quaternion component localRotation.z.
        // For example, 0.1 and 0.2 give 0.3.
        Vector3 boxSize = new Vector3(CHECK_SIZE.x, CHECK_SIZE.y * 2 + Mathf.Abs(transform.localRotation.z / 2), CHECK_SIZE.z);
        // fixY = |rootBaseRot z| / 5 × forward.z. For example, z 0.5 with forward.z 1 gives 0.1.
        // The center then moves 0.5 in x (in the direction of the sign of local x) and -0.1 in z.
        // fixZ is always 0.
        float fixY = Mathf.Abs(rootBaseRot.localRotation.z) / ANGLE_HIT_POS_FIX * transform.forward.z;
        float fixZ = 0;
        HitCheckColCenterPos = new Vector3(checkPoint.position.x + fixY * ANGLE_HIT_POS_FIX * Mathf.Sign(transform.localPosition.x), checkPoint.position.y + offsetCheckPointY, checkPoint.position.z - fixY + fixZ);

        // The box is cast along checkPoint.forward for CHECK_LENGTH, on checkLayer only.
        bool wayFlg = Physics.BoxCast(HitCheckColCenterPos, boxSize, checkPoint.forward, out hit, checkPoint.rotation, CHECK_LENGTH, checkLayer);

        //--- めり込んでいる初期値.
        if (!wayFlg)
        {
            //--- 先ほど発射したボックスがめり込んでいないか確認。
            //--- 位置は当たったときのボックスを発射している。.
            wayFlg = Physics.CheckBox(HitCheckColCenterPos, boxSize, checkPoint.rotation, checkLayer);
        }

        //--------------------.
        //--- 返球判定.
        //--------------------.
        if (!wayFlg)
        {
            //--- スイングの履歴から判定取得。.
            for (int i = 0; i < arrayCheckPointLog.Length - 1; i++)
            {
                // Each pair of neighbouring logged positions is treated as one swing segment, and
                // the box is cast along it for the segment's length. A log of n entries gives n-1
                // segments, and the loop stops at the first hit.
                Vector3 calc = arrayCheckPointLog[i + 1] - arrayCheckPointLog[i];
                Vector3 direction = calc.normalized;
                float calcMag = CalcManager.Length(arrayCheckPointLog[i], arrayCheckPointLog[i + 1]);
                // Uses the same x, y and z offsets as the current-position center above.
                Vector3 tmpHitCheckColCenterPos = new Vector3(arrayCheckPointLog[i].x + fixY * ANGLE_HIT_POS_FIX * Mathf.Sign(transform.localPosition.x), arrayCheckPointLog[i].y + offsetCheckPointY, arrayCheckPointLog[i].z - fixY + fixZ);

                //--- スイングしている軌跡上にボックスを発射.
                //--- めり込んでいる状態でも効果あり.
                wayFlg = Physics.BoxCast(tmpHitCheckColCenterPos, boxSize, direction, out hit, checkPoint.rotation, calcMag, checkLayer);

                if (wayFlg) break;
            }
        }
        if (wayFlg)
        {
            // Example: a ball at local y 7.25 gives a power of 0.55. That is not below 0.55 but is
            // below 0.57, so the offset is 1 and the upward speed is 1.55.
            float power = 7.8f - _rigid.transform.localPosition.y;

            //高さによって減速を防ぐ。
            float offset = 0;
            // The bands are tested in order, so the highest balls (smallest power) get the largest
            // upward boost.
            if (power < 0.55) offset = 2;
            else if (power < 0.57) offset = 1;
            else if (power < 0.59) offset = 0.5f;
            else offset = 0;

            // The forward speed shrinks as power grows. The racket's last move then adds its x
            // scaled by 5 to world x, and its y to world z.
            _rigid.velocity = new Vector3(0, power + offset, transform.parent.forward.z * 3 * (baseReceivePower - power));
            var force = new Vector3(vecPrevMove.x * 5, 0, vecPrevMove.y);
            _rigid.velocity += force;

            if (hitMethod != null) hitMethod();

            isReceiveReverberation = true;
        }
    }
    #endregion
}
