/*
 * A table-tennis racket that is moved by touch when it is the player's and posed from its local x
 * and z, tests for ball contact with box casts, and gives the ball its return or serve velocity.
 * CreateRacket must run first: it builds the model, picks selectNo and colorNo, and sizes
 * CHECK_SIZE, and Init, Update and HitCheck all read these. Each Update moves a gripped racket to
 * the touch point, then records the swing in UpdateMoveData and re-poses it in UpdatePosture.
 * HitCheck is called with the ball's Rigidbody and tests the current box, then the box swept along
 * the last three logged positions. FixedUpdate fires a serve when the racket is pulled behind
 * servePoint and then pushed past it. The size and centre helpers briefly re-pose rootBaseRot and
 * the model for a given x, measure, and restore the pose through UpdatePosture.
 */
using UnityEngine;

public class Racket : MonoBehaviourExtension
{

	private enum PointType
	{
		LEFT_FRONT = 0,
		LEFT_BACK,
		RIGHT_BACK,
		RIGHT_FRONT,
	}

	/// <summary>
	/// Returned by CheckArea: the world-space centre of the hit box and its full width for a given
	/// local x.
	/// </summary>
	public struct HitAreaData
	{
		public Vector3 pos;
		public float width;
	}
	
	//ラケット番号
	[SerializeField]
	[Header( "ラケット番号" )]
	protected int racketNo = 0;

	//メインカメラ
	[SerializeField]
	[Header( "メインカメラ" )]
	protected Camera cameraTarget;

	//回転値ルート
	[Header( "回転値ルート" )]
	[SerializeField]
	protected Transform rootBaseRot;

	//ラケットモデル生成ルート
	[Header( "ラケットモデル生成ルート" )]
	[SerializeField]
	protected Transform rootModel;

	//判定用座標
	[Header( "判定用座標" )]
	[SerializeField]
	protected Transform checkPoint;

	//判定対象レイヤ
	[SerializeField]
	[Header( "判定対象レイヤ" )]
	protected LayerMask checkLayer;

	//サーブ判定用座標
	[Header( "サーブ判定用座標" )]
	[SerializeField]
	protected Transform servePoint;


	//CPUのAI処理
	[Header( "CPUのAI処理" )]
	[SerializeField]
	protected CpuArtificialIntelligence cpuAi;

	//操作タイプ
	[Header( "操作タイプ" )]
	[SerializeField]
	protected PlayType playType;
	public enum PlayType
	{
		Player = 0,
		Cpu    = 1
	}

	//スマッシュ
	public enum SmashState
	{
		NOT = -1,
		DEFAULT,
		CONFIRM
	}
	protected int smashState = (int)SmashState.NOT;

	//ヒット時のメソッド
	protected delegate void HitMethod();
	protected HitMethod hitMethod;

	//サーブ時のメソッド
	protected delegate void ServeMethod( Vector3 _velocity );
	protected ServeMethod serveMethod;

	//トス時のメソッド
	protected delegate void TossMethod( Vector3 _velocity );
	protected TossMethod tossMethod;

	//受け補正時のメソッド
	protected delegate void FixControlMethod();
	protected FixControlMethod fixControlMethod;

	/// <summary>
	/// The racket face box as (width, height, thickness). CreateRacket replaces it with the model's
	/// BoxCollider size, so this default only holds until a model is built.
	/// </summary>
	protected Vector3 CHECK_SIZE = new Vector3( 0.4f, 1.4f, 0.2f );
	/// <summary>
	/// How far the forward BoxCast in HitCheck sweeps. The gizmos draw the same distance.
	/// </summary>
	protected readonly float CHECK_LENGTH = 0.15f;
	protected readonly Vector3 MODEL_DEF_ROT = new Vector3( -90f, 0f, 180f );
	private readonly float ANGLE_HIT_POS_FIX = 5f;
	private readonly float CHECK_POS_X_FIX = 1.1f;
	private readonly float SHAKE_HAND_Y_FIX = 1.25f;
	public readonly int REVERBERATION_CNT = 3;
	public readonly float REVERBERATION_TIME = 0.05f;
	public static readonly float BALL_HEIGHT_MAX = 8.75f;
	private readonly float POS_DEF_Y_PEN_HOLDER = 8.35f;
	private static readonly float RECEIVE_POWER_DEFAULT = 2.7f;
	public static readonly float POS_DEF_Y_SHAKE_HAND = 7.53f;
	private readonly float PLAYER_HIT_AREA_MAG = 1.3f;

	/// <summary>
	/// The previous world position, stored as (x, z, y). Because of this ordering, vecPrevMove.y
	/// measures depth movement and vecPrevMove.z measures height movement.
	/// </summary>
	protected Vector3 posPrev = Vector3.zero;
	protected Vector3 posPrevCheck = Vector3.zero;
	/// <summary>
	/// The swing vector: ten times the last per-frame displacement, clamped in UpdateMoveData and
	/// read by HitCheck and the serve code.
	/// </summary>
	protected Vector3 vecPrevMove = Vector3.zero;

	protected Vector3 ballServePos = Vector3.zero;

	protected int selectNo = 0;
	protected int colorNo = 0;
	protected GameObject objModel;

	private Rigidbody ballRigid;
	/// <summary>
	/// Frames left in which UpdateMoveData keeps adding the swing to ballRigid after a hit.
	/// HitCheck sets it to REVERBERATION_CNT.
	/// </summary>
	protected int reverberationCnt = 0;

	public bool IsServe { get; set;}
	public bool IsToss { get; set;}
	public bool IsWaitToss { get; set;}
	public bool IsReceiveEnable { get; set;}
	protected bool isGrip = false;
	protected bool isCheckServeStart = false;
	protected bool isReceiveReverberation = false;
	protected bool isSmash = false;
	protected float  baseReceivePower = RECEIVE_POWER_DEFAULT;//スマッシュ受け時パワー
	protected float  baseServePower = 5f;//サーブ時のパワー
	public Vector3 ModelDefRot{ get{ return MODEL_DEF_ROT;} }
	public GameObject ObjModel{ get{ return objModel;} set{objModel = value;}}
	public Transform RootBaseRot{ get{ return rootBaseRot;} set{rootBaseRot = value;}}
	public float BaseReceivePower{ get{ return baseReceivePower;} set{baseReceivePower = value;}}

	public float PosDefaultY { get; set; }
	public GameDataParams.RacketData BaseData { get; set;}
	/// <summary>
	/// The last three local positions, oldest at index 0, shifted in at the end of each
	/// UpdateMoveData. HitCheck sweeps along them when the current box misses.
	/// </summary>
	protected Vector3[] arrayCheckPointLog = new Vector3[3];
	public int SelectNo{ get{return selectNo; }}
	public int ColorNo { get{ return colorNo; } }
	public Vector3 HitCheckColCenterPos { get; set; }
	public float HitCheckWidth { get; set; }
	public float HitCheckHeight { get; set; }
	/// <summary>
	/// Added to checkPoint's world y when building the hit centre. Init sets it to 0.82 for
	/// shake-hand grips and 0 for pen-holder grips.
	/// </summary>
	protected float offsetCheckPointY = 0f;


	protected Material matRacket;
	protected BoxCollider colModel;
	/// <summary>
	/// Extra lift per unit of |rootBaseRot.localRotation.z| for a shake-hand grip. Init derives it
	/// from CHECK_SIZE.y.
	/// </summary>
	private float sizeFix;
	public Vector3 SizeRacketCol{ get{ return CHECK_SIZE; }}
	public Vector3 VecPrevMove{ get{ return vecPrevMove; }} 
	public bool IsBoss { get; set;}


	/// <summary>
	/// Tests the ball against the racket box and, on contact, either hands a serve velocity to
	/// serveMethod or sets the rally return velocity directly, then arms the after-hit swing
	/// frames.
	/// </summary>
	public virtual void HitCheck( Rigidbody _rigid )
	{
		Vector3 pos_ball = _rigid.transform.localPosition;
		// A ball whose local y is above BALL_HEIGHT_MAX (8.75) is not tested at all.
		if( pos_ball.y > BALL_HEIGHT_MAX ) return;

		// These helpers pose the racket for the given x, measure, and then restore the pose via
		// UpdatePosture, so calling them leaves the visible pose as it was.
		HitCheckWidth = CreateHitWidth( transform.localPosition.x );
		HitCheckHeight = CreateHitHeight( transform.localPosition.x );
		// Half extents for the cast: x is half the computed width and z is half the thickness,
		// while y takes CHECK_SIZE.y plus half of |localRotation.z|.
		Vector3 size = new Vector3( HitCheckWidth / 2f, CHECK_SIZE.y + Mathf.Abs( transform.localRotation.z )/ 2f, CHECK_SIZE.z / 2f );
		HitCheckColCenterPos = CreateHitCheckCenterPos( transform.localPosition.x );

		//この距離ならBoxCastで判定を行う
		RaycastHit raycastHit;
		// First a short sweep along checkPoint.forward. If that misses, an overlap test at the
		// same hit centre catches a ball already inside the box.
		bool isHit = Physics.BoxCast( HitCheckColCenterPos, size, checkPoint.forward, out raycastHit, checkPoint.rotation, CHECK_LENGTH, checkLayer );
		if (!isHit) {
			isHit = Physics.CheckBox (HitCheckColCenterPos, size, checkPoint.rotation, checkLayer);
		}

		//もし、当たっていなければ、一回前の位置から当たったかどうか見る
		if (!isHit)
		{
			// Segments run from log[0] to log[1], from log[1] to log[2], and from log[2] to the
			// current position. The first segment that hits ends the search.
			for( int i = 0 ; i < arrayCheckPointLog.Length ; i ++ ) {

				Vector3 dir = Vector3.zero;
				float dis = 0f;
				if (i == arrayCheckPointLog.Length - 1) {
					dir = (transform.localPosition - arrayCheckPointLog [i]).normalized;
					dis = CalcManager.Length (arrayCheckPointLog [i], transform.localPosition);
				} else {
					dir = (arrayCheckPointLog [i + 1] - arrayCheckPointLog [i]).normalized;
					dis = CalcManager.Length( arrayCheckPointLog [i], arrayCheckPointLog [i + 1] );
				}
				size = new Vector3 ( CreateHitWidth (arrayCheckPointLog [i].x) / 2f, CHECK_SIZE.y + Mathf.Abs (transform.localRotation.z) / 2f, CHECK_SIZE.z / 2f);

				// The box centre is rebuilt from the logged x, using the width and offsets that
				// racket position would have had.
				Vector3 colCenter = CreateHitCheckCenterPos (arrayCheckPointLog [i].x, transform.parent.TransformPoint (arrayCheckPointLog [i] + checkPoint.localPosition));
				// This shifts the centre by how far the logged depth differs from the current
				// depth, signed by the parent's facing. For example, a log z of -2.0, a current z
				// of -1.5 and a forward.z of 1 move the centre 0.5 back.
				colCenter.z += (arrayCheckPointLog [i].z - transform.localPosition.z) * Mathf.Sign (transform.parent.forward.z);
				// The cast runs twice the segment length from each logged point.
				isHit = Physics.BoxCast (colCenter, size, dir, out raycastHit, checkPoint.rotation, dis * 2f, checkLayer) ;
				if (isHit) {
					break;
				}
			}
		}

		if (isHit) {
			// Lower balls are lifted more. A ball at y 7.5 gives 0.6, and a ball at y 8.0 gives
			// -0.4.
			float additionalHeight = (7.8f - _rigid.transform.localPosition.y) * 2f;
			// UpdateMoveData now adds swing to this ball for three frames.
			reverberationCnt = REVERBERATION_CNT;
			isReceiveReverberation = true;
			ballRigid = _rigid;
			if (IsServe) {//サーブ受付時
				// For a serve return with receive power 2.7 and additionalHeight 0.6, y is -5.4
				// and z is 4.05 + 0.6 = 4.65, signed by the parent's forward.
				Vector3 velocity = new Vector3 (0f, (-6f) + additionalHeight, transform.parent.forward.z * (baseReceivePower * 1.5f + additionalHeight));
				Vector3 swingVelocity = new Vector3(vecPrevMove.x,0f,0f);
				velocity += swingVelocity;
				IsServe = false;
				IsToss = false;
				PlayReceiveSe ();

				// In the serve case the velocity only goes to serveMethod. The rigidbody is not
				// changed here.
				if (serveMethod != null) {
					serveMethod (velocity);
				}
			} else {
				// For a normal return with additionalHeight 0.6, y is 5.1 and z is
				// ±baseReceivePower. The sideways swing and the depth swing are then added as x
				// and z.
				_rigid.velocity = new Vector3 (0f, 4.5f + additionalHeight, transform.parent.forward.z * baseReceivePower);
				if( playType == PlayType.Cpu && vecPrevMove.y > 0f ) vecPrevMove.y = 0f;
				Vector3 swingVelocity = new Vector3 (vecPrevMove.x, 0f, vecPrevMove.y);
				_rigid.velocity += swingVelocity;
				if( hitMethod != null ) hitMethod();
			}

		}
	}

	/// <summary>
	/// Rebuilds the racket model for the current game mode and derives power and hit size from it.
	/// Call this before Init, because the pose and hit helpers dereference objModel.
	/// </summary>
	public void CreateRacket() {
		foreach (Transform child in rootModel)
		{
			// Destroy takes effect at the end of the frame, so the old model and the new one
			// briefly coexist under rootModel.
			Destroy (child.gameObject);
		}

		switch (GameSaveData.GetSelectMainGameMode ()) {
		case GameSaveData.MainGameMode.SINGLE:
			if ( playType == PlayType.Cpu ) {
				// In single mode the CPU racket cycles with the area number. With four entries,
				// area 5 uses index 1.
				selectNo = GameDataParams.arraySingleModeCpuUseRacket [SingletonCustom<MainGameManager>.Instance.SingleAreaNum % GameDataParams.arraySingleModeCpuUseRacket.Length];
				colorNo = 0;
			}
			else {
				selectNo = GameSaveData.GetSelectRacketNo ();
				colorNo = (int)GameSaveData.GetSelectRacketColor ();
			}
			break;
		case GameSaveData.MainGameMode.TUTORIAL:
			if ( playType == PlayType.Cpu ) {
				selectNo = 0;
				colorNo = 0;
			}
			else {
				selectNo = 0;
				colorNo = 0;
			}
			break;
		case GameSaveData.MainGameMode.MULTI:
			selectNo = GameSaveData.GetSelectRacketNo ( racketNo );
			colorNo = (int)GameSaveData.GetSelectRacketColor ( racketNo );
			break;
		case GameSaveData.MainGameMode.CHALLENGE:
			selectNo = GameSaveData.GetSelectRacketNo ( racketNo );
			colorNo = (int)GameSaveData.GetSelectRacketColor ( racketNo );
			break;
		case GameSaveData.MainGameMode.NETWORK:
			if(playType == PlayType.Player)
			{
				selectNo = SingletonCustom<NiftyNetwork>.Instance.myData.kindPen;
				colorNo = SingletonCustom<NiftyNetwork>.Instance.myData.color;
			}
			else
			{
				selectNo = SingletonCustom<NiftyNetwork>.Instance.rivalData.kindPen;
				colorNo = SingletonCustom<NiftyNetwork>.Instance.rivalData.color;
			}
			break;
		// Any other mode keeps selectNo and colorNo from the previous call.
		default:
			break;
		}
		RacketListManager prefabRacketListManager = ((GameObject)Resources.Load ("RacketListManager")).GetComponent<RacketListManager> ();
		objModel = prefabRacketListManager.InstantiateObj<GameObject> (selectNo, Vector3.zero, Quaternion.Euler(MODEL_DEF_ROT));
		objModel.transform.parent = rootModel;
		objModel.transform.localPosition = Vector3.zero;
		objModel.transform.localScale = Vector3.one;
		objModel.transform.SetLocalEulerAngles( MODEL_DEF_ROT.x, MODEL_DEF_ROT.y, MODEL_DEF_ROT.z );
		objModel.GetComponent<RacketScript> ().ChangeColor (colorNo);
		matRacket = objModel.GetComponent<Renderer> ().material;
		rootBaseRot.SetEulerAngles (0f, 0f, 0f);
		rootBaseRot.SetLocalPositionY (0f);
		BaseData = GameDataParams.GetRacketData (selectNo);
		// Power scales the default by a quarter of its distance from 1. A power of 1.4 gives 2.7 ×
		// 1.1 = 2.97, and a power of 1 keeps 2.7.
		baseReceivePower = RECEIVE_POWER_DEFAULT * (1f + (BaseData.power[colorNo] - 1f) * 0.25f);
		rootModel.SetLocalPositionY (BaseData.offsetY);
		colModel = objModel.GetComponent<BoxCollider> ();
		// The collider's z extent becomes the check height and its y extent becomes the thickness.
		// The width is seeded from the new size.
		CHECK_SIZE = new Vector3 (colModel.size.x, colModel.size.z, colModel.size.y);
		HitCheckWidth = CHECK_SIZE.x;
	}

	/// <summary>
	/// Launches the toss upward at 7 through tossMethod. Setting IsToss stops FixedUpdate's
	/// swing-serve, so the served ball is then struck through HitCheck's IsServe branch.
	/// </summary>
	public void Toss()
	{
		isCheckServeStart = true;
		Vector3 velocity = new Vector3( 0f, 7f, 0f );
		if( tossMethod != null ) tossMethod( velocity );
		IsReceiveEnable = true;        
		IsToss = true;
	}

	/// <summary>
	/// The CPU moves its check point 0.25 forward and drops any grip. The player places it 0.30
	/// back.
	/// </summary>
	public void SetPlayType( PlayType _type )
	{
		playType = _type;
		if( playType == PlayType.Cpu ) {		
			isGrip = false;
			checkPoint.SetLocalPositionZ( 0.25f );
		}
		else {
			checkPoint.SetLocalPositionZ( -0.30f );
		}
	}

	/// <summary>
	/// Reports where the hit box would be, and how wide, if the racket stood at the given local x.
	/// The racket's real position and pose are restored afterwards.
	/// </summary>
	public HitAreaData CheckArea( float _local_x ) {
		return new HitAreaData () {
			width = CreateHitWidth (_local_x),
			pos = CreateHitCheckCenterPos (_local_x)
		};
	}

	public void InitGrip()
	{
		isGrip = false;
	}

	/// <summary>
	/// Resets serve and smash flags, seeds posPrev, and places the racket at its grip's default
	/// height. It needs CreateRacket to have run.
	/// </summary>
	public void Init() {
		isCheckServeStart = false;
		isSmash = false;
		IsWaitToss = false;
		// posPrev is seeded with the same (x, z, y) ordering so that the first swing vector does
		// not jump.
		posPrev = new Vector3( transform.position.x, transform.position.z, transform.position.y);
		HitCheckWidth = CreateHitWidth (transform.localPosition.x);
		HitCheckHeight = CreateHitHeight (transform.localPosition.x);
		GameDataParams.RacketData data = GameDataParams.GetRacketData (selectNo);
		switch (data.gripType) {

		case GameDataParams.GripType.SHAKE_HAND:
			// With CHECK_SIZE.y of 1.4, sizeFix is 0.3. Heights of 0.8 or less give 0.
			sizeFix = Mathf.Clamp ((CHECK_SIZE.y - 0.8f) / 2f, 0f, 10f);

			// This keeps servePoint on its side but fixes its distance at 4.1.
			servePoint.SetLocalPositionZ( 4.1f * Mathf.Sign (servePoint.localPosition.z));

			PosDefaultY = POS_DEF_Y_SHAKE_HAND;
			offsetCheckPointY = 0.82f;
			break;

		case GameDataParams.GripType.PEN_HOLDER:
			sizeFix = 0f;

			servePoint.SetLocalPositionZ( 4.1f * Mathf.Sign (servePoint.localPosition.z));

			// A player's pen-holder racket sits higher by half its hit height.
			PosDefaultY = playType == PlayType.Cpu ? POS_DEF_Y_PEN_HOLDER : POS_DEF_Y_PEN_HOLDER + HitCheckHeight / 2f;
			offsetCheckPointY = 0;
			break;
		}
		transform.SetLocalPositionY (PosDefaultY);
		rootBaseRot.SetLocalPositionY (0f);

		// The pose is applied immediately instead of waiting for the next Update.
		UpdatePosture ();
	}


	/// <summary>
	/// Turns this frame's movement into vecPrevMove, feeds the swing into a just-hit ball, and logs
	/// the position for the sweep test.
	/// </summary>
	protected void UpdateMoveData() {

		Vector3 pos = transform.position;
		Vector3 pos_posture = new Vector3( pos.x, transform.position.z, transform.position.y);
		// A 0.05 sideways move in one frame gives 0.5. A 0.2 move gives 2.0, which is then clamped
		// to 1.2.
		vecPrevMove = ( pos_posture - posPrev ) * 10f;

		//ラケットの動きを制限
		float clamp_x = 1.2f;
		float clamp_y = 1.5f;
		vecPrevMove.x = Mathf.Clamp( vecPrevMove.x, -clamp_x, clamp_x );
		vecPrevMove.y = Mathf.Clamp( vecPrevMove.y, -clamp_y, clamp_y );
		vecPrevMove.z = Mathf.Clamp( vecPrevMove.z, -clamp_x, clamp_x );

		// A CPU swing moving forward in depth is replaced by a fixed -1.
		if( playType == PlayType.Cpu && vecPrevMove.y > 0f )
			vecPrevMove.y = -1f;

		//ボールとの衝突フレーム
		if( ballRigid != null && isReceiveReverberation && reverberationCnt > 0 ) {
			// Starting from 3, the count reaches 0 on the third call and the flag is cleared.
			if( (--reverberationCnt) == 0 ) {
				isReceiveReverberation = false;
			}

			// isSmash drops the depth push and damps the sideways push by 5%.
			if( isSmash ) {
				vecPrevMove.y = 0f;
				vecPrevMove.x *= 0.95f;
			}
			// The depth swing goes into z and, scaled by -0.05, into y. A y of -1 adds 0.05 upward
			// and -1 in z.
			Vector3 add_velocity = new Vector3( vecPrevMove.x, -vecPrevMove.y * 0.05f, vecPrevMove.y );
			ballRigid.velocity += add_velocity;

			if( fixControlMethod != null ) fixControlMethod();
		}

		posPrev = pos_posture;

		// Shifts the log toward index 0 so that the newest entry is always last.
		for (int i = 0; i < arrayCheckPointLog.Length-1;i++) {
			arrayCheckPointLog [i] = arrayCheckPointLog [i + 1];
		}
		arrayCheckPointLog [arrayCheckPointLog.Length - 1] = transform.localPosition;
	}

	/// <summary>
	/// Maps the touch on screen to the racket's local x and z, keeping its height.
	/// </summary>
	protected void UpdateTouchPos() {
		Vector3 pos = SingletonCustom< TouchHelper >.Instance.GetTouchPos( (TouchHelper.TouchType)racketNo );
		// ScreenToWorldPoint treats z as the distance from the camera, so the touch is projected
		// 10 units out.
		pos.z = 10f;
		pos = cameraTarget.ScreenToWorldPoint( pos );
		pos.y = transform.position.y;
		pos.z -= 0.2f * transform.forward.z;
		// Sideways gain grows with distance from centre. At local x 0 it is 0.25, at 0.5 it is
		// 0.375, and at 1 or more it is 0.5.
		float clamp_z = ( 100f * transform.localPosition.x );
		clamp_z = Mathf.Clamp( clamp_z, -100f, 100f );
		pos -= transform.parent.position;
		//X座標には後々、ボールにかける横方向の力で使いたいので抑えておく
		pos.Scale( new Vector3( 0.25f + (0.0025f) * Mathf.Abs( clamp_z ), 0.8f, 0.8f ) );	
		// Multiplying by forward.z mirrors input for a racket that faces -z.
		transform.SetLocalPositionX( pos.x * transform.forward.z );
		pos.z = pos.z * transform.forward.z;
		// Depth is kept between 10 and 0.5 units behind the parent.
		transform.SetLocalPositionZ( Mathf.Clamp( pos.z, -10f, -0.5f ) );
	}

	/// <summary>
	/// Sets the grip's tilt and roll from the current local position, and flattens it during a
	/// player's toss outside multiplayer.
	/// </summary>
	protected void UpdatePosture() {
		float ratio_x = transform.localPosition.x * 90f;
		ratio_x = Mathf.Clamp( ratio_x, -90f, 90f );

		// Roll follows x. At x 0.3, rootBaseRot z is -30 for shake-hand or 30 for pen-holder, and
		// the model z is -9.
		float clamp_z = ( 100f * transform.localPosition.x );
		clamp_z = Mathf.Clamp( clamp_z, -100f, 100f );

		float clamp_y = ( 30f * transform.localPosition.x );
		clamp_y = Mathf.Clamp( clamp_y, -30f, 30f );

		GameDataParams.RacketData data = GameDataParams.GetRacketData (selectNo);
		switch (data.gripType) {
		case GameDataParams.GripType.SHAKE_HAND:
			// Lift is |localRotation.z| × (sizeFix + 1.25) for the player and × (sizeFix + 0.625)
			// for the CPU.
			rootBaseRot.SetLocalPositionY( playType == PlayType.Player ? Mathf.Abs( rootBaseRot.localRotation.z ) * sizeFix + Mathf.Abs( rootBaseRot.localRotation.z ) * SHAKE_HAND_Y_FIX : Mathf.Abs( rootBaseRot.localRotation.z ) * sizeFix + Mathf.Abs( rootBaseRot.localRotation.z ) * SHAKE_HAND_Y_FIX * 0.5f );//ラケットの角度が高いときは*sizeFixもラケットに加える
			rootBaseRot.SetLocalPositionZ( 0f );
			rootBaseRot.SetEulerAnglesX( playType == PlayType.Player ? 20f : -20f );
			rootBaseRot.SetEulerAnglesY( 0f );
			rootBaseRot.SetEulerAnglesZ( -clamp_z );
			objModel.transform.localEulerAngles = new Vector3(MODEL_DEF_ROT.x - 180, MODEL_DEF_ROT.y, MODEL_DEF_ROT.z - 180);
			objModel.transform.SetLocalEulerAnglesZ( -clamp_y );
			break;

		case GameDataParams.GripType.PEN_HOLDER:
			rootBaseRot.SetLocalPositionY( 0f);
			// A CPU pen-holder sits back by its full hit height at x 0. This falls to 0 once |x|
			// reaches 1.
			rootBaseRot.SetLocalPositionZ( playType == PlayType.Cpu ? -HitCheckHeight / 30f * ( 30f- Mathf.Abs( clamp_y ) ) : 0f);
			// Tilt eases by depth. At |z| 4 or more nothing is subtracted, at 3 it is 30, and from
			// about 2.83 inward it is capped at 35.
			rootBaseRot.SetEulerAnglesX( ( playType == PlayType.Player ? 35f : -15f ) + Mathf.Clamp( ( 4f - Mathf.Abs( transform.localPosition.z ) ) * -30f, -35f, 0f ) );
			rootBaseRot.SetEulerAnglesY( 0f );
			rootBaseRot.SetEulerAnglesZ( clamp_z );
			objModel.transform.localEulerAngles = new Vector3(MODEL_DEF_ROT.x, MODEL_DEF_ROT.y, MODEL_DEF_ROT.z);
			objModel.transform.SetLocalEulerAnglesZ( -clamp_y );
			break;
		}

		if (IsToss && playType == PlayType.Player ) {
			// In multiplayer a tossing player keeps the normal pose.
			if(GameSaveData.GetSelectMainGameMode () == GameSaveData.MainGameMode.MULTI )
			{
				return;
			}
			
			rootBaseRot.SetEulerAnglesX(0f);
			objModel.transform.SetLocalEulerAnglesZ(0f);
		}
	}

	protected void PlayReceiveSe() {
		// The sound index is the normal shot sound offset by the racket's seType.
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.SE_BALL_SHOT_NORMAL + ((int)GameDataParams.GetRacketData( selectNo ).seType), false );
	}
	/// <summary>
	/// Handles grip and toss input, then moves, records and re-poses the racket, and finally
	/// updates the serve ball x.
	/// </summary>
	protected void Update()
	{
		// A finger lifted while the racket was not looking still lets go of it.
		if (playType == PlayType.Player && !SingletonCustom< TouchHelper >.Instance.IsTouchInput()) {
			isGrip = false;
			isCheckServeStart = false;
		}
		// While paused or while the DM instance is open, nothing below runs, so movement, swing
		// logging and the serve position freeze.
		if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME))
			return;
		if (SingletonCustom<DM>.Instance.IsOpen())
		{
			return;
		}
		// The hit centre is refreshed every frame so other readers see the current value even when
		// no HitCheck runs.
		HitCheckColCenterPos = CreateHitCheckCenterPos (transform.localPosition.x);
		if ( playType == PlayType.Player ) {
			if (SingletonCustom< TouchHelper >.Instance.CheckTouchDown ((TouchHelper.TouchType)racketNo)) {
				// A touch that starts on a collider does not grab the racket.
				if ( SingletonCustom<TouchManager>.Instance.GetHitObj(0).collider == null ) {//相手への妨害防止
					isGrip = true;
				}
			}
			if (SingletonCustom< TouchHelper >.Instance.CheckTouchUp ((TouchHelper.TouchType)racketNo)) {
				isGrip = false;
				isCheckServeStart = false;
			}
			// A double tap tosses only while serving, before a toss, and when not waiting for a
			// toss.
			if (!IsWaitToss && IsServe && !IsToss && SingletonCustom< TouchHelper >.Instance.CheckDoubleTouch((TouchHelper.TouchType)racketNo)) {
				Toss ();
			}
		}

		//掴み判定。	
		if (isGrip) {
			UpdateTouchPos ();
		}
		UpdateMoveData();
		UpdatePosture ();

		//ここから下はサーブ時の位置
		float ret_x = transform.localPosition.x * 2f;
		float dis_width = Mathf.Abs( ret_x ) - Mathf.Abs( transform.localPosition.x );
		if( dis_width > 0.87f ) ret_x = transform.localPosition.x + 0.87f * Mathf.Sign( transform.localPosition.x );
		ballServePos.x = ret_x * Mathf.Sin( transform.forward.z );
	}

	/// <summary>
	/// The swing serve is detected in two phases. The racket must first go behind the serve line,
	/// which sets isCheckServeStart, and a later crossing forward fires the serve. Releasing the
	/// touch clears the first phase.
	/// </summary>
	protected void FixedUpdate() {
		///サーブの位置固定の関係もありますが、
		///グリップ中はfixedupdateで位置を修正し続けているので
		///キネマティックオフの状態で位置の修正を入れても有機になりません
		if (isGrip || playType == PlayType.Cpu) {
			if ( IsServe && ! IsToss ) {

				if( isCheckServeStart ) {
					// With a threshold of -4.1, z -4.5 arms the serve and a later z of -3.9 fires
					// it. The velocity is (0, -6, ±7) plus the sideways and depth swing.
					if( transform.localPosition.z > servePoint.localPosition.z * transform.forward.z ) {

						Vector3 velocity = new Vector3( 0f, (-6f), transform.parent.forward.z * 7f);
						Vector3 swingVelocity = new Vector3(vecPrevMove.x,0f,vecPrevMove.y);
						velocity += swingVelocity;

						if( serveMethod != null ) serveMethod( velocity );

						IsServe = false;
						PlayReceiveSe();
					}
				} else {
					if( transform.localPosition.z < servePoint.localPosition.z * transform.forward.z )
						isCheckServeStart = true;
				}
			}
		}
	}

	/// <summary>
	/// Returns the vertical extent of the face box once it is rolled by the pose for the given x,
	/// and restores the real pose before returning.
	/// </summary>
	private float CreateHitHeight( float _local_x ) {
		float ratio_x = _local_x * 90f;
		ratio_x = Mathf.Clamp( ratio_x, -90f, 90f );

		float clamp_z = ( 100f * _local_x );
		clamp_z = Mathf.Clamp( clamp_z, -100f, 100f );

		float clamp_y = ( 30f * _local_x );
		clamp_y = Mathf.Clamp( clamp_y, -30f, 30f );

		GameDataParams.RacketData data = GameDataParams.GetRacketData (selectNo);
		switch (data.gripType) {
		case GameDataParams.GripType.SHAKE_HAND:
			rootBaseRot.SetEulerAnglesX (playType == PlayType.Player ? 20f : -20f);
			rootBaseRot.SetEulerAnglesY (0f);
			rootBaseRot.SetEulerAnglesZ (-clamp_z);
			objModel.transform.localEulerAngles = new Vector3(MODEL_DEF_ROT.x - 180, MODEL_DEF_ROT.y, MODEL_DEF_ROT.z - 180);
			objModel.transform.SetLocalEulerAnglesZ (-clamp_y);
			break;

		case GameDataParams.GripType.PEN_HOLDER:
			rootBaseRot.SetEulerAnglesX ((playType == PlayType.Player ? 35f : -15f) + Mathf.Clamp ((4f - Mathf.Abs (transform.localPosition.z)) * -30f, -35f, 0f));
			rootBaseRot.SetEulerAnglesY (0f);
			rootBaseRot.SetEulerAnglesZ (clamp_z);
			objModel.transform.localEulerAngles = new Vector3(MODEL_DEF_ROT.x, MODEL_DEF_ROT.y, MODEL_DEF_ROT.z);
			objModel.transform.SetLocalEulerAnglesZ (-clamp_y);
			break;
		}

		// These are the four corners of the face in its own plane.
		Vector3[] points = new Vector3[4];
		points [0] = new Vector3 (-CHECK_SIZE.x / 2f, CHECK_SIZE.y / 2f, 0f);
		points [1] = new Vector3 (-CHECK_SIZE.x / 2f, -CHECK_SIZE.y / 2f, 0f);
		points [2] = new Vector3 (CHECK_SIZE.x / 2f, CHECK_SIZE.y / 2f, 0f);
		points [3] = new Vector3 (CHECK_SIZE.x / 2f, -CHECK_SIZE.y / 2f, 0f);
		for (int i = 0; i < points.Length; i++)
		{
			// Each corner is rolled by rootBaseRot's z angle and scaled by the racket's scale.
			points[i] = Quaternion.AngleAxis(rootBaseRot.localEulerAngles.z, Vector3.forward) * points[i];
			points [i].Scale(transform.localScale);
		}

		float max = points[0].y;
		for(int i = 1; i < points.Length; i++)
		{
			if( points[i].y > max )
				max = points[i].y;
		}
		float min = points[0].y;
		for(int i = 1; i < points.Length; i++)
		{
			if( points[i].y < min )
				min = points[i].y;
		}
		UpdatePosture ();
		// A 0.4 × 1.4 face with no roll gives 1.4, and at 90° of roll it gives 0.4.
		return ( Mathf.Abs( max - min ) );
	}

	/// <summary>
	/// Returns the horizontal extent of the rolled face for the given x, widened for the player,
	/// and restores the pose afterwards.
	/// </summary>
	private float CreateHitWidth( float _local_x ) {
		float ratio_x = _local_x * 90f;
		ratio_x = Mathf.Clamp( ratio_x, -90f, 90f );

		float clamp_z = ( 100f * _local_x );
		clamp_z = Mathf.Clamp( clamp_z, -100f, 100f );

		float clamp_y = ( 30f * _local_x );
		clamp_y = Mathf.Clamp( clamp_y, -30f, 30f );

		GameDataParams.RacketData data = GameDataParams.GetRacketData (selectNo);
		switch (data.gripType) {
		case GameDataParams.GripType.SHAKE_HAND:
			rootBaseRot.SetEulerAnglesX (playType == PlayType.Player ? 20f : -20f);
			rootBaseRot.SetEulerAnglesY (0f);
			rootBaseRot.SetEulerAnglesZ (-clamp_z);
			objModel.transform.localEulerAngles = new Vector3(MODEL_DEF_ROT.x - 180, MODEL_DEF_ROT.y, MODEL_DEF_ROT.z - 180);
			objModel.transform.SetLocalEulerAnglesZ (-clamp_y);
			break;

		case GameDataParams.GripType.PEN_HOLDER:
			rootBaseRot.SetEulerAnglesX ((playType == PlayType.Player ? 35f : -15f) + Mathf.Clamp ((4f - Mathf.Abs (transform.localPosition.z)) * -30f, -35f, 0f));
			rootBaseRot.SetEulerAnglesY (0f);
			rootBaseRot.SetEulerAnglesZ (clamp_z);
			objModel.transform.localEulerAngles = new Vector3(MODEL_DEF_ROT.x, MODEL_DEF_ROT.y, MODEL_DEF_ROT.z);
			objModel.transform.SetLocalEulerAnglesZ (-clamp_y);
			break;
		}

		Vector3[] points = new Vector3[4];
		points [0] = new Vector3 (-CHECK_SIZE.x / 2f, CHECK_SIZE.y / 2f, 0f);
		points [1] = new Vector3 (-CHECK_SIZE.x / 2f, -CHECK_SIZE.y / 2f, 0f);
		points [2] = new Vector3 (CHECK_SIZE.x / 2f, CHECK_SIZE.y / 2f, 0f);
		points [3] = new Vector3 (CHECK_SIZE.x / 2f, -CHECK_SIZE.y / 2f, 0f);
		for (int i = 0; i < points.Length; i++) {
			points [i] = Quaternion.AngleAxis (rootBaseRot.localEulerAngles.z, Vector3.forward) * points [i];

			//掴み状態は見た目の座標を判定用に利用
			//座標を利用しているからか相性の問題で、サイズの算出がバグっている可能性がありそう
			if(playType == PlayType.Player )
			{
				// Player corners are scaled 1.3 times, so an unrolled face 0.4 wide measures 0.52
				// for the player and 0.4 for the CPU.
				points [i].Scale (transform.localScale * PLAYER_HIT_AREA_MAG);
			}
			else
			{
				points [i].Scale (transform.localScale);
			}
		}

		float min = points[0].x;
		for(int i = 1; i < points.Length; i++)
		{
			if( points[i].x < min )
				min = points[i].x;
		}
		float max = points[0].x;
		for(int i = 1; i < points.Length; i++)
		{
			if( points[i].x > max )
				max = points[i].x;
		}

		UpdatePosture ();
		// At 30° of roll, 0.4·cos30 + 1.4·sin30 gives about 1.05 before scaling.
		return ( Mathf.Abs( min - max ) );
	}
	/// <summary>
	/// Builds the centre for the given x using the current checkPoint.
	/// </summary>
	private Vector3 CreateHitCheckCenterPos( float _local_x ) {
		return CreateHitCheckCenterPos( _local_x, checkPoint.position );
	}
	/// <summary>
	/// Computes the world-space centre of the hit box for local x, pushed outward and back as the
	/// racket rolls, then restores the position and pose.
	/// </summary>
	private Vector3 CreateHitCheckCenterPos( float _local_x ,Vector3 _check_pos) {
		float ratio_x = _local_x * 90f;
		ratio_x = Mathf.Clamp( ratio_x, -90f, 90f );

		float clamp_z = ( 100f * _local_x );
		clamp_z = Mathf.Clamp( clamp_z, -100f, 100f );

		float clamp_y = ( 30f * _local_x );
		clamp_y = Mathf.Clamp( clamp_y, -30f, 30f );

		GameDataParams.RacketData data = GameDataParams.GetRacketData (selectNo);
		switch (data.gripType) {
		case GameDataParams.GripType.SHAKE_HAND:
			rootBaseRot.SetEulerAnglesX (playType == PlayType.Player ? 20f : -20f);
			rootBaseRot.SetEulerAnglesY (0f);
			rootBaseRot.SetEulerAnglesZ (-clamp_z);
			objModel.transform.localEulerAngles = new Vector3(MODEL_DEF_ROT.x - 180, MODEL_DEF_ROT.y, MODEL_DEF_ROT.z - 180);
			objModel.transform.SetLocalEulerAnglesZ (-clamp_y);
			break;

		case GameDataParams.GripType.PEN_HOLDER:
			rootBaseRot.SetEulerAnglesX ((playType == PlayType.Player ? 35f : -15f) + Mathf.Clamp ((4f - Mathf.Abs (transform.localPosition.z)) * -30f, -35f, 0f));
			rootBaseRot.SetEulerAnglesY (0f);
			rootBaseRot.SetEulerAnglesZ (clamp_z);
			objModel.transform.localEulerAngles = new Vector3(MODEL_DEF_ROT.x, MODEL_DEF_ROT.y, MODEL_DEF_ROT.z);
			objModel.transform.SetLocalEulerAnglesZ (-clamp_y);
			break;
		}
			
		//当たり判定を行う中心座標を生成
		float angle_ball = Mathf.Abs(rootBaseRot.localRotation.z) / ANGLE_HIT_POS_FIX * transform.forward.z;
		float local_x_cache = transform.localPosition.x;
		// The racket is moved to the requested x so that checkPoint.position reflects it. The real
		// x is put back before UpdatePosture re-poses the racket.
		transform.SetLocalPositionX (_local_x);

		//local positionではなくworld positionを使わないと、判定だだズレになる
		var add_x = angle_ball * ANGLE_HIT_POS_FIX * CHECK_POS_X_FIX * Mathf.Sign(_local_x);
		Vector3 pos_check = new Vector3(checkPoint.position.x + add_x, checkPoint.position.y + offsetCheckPointY, checkPoint.position.z - angle_ball);

		transform.SetLocalPositionX (local_x_cache);
		UpdatePosture ();
		return pos_check;
	}

	/// <summary>
	/// Editor visuals shown only in play mode. Because they use the same helpers as HitCheck, they
	/// re-pose the racket in the same way.
	/// </summary>
	void OnDrawGizmos(){
		if (!Application.isPlaying) return;
		RaycastHit raycastHit;
		float width = 0f;

		Vector3[] points = new Vector3[4];
		points [0] = new Vector3 (-CHECK_SIZE.x / 2f, CHECK_SIZE.y / 2f, 0f);
		points [1] = new Vector3 (-CHECK_SIZE.x / 2f, -CHECK_SIZE.y / 2f, 0f);
		points [2] = new Vector3 (CHECK_SIZE.x / 2f, CHECK_SIZE.y / 2f, 0f);
		points [3] = new Vector3 (CHECK_SIZE.x / 2f, -CHECK_SIZE.y / 2f, 0f);
		for (int i = 0; i < points.Length; i++) {
			points [i] = Quaternion.AngleAxis (rootBaseRot.localEulerAngles.z, Vector3.forward) * points [i];

			//掴み状態は見た目の座標を判定用に利用
			//座標を利用しているからか相性の問題で、サイズの算出がバグっている可能性がありそう
			points [i].Scale (transform.localScale);
		}

		float min = points[0].x;
		for(int i = 1; i < points.Length; i++)
		{
			if( points[i].x < min )
				min = points[i].x;
		}
		float max = points[0].x;
		for(int i = 1; i < points.Length; i++)
		{
			if( points[i].x > max )
				max = points[i].x;
		}
		width = CreateHitWidth (transform.localPosition.x);
		Vector3 size = new Vector3( width / 2f, CHECK_SIZE.y + Mathf.Abs( transform.localRotation.z )/ 2f, CHECK_SIZE.z / 2f );
		Gizmos.color = Color.yellow;
		// Yellow spheres mark the three logged positions, placed in world space through the
		// parent.
		for (int i = 0; i < arrayCheckPointLog.Length; i++) {
			//親の向きと座標で座標変換を行わないと、逆方向になった瞬間全ての軌跡に置いて行ってしまう
			Gizmos.DrawSphere( transform.parent.TransformPoint (arrayCheckPointLog [i]), 0.1f );
		}

		Vector3 col_pos = CreateHitCheckCenterPos (transform.localPosition.x);
		for (int i = 0; i < points.Length; i++) {
			// Small cubes mark the rolled face corners around the current hit centre.
			Gizmos.DrawCube ( col_pos + points[i], Vector3.one * 0.1f );
		}

		for (int i = 0; i < arrayCheckPointLog.Length; i++) {
			Vector3 dir = Vector3.zero;
			float dis = 0f;
			if (i == arrayCheckPointLog.Length - 1) {
				dir = (transform.localPosition - arrayCheckPointLog [i]).normalized;
				dis = CalcManager.Length (arrayCheckPointLog [i], transform.localPosition);
			} else {
				dir = (arrayCheckPointLog [i + 1] - arrayCheckPointLog [i]).normalized;
				dis = CalcManager.Length( arrayCheckPointLog [i], arrayCheckPointLog [i + 1] );
			}
			size = new Vector3 ( CreateHitWidth (arrayCheckPointLog [i].x) / 2f, CHECK_SIZE.y + Mathf.Abs (transform.localRotation.z) / 2f, CHECK_SIZE.z / 2f);

			// Wire boxes show each swept trail box, built exactly as in HitCheck.
			Vector3 colCenter = CreateHitCheckCenterPos (arrayCheckPointLog [i].x, transform.parent.TransformPoint (arrayCheckPointLog [i] + checkPoint.localPosition));
			colCenter.z += (arrayCheckPointLog [i].z - transform.localPosition.z) * Mathf.Sign (transform.parent.forward.z);
			Gizmos.DrawWireCube( colCenter, size * 2f );
		}

		// On a hit, the contact point is drawn in red and the ray and box at the hit distance in
		// white.
		bool isCollider = Physics.BoxCast (col_pos, size, checkPoint.forward, out raycastHit, checkPoint.rotation, CHECK_LENGTH, checkLayer);
		if (isCollider) {
			Gizmos.color = Color.red;
			Gizmos.DrawSphere (raycastHit.point, 0.02f);
			Gizmos.color = Color.white;
			Gizmos.DrawRay (col_pos, (checkPoint.forward) * raycastHit.distance);
			// Later gizmos are drawn in checkPoint's local frame, centred on the hit centre.
			Matrix4x4 mat = Matrix4x4.TRS( col_pos, checkPoint.localRotation, checkPoint.localScale);
			Gizmos.matrix = mat;
			Vector3 pos_ray = ( checkPoint.forward ) * raycastHit.distance;
			Gizmos.DrawWireCube ( pos_ray, size * 2f);

		} else {

			Gizmos.color = Color.white;

			// On a miss, white rays join the logged positions and the full CHECK_LENGTH sweep is
			// drawn.
			for (int i = 0; i < arrayCheckPointLog.Length-1; i++) {
				Vector3 dir = (arrayCheckPointLog [i + 1] - arrayCheckPointLog [i]).normalized;
				float dis = CalcManager.Length( arrayCheckPointLog [i], arrayCheckPointLog [i + 1] );
				Gizmos.DrawRay( arrayCheckPointLog[i], dir * dis );
			}

			Gizmos.DrawRay (col_pos, (checkPoint.forward) * CHECK_LENGTH);
			Matrix4x4 mat = Matrix4x4.TRS( col_pos, checkPoint.localRotation, checkPoint.localScale);
			Gizmos.matrix = mat;
			Vector3 pos_ray = ( checkPoint.forward ) * CHECK_LENGTH;
			Gizmos.DrawWireCube ( pos_ray, size * 2f);


		}
	}
}
