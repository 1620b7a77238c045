/*
 * Drives a computer opponent's racket in a net-and-table ball game, moving it through serve,
 * receive, smash and return-to-standby phases. Init picks a strength row and a tactics row, or for
 * NETWORK derives strength from the rival's win record, and adjusts its own copy of them.
 * CpuAction advances by Time.deltaTime, so it is meant to be called once per frame; on its first
 * call after Init it measures standby and net points from the two table colliders, then each call
 * picks an ActionType from ball and serve flags and runs the matching Action method. Every Action
 * method moves the racket by lerping from moveStartPos to a goal along moveAnimationCurve, with
 * moveTime as progress that UpdateMoveData resets whenever a new leg begins. Receive methods
 * predict landing or top points, roll tactics and miss chances to choose receiveTargetPos, and
 * start a swing when a hit check passes; the smash decision comes back as CpuAction's int result.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CpuArtificialIntelligence : MonoBehaviour {
	/// <summary>
	/// A generic minimum and maximum pair; the constructor only stores the two values.
	/// </summary>
	public struct ValueLimit<T>  {
		public T min;
		public T max;

		public ValueLimit(T _min, T _max) {
			min = _min;
			max = _max;
		}
	}

	/// <summary>
	/// A base value and a fluctuation; RandomValue turns a float seed into a draw between base
	/// minus fluc and base plus fluc, so (1.0, 0.3) yields 0.7 to 1.3 and a zero fluc always
	/// returns the base.
	/// </summary>
	public struct RandomSeed<T> {
		public T baseValue;
		public T flucValue;

		public RandomSeed(T _base, T _fluc) {
			baseValue = _base;
			flucValue = _fluc;
		}
	}

	/// <summary>
	/// Slots for per-receive predictions: each member except MAX indexes both isSeekBallDropPos and
	/// ballBoundPos, whose length of four equals MAX. SERVE holds the first landing guess,
	/// NET_NEAR_POS the guess made once the ball passes the CPU net line, FIRST_BOUND the top
	/// position from CalcManager.GetVelocityTopPos after the first bounce, and TOP_POS only the
	/// height written by CheckMissBall.
	/// </summary>
	private enum BallType {
		SERVE,
		FIRST_BOUND,
		TOP_POS,
		NET_NEAR_POS,
		MAX
	}

	public struct TargetPlace {
		PlaceType placeV;
		PlaceType placeH;
	}

	/// <summary>
	/// Debug drawing record: the point constructor copies pos into pos2, and the two-point
	/// constructor always makes a white LINE.
	/// </summary>
	private struct GIZMO_DATA {
		public Vector3 pos;
		public Vector3 pos2;
		public Color color;
		public GIZMO_TYPE type;
		public float size;

		public GIZMO_DATA(Vector3 _pos, Color _color, GIZMO_TYPE _type, float _size) {
			pos = _pos;
			pos2 = _pos;
			color = _color;
			type = _type;
			size = _size;
		}

		public GIZMO_DATA(Vector3 _pos, Vector3 _pos2, float _size) {
			pos = _pos;
			pos2 = _pos2;
			color = Color.white;
			type = GIZMO_TYPE.LINE;
			size = _size;
		}
	}

	/// <summary>
	/// Controls how Init sets strength: NETWORK derives it from the rival's win record and tightens
	/// accuracy, BOSS removes serve-speed randomness, NORMAL takes the strength argument as given.
	/// </summary>
	public enum AiType {
		NORMAL,
		BOSS,
		NETWORK,
		MAX
	}

	/// <summary>
	/// States of the racket's state machine in CpuAction. NONE returns to standbyPos; SERVE walks
	/// to the serve spot, waits and swings; AFTER_SERVE follows through; PREPARE_RECEIVE predicts
	/// the ball and moves to meet it; RECEIVE swings; SOON_AFTER_RECEIVE and AFTER_RECEIVE finish
	/// the swing and go back; BEFORE_SERVE_RECEIVE returns to standby while the player serves.
	/// </summary>
	private enum ActionType {
		SERVE,
		AFTER_SERVE,
		PREPARE_RECEIVE,
		RECEIVE,
		SOON_AFTER_RECEIVE,
		AFTER_RECEIVE,
		BEFORE_SERVE_RECEIVE,
		NONE
	}

	/// <summary>
	/// Indexes aiTacticsParameterList, whose five rows follow this order; RALLY also makes Init use
	/// rallyParameter in place of the strength table.
	/// </summary>
	public enum AiTacticsType {
		BALANCE,
		OFFENSIVE,
		DEFENSE,
		TECHNIC,
		RALLY,
		MAX
	}

	/// <summary>
	/// Distances, each drawn from a seed, for stepping back before a swing (approach) and for how
	/// far the racket travels through it (swing), kept apart for serves and receives.
	/// </summary>
	public struct AiParameter {
		public RandomSeed<float> serveApproachDistanceSeed;
		public RandomSeed<float> serveSwingDistanceSeed;
		public RandomSeed<float> receiveApproachDistanceSeed;
		public RandomSeed<float> receiveSwingDistanceSeed;

		public AiParameter(RandomSeed<float> _serveApproachDistanceSeed, RandomSeed<float> _serveSwingDistanceSeed,
			RandomSeed<float> _receiveApproachDistanceSeed, RandomSeed<float> _receiveSwingDistanceSeed) {
			serveApproachDistanceSeed = _serveApproachDistanceSeed;
			serveSwingDistanceSeed = _serveSwingDistanceSeed;
			receiveApproachDistanceSeed = _receiveApproachDistanceSeed;
			receiveSwingDistanceSeed = _receiveSwingDistanceSeed;
		}
	}

	/// <summary>
	/// Unity's float Random.Range includes both ends, so the result lies in the closed range from
	/// base minus fluc to base plus fluc.
	/// </summary>
	public  float RandomValue(RandomSeed<float> _seed) {
		return Random.Range(_seed.baseValue - _seed.flucValue, _seed.baseValue + _seed.flucValue);
	}

	/// <summary>
	/// Unity's integer Random.Range leaves out its upper bound, so a seed of (5, 2) returns 3 to 6;
	/// with fluc 0 both bounds match and the base comes back.
	/// </summary>
	public  int RandomValueMag(RandomSeed<int> _seed) {
		return Random.Range(_seed.baseValue - _seed.flucValue, _seed.baseValue + _seed.flucValue);
	}

	/// <summary>
	/// Scales base and fluc by the same factor, so the spread keeps its ratio: (1.0, 0.3) times 2
	/// gives (2.0, 0.6). The seed is a struct passed by value, so only the returned copy changes.
	/// </summary>
	public  RandomSeed<float> RandomValueMag(RandomSeed<float> _seed, float _mag) {
		_seed.baseValue = _seed.baseValue * _mag;
		_seed.flucValue = _seed.flucValue * _mag;
		return _seed;
	}

	/// <summary>
	/// Same scaling for integer seeds; each product is cast to int, truncating toward zero, so (5,
	/// 2) times 1.5 gives (7, 3).
	/// </summary>
	public  RandomSeed<int> RandomValueMag(RandomSeed<int> _seed, float _mag) {
		_seed.baseValue = (int)(_seed.baseValue * _mag);
		_seed.flucValue = (int)(_seed.flucValue * _mag);
		return _seed;
	}

	/// <summary>
	/// Side indices into netPos and deskColliderList; both therefore need entry 0 for the player
	/// and entry 1 for the CPU.
	/// </summary>
	private int PLAYER_NO = 0;
	private int CPU_NO = 1;

	private readonly float CHECK_PRECISION = 0.05f;
	/// <summary>
	/// Distance under which the racket counts as having reached a goal point: the serve spot, the
	/// receive standby point, and the end of the receive follow-through.
	/// </summary>
	private readonly float MOVE_CHECK_PRECISION = 0.2f;
	private readonly float DOWN_CHECK = 1.5f;

	/// <summary>
	/// Per-side reference point filled on the first CpuAction call: the table collider's position
	/// shifted by its center x, with y raised by size.y minus 0.1. Its y is the height trajectory
	/// predictions fall to, and its z separates the two sides.
	/// </summary>
	private Vector3[] netPos = new Vector3[2];
	private RaycastHit aiCheckHit = new RaycastHit();
	private RaycastHit aiCheckHitSub = new RaycastHit();
	private BoxCollider[] deskColliderList = null;
	private Vector3 calcVector3;
	private Vector3 calcVector3Sub;
	/// <summary>
	/// The defaults carry zero fluctuation, so each distance is fixed: serve approach 1.0, serve
	/// swing 1.5, receive approach 0.75, receive swing 2.0.
	/// </summary>
	[SerializeField]
	private AiParameter aiParameter = new AiParameter(new RandomSeed<float>(1.0f, 0), new RandomSeed<float>(1.5f, 0), new RandomSeed<float>(0.75f, 0), new RandomSeed<float>(2.0f, 0));

	/// <summary>
	/// Base values shared by the strength table below; baseReceivePower is also the numerator when
	/// CpuAction rescales both serve and receive speed seeds by racket power.
	/// </summary>
	private static float baseReceivePower = 0.7f;
	private static float baseServePower = 0.9f;

	private static float baseServeTiming = 1.05f;

	private static float baseMoveDelayTime = 0.15f;
	private static float baseMoveSpeed = 1.5f;

	private static float baseReceiveTiming = 0.2f;
	private static float baseReceiveSmashBallBlur = 5;

	/// <summary>
	/// One row per AiStrength, read by Init as strengthParameterList[(int)aiStrength], so rows must
	/// stay in enum order; arguments follow the StrengthParameter constructor. Moving down the
	/// table, move speed climbs from 1.5 to 6, serveMissPer falls from 10 to 0,
	/// smashBallReceiveMissPer from 90 to 5, and smashPer rises from 0 to 15. For NOOB the move
	/// delay seed (0.15, 0.075) gives a pause of 0.075 to 0.225 seconds; GIVE_UP_NOW has no delay.
	/// </summary>
	[SerializeField]
	private StrengthParameter[] strengthParameterList = new StrengthParameter[] {
		new StrengthParameter(											// AiStrength.NOOB
			baseMoveSpeed,
			new RandomSeed<float>(baseMoveDelayTime, baseMoveDelayTime * 0.5f),
			new RandomSeed<float>(baseServeTiming, 0.1f),
			new RandomSeed<float>(baseServePower, 0.3f),
			new Vector3(0.2f, 0, 0),
			10,
			new RandomSeed<float>(1.0f, 0.3f),
			new Vector3(0, 0, 0.3f),
			new RandomSeed<float>(baseReceiveTiming, 0.2f),
			5,
			90,
			0,
			100,
			new RandomSeed<float>(baseReceiveSmashBallBlur, baseReceiveSmashBallBlur * 0.5f)
		),
		new StrengthParameter(											// AiStrength.VERY_WEAK
			baseMoveSpeed * 1.25f,
			new RandomSeed<float>(baseMoveDelayTime * 0.9f, baseMoveDelayTime * 0.9f * 0.5f),
			new RandomSeed<float>(baseServeTiming, 0.09f),
			new RandomSeed<float>(baseServePower, 0.275f),
			new Vector3(0.3f, 0, 0.1f),
			9,
			new RandomSeed<float>(1.0f, 0.275f),
			new Vector3(0.1f, 0, 0.325f),
			new RandomSeed<float>(baseReceiveTiming, 0.2f),
			5,
			80,
			0,
			70,
			new RandomSeed<float>(baseReceiveSmashBallBlur * 0.95f, baseReceiveSmashBallBlur * 0.95f * 0.5f)
		),
		new StrengthParameter(											// AiStrength.WEAK
			baseMoveSpeed * 1.5f,
			new RandomSeed<float>(baseMoveDelayTime * 0.8f, baseMoveDelayTime * 0.8f * 0.5f),
			new RandomSeed<float>(baseServeTiming, 0.08f),
			new RandomSeed<float>(baseServePower, 0.25f),
			new Vector3(0.35f, 0, 0.2f),
			8,
			new RandomSeed<float>(1.0f, 0.25f),
			new Vector3(0.2f, 0, 0.5f),
			new RandomSeed<float>(baseReceiveTiming, 0.175f),
			5,
			70,
			0,
			30,
			new RandomSeed<float>(baseReceiveSmashBallBlur * 0.9f, baseReceiveSmashBallBlur * 0.9f * 0.5f)
		),
		new StrengthParameter(											// AiStrength.COMMON
			baseMoveSpeed * 1.75f,
			new RandomSeed<float>(baseMoveDelayTime * 0.7f, baseMoveDelayTime * 0.7f * 0.5f),
			new RandomSeed<float>(baseServeTiming, 0.07f),
			new RandomSeed<float>(baseServePower, 0.225f),
			new Vector3(0.4f, 0, 0.25f),
			7,
			new RandomSeed<float>(1.0f, 0.225f),
			new Vector3(0.3f, 0, 0.375f),
			new RandomSeed<float>(baseReceiveTiming, 0.175f),
			4,
			60,
			0,
			0,
			new RandomSeed<float>(baseReceiveSmashBallBlur * 0.85f, baseReceiveSmashBallBlur * 0.85f * 0.5f)
		),
		new StrengthParameter(											// AiStrength.STRONG
			baseMoveSpeed * 2f,
			new RandomSeed<float>(baseMoveDelayTime * 0.6f, baseMoveDelayTime * 0.6f * 0.5f),
			new RandomSeed<float>(baseServeTiming, 0.06f),
			new RandomSeed<float>(baseServePower, 0.2f),
			new Vector3(0.45f, 0, 0.3f),
			6,
			new RandomSeed<float>(1.0f, 0.2f),
			new Vector3(0.4f, 0, 0.4f),
			new RandomSeed<float>(baseReceiveTiming, 0.15f),
			4,
			50,
			3,
			0,
			new RandomSeed<float>(baseReceiveSmashBallBlur * 0.8f, baseReceiveSmashBallBlur * 0.8f * 0.5f)
		),
		new StrengthParameter(											// AiStrength.VERY_STRONG
			baseMoveSpeed * 2.25f,
			new RandomSeed<float>(baseMoveDelayTime * 0.5f, baseMoveDelayTime * 0.5f * 0.5f),
			new RandomSeed<float>(baseServeTiming, 0.05f),
			new RandomSeed<float>(baseServePower, 0.175f),
			new Vector3(0.5f, 0, 0.35f),
			5,
			new RandomSeed<float>(1.0f, 0.175f),
			new Vector3(0.5f, 0, 0.425f),
			new RandomSeed<float>(baseReceiveTiming, 0.15f),
			3,
			40,
			5,
			0,
			new RandomSeed<float>(baseReceiveSmashBallBlur * 0.75f, baseReceiveSmashBallBlur * 0.75f * 0.5f)
		),
		new StrengthParameter(											// AiStrength.EXPERT
			baseMoveSpeed * 2.5f,
			new RandomSeed<float>(baseMoveDelayTime * 0.4f, baseMoveDelayTime * 0.4f * 0.5f),
			new RandomSeed<float>(baseServeTiming, 0.04f),
			new RandomSeed<float>(baseServePower, 0),
			new Vector3(0.55f, 0, 0.4f),
			4,
			new RandomSeed<float>(1.0f, 0),
			new Vector3(0.6f, 0, 0.5f),
			new RandomSeed<float>(baseReceiveTiming, 0.1f),
			2,
			30,
			7,
			0,
			new RandomSeed<float>(baseReceiveSmashBallBlur * 0.7f, baseReceiveSmashBallBlur * 0.7f * 0.5f)
		),
		new StrengthParameter(											// AiStrength.MASTER
			baseMoveSpeed * 2.75f,
			new RandomSeed<float>(baseMoveDelayTime * 0.3f, baseMoveDelayTime * 0.3f * 0.5f),
			new RandomSeed<float>(baseServeTiming, 0.02f),
			new RandomSeed<float>(baseServePower, 0.15f),
			new Vector3(0.65f, 0, 0.45f),
			3,
			new RandomSeed<float>(1.0f, 0.15f),
			new Vector3(0.65f, 0, 0.45f),
			new RandomSeed<float>(baseReceiveTiming, 0.1f),
			2,
			20,
			10,
			0,
			new RandomSeed<float>(baseReceiveSmashBallBlur * 0.65f, baseReceiveSmashBallBlur * 0.65f * 0.5f)
		),
		new StrengthParameter(											// AiStrength.GOD
			baseMoveSpeed * 3,
			new RandomSeed<float>(baseMoveDelayTime * 0.2f, baseMoveDelayTime * 0.2f * 0.5f),
			new RandomSeed<float>(baseServeTiming, 0.01f),
			new RandomSeed<float>(baseServePower, 0.1f),
			new Vector3(0.7f, 0, 0.5f),
			1,
			new RandomSeed<float>(1.0f, 0.1f),
			new Vector3(0.7f, 0, 0.475f),
			new RandomSeed<float>(baseReceiveTiming, 0.05f),
			1,
			10,
			13,
			0,
			new RandomSeed<float>(baseReceiveSmashBallBlur * 0.6f, baseReceiveSmashBallBlur * 0.6f * 0.5f)
		),
		new StrengthParameter(											// AiStrength.GIVE_UP_NOW
			baseMoveSpeed * 4,
			new RandomSeed<float>(0, 0),
			new RandomSeed<float>(baseServeTiming, 0),
			new RandomSeed<float>(baseServePower, 0),
			new Vector3(0.8f, 0f, 0.5f),
			0,
			new RandomSeed<float>(1.0f, 0),
			new Vector3(0.75f, 0, 0.5f),
			new RandomSeed<float>(baseReceiveTiming, 0),
			0,
			5,
			15,
			0,
			new RandomSeed<float>(baseReceiveSmashBallBlur * 0.5f, baseReceiveSmashBallBlur * 0.5f * 0.5f)
		)
	};

	/// <summary>
	/// Replaces the strength row when tactics are RALLY: no move delay, zero miss and smash
	/// chances, a zero receive target range and a zero blur seed, so receive targets get no random
	/// spread and RandomValue of the blur returns 0.
	/// </summary>
	[SerializeField]
	private StrengthParameter rallyParameter = new StrengthParameter(
			baseMoveSpeed * 4,
			new RandomSeed<float>(0, 0),
			new RandomSeed<float>(baseServeTiming, 0),
			new RandomSeed<float>(2.0f, 0),
			new Vector3(0, 0f, 0.5f),
			0,
			new RandomSeed<float>(1.0f, 0),
			new Vector3(0, 0, 0),
			new RandomSeed<float>(baseReceiveTiming, 0),
			0,
			0,
			0,
			0,
			new RandomSeed<float>(0, 0)
		);

	public enum PlaceType {
		BACK,
		FRONT,
		CENTER,
		LEFT,
		RIGHT
	}
	/// <summary>
	/// Order must match the rows of strengthParameterList, which Init indexes with the cast value.
	/// </summary>
	public enum AiStrength {
		NOOB,
		VERY_WEAK,
		WEAK,
		COMMON,
		STRONG,
		VERY_STRONG,
		EXPERT,
		MASTER,
		GOD,
		GIVE_UP_NOW,
	}

	/// <summary>
	/// One row per AiTacticsType in enum order. Arguments are chances out of 100 for edge, space
	/// and center serves, toss serve, then edge, space, center and diagonal receives. Init zeroes
	/// tossServePer unless the AI is NETWORK, so only network opponents roll the toss chance.
	/// RALLY's 100 for center receive makes that roll pass every time, since its space and diagonal
	/// rolls at 0 always fail first.
	/// </summary>
	[SerializeField]
	AiTacticsParameter[] aiTacticsParameterList = new AiTacticsParameter[] {
		new AiTacticsParameter(0, 0, 0, 50, 0, 0, 0, 0),				// 総合	AiTacticsType.BALANCE
		new AiTacticsParameter(10, 10, 0, 80, 10, 10, 0, 50),		// 攻撃	AiTacticsType.OFFENSIVE
		new AiTacticsParameter(0, 5, 10, 10, 0, 5, 10, 10),		// 防御	AiTacticsType.DEFENSE
		new AiTacticsParameter(10, 15, 5, 30, 10, 15, 5, 70),		// 技巧	AiTacticsType.TECHNIC
		new AiTacticsParameter(0, 0, 100, 0, 0, 0, 100, 0),		// ラリー	AiTacticsType.RALLY
	};

	/// <summary>
	/// Chances out of 100, each tested with IsPerCheck; 0 never passes and 100 always does.
	/// </summary>
	public struct AiTacticsParameter {
		public int aimEdgeServePer;
		public int aimSpaceServePer;
		public int aimCenterServePer;

		/// <summary>
		/// Chance of a toss serve; only the toss serve path uses the three serve aim chances above.
		/// </summary>
		public int tossServePer;

		public int aimEdgeReceivePer;
		public int aimSpaceReceivePer;
		public int aimCenterReceivePer;
		public int aimDiagonalReceivedPer;

		public AiTacticsParameter(int _aimEdgeServePer, int _aimSpaceServePer, int _aimCenterServePer, int _tossServePer,
			int _aimEdgeReceivePer, int _aimSpaceReceivePer, int _aimCenterReceivePer, int _aimDiagonalReceivedPer) {

			aimEdgeServePer = _aimEdgeServePer;
			aimSpaceServePer = _aimSpaceServePer;
			aimCenterServePer = _aimCenterServePer;

			tossServePer = _tossServePer;

			aimEdgeReceivePer = _aimEdgeReceivePer;
			aimCenterReceivePer = _aimCenterReceivePer;
			aimSpaceReceivePer = _aimSpaceReceivePer;
			aimDiagonalReceivedPer = _aimDiagonalReceivedPer;
		}
	}

	/// <summary>
	/// Per-strength tuning copied by value into the strengthParameter field, so Init and CpuAction
	/// can edit that copy without touching the serialized table.
	/// </summary>
	public struct StrengthParameter {
		/// <summary>
		/// A leg of length d advances moveTime by moveSpeed divided by d each second, or twice that
		/// when returning to standby from NONE or after an out ball.
		/// </summary>
		public float moveSpeed;
		/// <summary>
		/// Pause before a new leg starts moving, drawn by UpdateMoveData when it is asked to delay.
		/// </summary>
		public RandomSeed<float> moveDelayTime;
		/// <summary>
		/// Extra height above the serve point; the serve swing begins once the ball drops below
		/// servePoint.y plus this draw, clamped at zero.
		/// </summary>
		public RandomSeed<float> serveHeightTiming;
		/// <summary>
		/// Multiplier on the serve's z distance that gives serveSpeed; rescaled once by racket
		/// power on the first CpuAction call.
		/// </summary>
		public RandomSeed<float> serveSpeedSeed;
		/// <summary>
		/// Fractions of table size for random serve spread: x bounds the sideways offset, z the
		/// extra depth beyond three quarters of the table.
		/// </summary>
		public Vector3 serveTargetRange;
		public int serveMissPer;

		/// <summary>
		/// Like serveSpeedSeed but for receives, drawn in SeekReceiveSpeed.
		/// </summary>
		public RandomSeed<float> receiveSpeedSeed;
		/// <summary>
		/// Fractions of the player table's width and depth bounding the random receive target
		/// spread.
		/// </summary>
		public Vector3 receiveTargetRange;
		/// <summary>
		/// Drawn into receiveHeightTiming once the first bounce is predicted.
		/// </summary>
		public RandomSeed<float> receiveHeightTiming;
		public int receiveMissPer;
		/// <summary>
		/// Chance that returning a smash goes wide: the target is pushed a full table width past
		/// center instead of a quarter.
		/// </summary>
		public int smashBallReceiveMissPer;
		/// <summary>
		/// Chance, tried after smashMissPer fails, that smashState becomes CONFIRM.
		/// </summary>
		public int smashPer;
		/// <summary>
		/// Chance, tried first, that forces smashState to NOT.
		/// </summary>
		public int smashMissPer;
		/// <summary>
		/// Multiplier on the current target's x offset from center when returning a smash.
		/// </summary>
		public RandomSeed<float> receiveSmashBallBlur;

		public StrengthParameter(float _moveSpeed,
			RandomSeed<float> _moveDelayTime, RandomSeed<float> _serveHeightTiming, RandomSeed<float> _serveSpeedSeed, Vector3 _serveTargetRange,
			int _serveMissPer,
			RandomSeed<float> _receiveSpeedSeed, Vector3 _receiveTargetRange, RandomSeed<float> _receiveHeightTiming,
			int _receiveMissPer, int _smashBallReceiveMissPer, int _smashPer, int _smashMissPer,
			RandomSeed<float> _receiveSmashBallBlur
			) {

			moveSpeed = _moveSpeed;
			moveDelayTime = _moveDelayTime;

			serveSpeedSeed = _serveSpeedSeed;
			serveHeightTiming = _serveHeightTiming;
			serveTargetRange = _serveTargetRange;
			serveMissPer = _serveMissPer;

			receiveSpeedSeed = _receiveSpeedSeed;
			receiveTargetRange = _receiveTargetRange;
			receiveHeightTiming = _receiveHeightTiming;
			receiveMissPer = _receiveMissPer;

			smashBallReceiveMissPer = _smashBallReceiveMissPer;
			smashPer = _smashPer;
			smashMissPer = _smashMissPer;
			receiveSmashBallBlur = _receiveSmashBallBlur;
		}
	}

	public enum GIZMO_TYPE {
		WIRE_SPHERE,
		WIRE_CUBE,
		LINE
	}

	private readonly Dictionary<int, List<TargetPlace>> targetPlacePrevList = new Dictionary<int, List<TargetPlace>>();	// 前に狙った場所

	/// <summary>
	/// One flag per BallType so each prediction runs once per receive; entering PREPARE_RECEIVE
	/// clears them all.
	/// </summary>
	bool[] isSeekBallDropPos = new bool[4];
	/// <summary>
	/// Predicted positions per BallType, filled from CalcManager trajectory helpers.
	/// </summary>
	Vector3[] ballBoundPos = new Vector3[4];

	/// <summary>
	/// Current state; each transition in CpuAction and the Action methods is guarded by a
	/// comparison against it, so setup code runs once on entry rather than every frame.
	/// </summary>
	private ActionType actionType = ActionType.NONE;

	/// <summary>
	/// Pause after the racket reaches its serve spot before the toss or trigger phase; 0.4 seconds
	/// with no spread by default.
	/// </summary>
	[SerializeField]
	private RandomSeed<float> serveWaitSeed = new RandomSeed<float>(0.4f, 0);

	/// <summary>
	/// Racket data index, read from the racket on the first CpuAction call to look up its power.
	/// </summary>
	private int racketNo = -1;
	private int stageNo = -1;

	/// <summary>
	/// Two keys with flat tangents give an ease-in, ease-out from 0 to 1; every move evaluates it
	/// at moveTime clamped to 1, so moveTime acts as a leg's progress.
	/// </summary>
	private AnimationCurve moveAnimationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 1, 0, 0));
	private List<GIZMO_DATA> mGizmoPos = new List<GIZMO_DATA>();
	private bool isShowGizmo = true;
	
	/// <summary>
	/// Sets strength, tactics and parameters and makes CpuAction's one-time measuring run again on
	/// its next call. It must run before CpuAction, which returns at once until isInit is set.
	/// Because the strength row is copied afresh here, the racket-power scaling CpuAction applies
	/// later happens once per Init rather than stacking.
	/// </summary>
	public void Init(BoxCollider[] _boxColliderList, AiStrength _strength = AiStrength.NOOB, AiType _aiType = AiType.NORMAL, AiTacticsType _aiTacticsType = AiTacticsType.BALANCE) {
		if(IS_SHOW_DEBGU_LOG) {
			Debug.Log("stren:" + _strength);
		}

		isInitData = false;
		isInit = true;

		if(_aiType == AiType.NETWORK) {

			// Rival win ratio as a float; with no games played this is 0/0, a NaN that fails every
			// comparison, but battleWin <= 10 in the next test still selects COMMON.
			float winRate = (float)SingletonCustom<NiftyNetwork>.Instance.rivalData.battleWin / (SingletonCustom<NiftyNetwork>.Instance.rivalData.battleWin + SingletonCustom<NiftyNetwork>.Instance.rivalData.battleLose);
			
			// Branches are tested top to bottom and the first match wins; each Random.Range(0,
			// 100) == n test is a one-in-100 chance. Example: 30 wins and 10 losses give 0.75; the
			// first branch passes only on its 1% roll, EXPERT needs 40 wins or another 1% roll,
			// and VERY_STRONG then matches because 30 >= 20.
			if( winRate <= 0.2f || SingletonCustom<NiftyNetwork>.Instance.rivalData.battleWin <= 10 || UnityEngine.Random.Range(0, 100) == 20 ) {
				aiStrength = AiStrength.COMMON;
			}
			else if( winRate <= 0.5f && UnityEngine.Random.Range(0, 100) == 20 ) {
				aiStrength = AiStrength.WEAK;
			}
			else if( winRate >= 0.9f && ( 100 <= SingletonCustom<NiftyNetwork>.Instance.rivalData.battleWin || UnityEngine.Random.Range(0, 100) == 10 ) ) {
				aiStrength = AiStrength.GIVE_UP_NOW;
			}
			else if( winRate >= 0.85f && ( 80 <= SingletonCustom<NiftyNetwork>.Instance.rivalData.battleWin || UnityEngine.Random.Range(0, 100) == 10 ) ) {
				aiStrength = AiStrength.GOD;
			}
			else if( winRate >= 0.8f && ( 70 <= SingletonCustom<NiftyNetwork>.Instance.rivalData.battleWin || UnityEngine.Random.Range(0, 100) == 15 ) ) {
				aiStrength = AiStrength.MASTER;
			}
			else if( winRate >= 0.75f && ( 40 <= SingletonCustom<NiftyNetwork>.Instance.rivalData.battleWin || UnityEngine.Random.Range(0, 100) == 15 ) ) {
				aiStrength = AiStrength.EXPERT;
			}
			else if( winRate >= 0.7f && ( 20 <= SingletonCustom<NiftyNetwork>.Instance.rivalData.battleWin || UnityEngine.Random.Range(0, 100) == 20 ) ) {
				aiStrength = AiStrength.VERY_STRONG;
			}
			else if(winRate >= 0.65f && 15 <= SingletonCustom<NiftyNetwork>.Instance.rivalData.battleWin ) {
				aiStrength = AiStrength.STRONG;
			}	
			else if( winRate >= 0.5f && 10 <=  SingletonCustom<NiftyNetwork>.Instance.rivalData.battleWin ) {
				aiStrength = AiStrength.COMMON;
			}
			else if(winRate >= 0.4f ) {
				aiStrength = AiStrength.WEAK;
			}
			else {
				aiStrength = AiStrength.VERY_WEAK;
			}

		}
		else {
			aiStrength = _strength;
		}

		aiTacticsType = _aiTacticsType;
		aiType = _aiType;


		// RALLY ignores the chosen strength and takes rallyParameter.
		if(_aiTacticsType == AiTacticsType.RALLY) {
			strengthParameter = rallyParameter;
		}
		else {
			strengthParameter = strengthParameterList[(int)aiStrength];
		}
		aiTacticsParameter = aiTacticsParameterList[(int)aiTacticsType];

		// Only network opponents keep the toss-serve chance. They instead get half the move delay,
		// zero serve, smash and receive miss chances, a fixed serve height timing, blur times
		// 0.75, and serve and receive target ranges shrunk to 80% in x and z.
		if(aiType != AiType.NETWORK) {
			aiTacticsParameter.tossServePer = 0;
		}
		else {
			strengthParameter.moveDelayTime.baseValue *= 0.5f;
			strengthParameter.moveDelayTime.flucValue *= 0.5f;
		
			strengthParameter.serveMissPer = 0;
			strengthParameter.serveHeightTiming.flucValue = 0;
			strengthParameter.serveTargetRange.x *= 0.8f;
			strengthParameter.serveTargetRange.z *= 0.8f;

			strengthParameter.smashMissPer = 0;
			strengthParameter.receiveMissPer = 0;
			strengthParameter.receiveSmashBallBlur.baseValue *= 0.75f;
			strengthParameter.receiveSmashBallBlur.flucValue *= 0.75f;
			strengthParameter.receiveTargetRange.x *= 0.8f;
			strengthParameter.receiveTargetRange.z *= 0.8f;
		}

		// Lowers the serve speed base by half its spread and removes the spread: NOOB's (0.9, 0.3)
		// becomes a fixed 0.75. BOSS and NETWORK are different aiType values, so this never
		// combines with the network block above.
		if(_aiType == AiType.BOSS) {
			strengthParameter.serveSpeedSeed.baseValue -= strengthParameter.serveSpeedSeed.flucValue * 0.5f;
			strengthParameter.serveSpeedSeed.flucValue = 0;
			strengthParameter.serveMissPer = 0;
		}

		// All move-rate code reads this field, not strengthParameter.moveSpeed.
		moveSpeed = strengthParameter.moveSpeed;

		// A null list keeps the previous colliders; CpuAction reads entries 0 and 1 on its first
		// call, so they must be set by then.
		if(_boxColliderList != null) {
			deskColliderList = _boxColliderList;
		}
	}

	private int[] loopCnt = new int[20];

	/// <summary>
	/// isInit gates CpuAction entirely; isInitData gates its one-time measuring block and is
	/// cleared by each Init.
	/// </summary>
	private bool isInitData = false;
	private bool isInit = false;
	/// <summary>
	/// World point the racket returns to between plays: its starting local position at standard
	/// height, converted to world space, with z reduced by 0.75 or 0.5 and x centered on the CPU
	/// net point.
	/// </summary>
	private Vector3 standbyPos = Vector3.zero;
	int layerBackUp = 0;



	private AiTacticsParameter aiTacticsParameter;
	private StrengthParameter strengthParameter;
	private AiType aiType = AiType.NORMAL;
	private AiTacticsType aiTacticsType = AiTacticsType.BALANCE;
	private AiStrength aiStrength = AiStrength.NOOB;

	/// <summary>
	/// Runs one frame of the AI and returns smashState as an int. It first picks a state from the
	/// ball and serve flags in priority order: rally over (two bounces, or ball 0.3 below the CPU
	/// net height) goes to NONE; a player serve not yet bound goes to BEFORE_SERVE_RECEIVE; its own
	/// serve goes to SERVE; a bound serve or receive-enabled racket may go to PREPARE_RECEIVE. It
	/// then runs the current state's method and clamps the racket's height and z.
	/// </summary>
	public int CpuAction(Racket _racket, Rigidbody _ball, int _boundCnt, bool _isReceiveEnable, float _standardPosY, Racket _playerRacket,bool _isServeBind, Transform _servePoint, bool _isSmashBall = false) {

		// Until Init runs nothing moves and the current smash decision is returned.
		if(!isInit) return (int)smashState;

		// 初期化処理
		if(!isInitData) {
			// Set first so the measuring below happens once per Init.
			isInitData = true;

			racketNo = _racket.SelectNo;

			// Racket power p is softened toward 1: below 1 half the shortfall counts, above 1 a
			// quarter of the surplus, so p = 0.8 gives 0.9 and p = 1.2 gives 1.05.
			float power = 1.0f;
			if(GameDataParams.GetRacketData(racketNo).power[_racket.ColorNo] < 1.0f) {
				power -= (1.0f - GameDataParams.GetRacketData(racketNo).power[_racket.ColorNo]) * 0.5f;
			}
			else {
				power -= (1.0f - GameDataParams.GetRacketData(racketNo).power[_racket.ColorNo]) * 0.25f;
			}

			// Speeds are scaled by 0.7 divided by that power, so 0.9 multiplies them by about 0.78
			// and 1.05 by about 0.67; fluc is scaled alike so the spread stays in proportion.
			strengthParameter.serveSpeedSeed.baseValue *= (baseReceivePower / power);
			strengthParameter.serveSpeedSeed.flucValue *= (baseReceivePower / power);

			strengthParameter.receiveSpeedSeed.baseValue *= (baseReceivePower / power);
			strengthParameter.receiveSpeedSeed.flucValue *= (baseReceivePower / power);

			// Both standby points start from the racket's local position with y forced to the
			// standard height, then move into world space through the racket's parent.
			standbyPos = baseServeStandbyPos = _racket.transform.localPosition;
			baseServeStandbyPos.y = standbyPos.y = _standardPosY;

			standbyPos = _racket.transform.parent.TransformPoint(standbyPos);
			baseServeStandbyPos = serveStandbyPos = _racket.transform.parent.TransformPoint(baseServeStandbyPos);

			// Grip height decides the z offset: 0.75 when it equals the shake-hand height
			// constant, 0.5 otherwise.
			if(_standardPosY == Racket.POS_DEF_Y_SHAKE_HAND) {
				standbyPos.z -= 0.75f;
				if(IS_SHOW_DEBGU_LOG) {
					Debug.Log("シェイクハンドの場合");
				}
			}
			else {
				standbyPos.z -= 0.5f;
				if(IS_SHOW_DEBGU_LOG) {
					Debug.Log("ペンホルダーの場合");
				}
			}

			// Each side's net point comes from its table collider, once per Init.
			netPos[CPU_NO] = deskColliderList[CPU_NO].transform.position;
			netPos[CPU_NO].x += deskColliderList[CPU_NO].center.x;
			netPos[CPU_NO].y += deskColliderList[CPU_NO].size.y - 0.1f;
			// Standby and both serve spots are centered on the CPU net point's x.
			standbyPos.x = baseServeStandbyPos.x = serveStandbyPos.x = netPos[CPU_NO].x;

			netPos[PLAYER_NO] = deskColliderList[PLAYER_NO].transform.position;
			netPos[PLAYER_NO].x += deskColliderList[PLAYER_NO].center.x;
			netPos[PLAYER_NO].y += deskColliderList[PLAYER_NO].size.y - 0.1f;
		}
		// 初期化処理おわり

		if(_boundCnt >= 2 || _ball.transform.position.y < netPos[CPU_NO].y - 0.3f) {
			// Entered when two bounces have happened or the ball is 0.3 below CPU net height; the
			// state change runs once, restarting the leg from the current position with a fixed
			// 0.5-second pause before the return to standby.
			if(actionType != ActionType.NONE) {
				actionType = ActionType.NONE;
				UpdateMoveData(_racket.transform.position);
				moveDelayTime = 0.5f;
				if(IS_SHOW_DEBGU_LOG) {
					Debug.Log("動作を停止");
				}
				mGizmoPos.Clear();
			}
		}

		else if(_playerRacket.IsServe && !_isServeBind) {
				// While the player serves and the serve is not yet bound, the racket goes back to
				// standby.
				if(actionType != ActionType.BEFORE_SERVE_RECEIVE) {
					actionType = ActionType.BEFORE_SERVE_RECEIVE;
					if(IS_SHOW_DEBGU_LOG) {
						Debug.Log("サーブレシーブ動作に移行する");
					}
					mGizmoPos.Clear();
					UpdateMoveData(_racket.transform.position);
				}
		}
		else if(_racket.IsServe) {
			// Serve setup runs once on entering SERVE and fixes the spot, target, speed, trigger
			// height and follow-through point.
			if(actionType != ActionType.SERVE) {
				mGizmoPos.Clear();
				actionType = ActionType.SERVE;

				// Always false for non-network opponents, since Init zeroes tossServePer.
				isTossServe = IsPerCheck(aiTacticsParameter.tossServePer);
				if(isTossServe) {
					serveStandbyPos = baseServeStandbyPos;
					// Toss serves start anywhere within 40% of the CPU table's width either side
					// of its center.
					serveStandbyPos.x += Random.Range(-deskColliderList[CPU_NO].size.x * 0.4f, deskColliderList[CPU_NO].size.x * 0.4f);

					serveTargetPos = netPos[PLAYER_NO];

					// Aim rolls are tried in the order space, edge, center; the first that passes
					// sets x, and if none pass x gets a random spread. Space aims 40% of the width
					// toward the side of the player table's center opposite the player racket.
					if(IsPerCheck(aiTacticsParameter.aimSpaceServePer)) {
						serveTargetPos.x += (deskColliderList[PLAYER_NO].size.x * 0.4f) * Mathf.Sign(deskColliderList[PLAYER_NO].transform.position.x - _playerRacket.transform.position.x);
						if(IS_SHOW_DEBGU_LOG) {
							Debug.Log("サーブでスペースを狙う");
						}
					}
					else if(IsPerCheck(aiTacticsParameter.aimEdgeServePer)) {
						// Edge aims 40% of the width to the side opposite the serve spot's offset
						// from center; Mathf.Sign returns 1 for zero, so a centered spot aims
						// toward +x.
						serveTargetPos.x += (deskColliderList[PLAYER_NO].size.x * 0.4f) * Mathf.Sign(standbyPos.x - serveStandbyPos.x);
						if(IS_SHOW_DEBGU_LOG) {
							Debug.Log("エッジサーブを狙う");
						}
					}
					else if(IsPerCheck(aiTacticsParameter.aimCenterServePer)) {
						serveTargetPos.x = deskColliderList[PLAYER_NO].transform.position.x;
						if(IS_SHOW_DEBGU_LOG) {
							Debug.Log("サーブで中央を狙う");
						}
					}
					else {
						// Spread is half of serveTargetRange.x times the width either way: NOOB's
						// 0.2 on a width of 1.5 gives plus or minus 0.15.
						serveTargetPos.x += Random.Range(-(deskColliderList[PLAYER_NO].size.x * strengthParameter.serveTargetRange.x * 0.5f), deskColliderList[PLAYER_NO].size.x * strengthParameter.serveTargetRange.x * 0.5f);
					}

					// Depth is 75% of the player table's z size from the net point, plus up to a
					// further 75% times serveTargetRange.z.
					serveTargetPos.z -= ((deskColliderList[PLAYER_NO].size.z) * 0.75f + Random.Range(0, (deskColliderList[PLAYER_NO].size.z * strengthParameter.serveTargetRange.z * 0.75f)));

					// Serve speed grows with the z distance to cover, so a farther target gives a
					// faster swing.
					serveSpeed = RandomValue(strengthParameter.serveSpeedSeed) * Mathf.Abs(serveTargetPos.z - serveStandbyPos.z) * DISTANCE_MAGNITUDE_CORR;
				}
				else {
					// Plain serve: the spot shifts in z by a quarter of a serve approach draw.
					serveStandbyPos = baseServeStandbyPos;
					serveStandbyPos.z += RandomValue(aiParameter.serveApproachDistanceSeed) * 0.25f;

					// Bounds of the x range both tables share: the larger of their lower edges and
					// the smaller of their upper edges, each net x minus or plus half the width;
					// the spot starts at the midpoint.
					float rightPos = Mathf.Max((netPos[PLAYER_NO].x - deskColliderList[PLAYER_NO].size.x * 0.5f), (netPos[CPU_NO].x - deskColliderList[CPU_NO].size.x * 0.5f));
					float leftPos = Mathf.Min((netPos[PLAYER_NO].x + deskColliderList[PLAYER_NO].size.x * 0.5f), (netPos[CPU_NO].x + deskColliderList[CPU_NO].size.x * 0.5f));

					serveStandbyPos.x = rightPos + (leftPos - rightPos) * 0.5f;
					// Spread is half of serveTargetRange.x times that shared width either way.
					serveStandbyPos.x += Random.Range(-((leftPos - rightPos) * strengthParameter.serveTargetRange.x * 0.5f), (leftPos - rightPos) * strengthParameter.serveTargetRange.x * 0.5f);

					serveTargetPos = serveStandbyPos;
					serveTargetPos.y = netPos[PLAYER_NO].y;
					// The plain serve targets straight ahead: the spot's x, player net height, and
					// z measured from the player table's own position.
					serveTargetPos.z = deskColliderList[PLAYER_NO].transform.position.z - ((deskColliderList[PLAYER_NO].size.z) * 0.75f + Random.Range(0, (deskColliderList[PLAYER_NO].size.z * strengthParameter.serveTargetRange.z * 0.75f)));
					// Half the toss serve's speed for the same distance.
					serveSpeed = RandomValue(strengthParameter.serveSpeedSeed) * Mathf.Abs(serveTargetPos.z - serveStandbyPos.z) * DISTANCE_MAGNITUDE_CORR * 0.5f;

				}

				// Clamped at zero so the trigger height is never below the serve point.
				serveHeightTiming = Mathf.Max(RandomValue(strengthParameter.serveHeightTiming), 0);
				// Follow-through point: a serve swing draw along the direction from spot to
				// target.
				serveAfterPos = serveStandbyPos + (serveTargetPos - serveStandbyPos).normalized * RandomValue(aiParameter.serveSwingDistanceSeed);

				// A plain serve steps back now, opposite the follow-through, by an approach draw,
				// so the swing runs from behind the spot through it; a toss serve makes the same
				// step after the toss.
				if(!isTossServe) {
					serveStandbyPos += (serveStandbyPos - serveAfterPos).normalized * RandomValue(aiParameter.serveApproachDistanceSeed);
				}

				// Timers and flags for ActionServe's phases are reset so each serve starts by
				// walking to the spot.
				serveWait = RandomValue(serveWaitSeed);
				serveShotWait = 0;

				isCanServe = false;
				isServeStandby = false;

				UpdateMoveData(_racket.transform.position);

				if(IS_SHOW_DEBGU_LOG) {
					Debug.Log("サーブ動作に移行する");
				}
			}
		}
		else if(_isServeBind || _racket.IsReceiveEnable) {
			// Entry into receive preparation needs the racket to be receive-enabled, not already
			// preparing or receiving, and the player neither tossing nor serving; _isServeBind
			// alone reaches this branch but changes nothing.
			if(_racket.IsReceiveEnable && actionType != ActionType.PREPARE_RECEIVE && actionType != ActionType.RECEIVE && !_playerRacket.IsToss && !_playerRacket.IsServe) {
				mGizmoPos.Clear();
				actionType = ActionType.PREPARE_RECEIVE;

				// All prediction flags are cleared so each stage is predicted afresh; the first
				// prediction waits the racket's REVERBERATION_TIME.
				for(int i = 0; i < isSeekBallDropPos.Length; i++) {
					isSeekBallDropPos[i] = false;
				}
				seekBallDropPosInterval = _racket.REVERBERATION_TIME;
				afterReceiveInterval = _racket.REVERBERATION_TIME;
				isOutBall = false;
				isReceiveShot = false;

				// Whether the incoming ball is a smash is latched here for the whole receive.
				isSmashBall = _isSmashBall;

				if(IS_SHOW_DEBGU_LOG) {
					Debug.Log("レシーブ動作に移行する");
				}
			}
		}

		// Each state method moves the racket and may change actionType; a new state's method first
		// runs on the next call.
		switch(actionType) {
			case ActionType.NONE:
				if(moveDelayTime <= 0) {
					// Returning from NONE uses double move speed: at speed 1.5 with 0.6 to go,
					// progress grows 5 per second and the return takes 0.2 seconds. If start and
					// goal coincide, the float division gives infinity and Mathf.Min holds
					// progress at 1.
					moveTime += Time.deltaTime * ((moveSpeed * 2.0f) / (moveStartPos - standbyPos).magnitude);

					moveTimeTemp = moveAnimationCurve.Evaluate(Mathf.Min(moveTime, 1.0f));
					_racket.transform.SetPosition(
						Mathf.Lerp(moveStartPos.x, standbyPos.x, moveTimeTemp),
						Mathf.Lerp(moveStartPos.y, standbyPos.y, moveTimeTemp),
						Mathf.Lerp(moveStartPos.z, standbyPos.z, moveTimeTemp)
					);
				}
				else {
					moveDelayTime -= Time.deltaTime;
				}
				break;
			case ActionType.SERVE:
				ActionServe(_racket, _ball, _servePoint);
				break;
			case ActionType.AFTER_SERVE:
				ActionAfterServe(_racket);
				break;
			case ActionType.PREPARE_RECEIVE:
				ActionPrepareReceive(_racket, _playerRacket, _ball, _servePoint, _boundCnt, _isServeBind);
				break;
			case ActionType.RECEIVE:
				ActionReceive(_racket, _playerRacket, _ball, _servePoint, _boundCnt, _isServeBind);
				break;
			case ActionType.SOON_AFTER_RECEIVE:
				ActionSoonAfterReceive(_racket);
				break;
			case ActionType.AFTER_RECEIVE:
				ActionAfterReceive(_racket);
				break;
			case ActionType.BEFORE_SERVE_RECEIVE:
				ActionBeforeServeReceive(_racket);
				break;

		}

		// Clamp with the value as its own upper bound acts as a floor: the racket never goes below
		// standard height locally, nor in world z below 0.2 past the CPU net point.
		_racket.transform.SetLocalPositionY(Mathf.Clamp(_racket.transform.localPosition.y, _standardPosY, _racket.transform.localPosition.y));
		_racket.transform.SetPositionZ(Mathf.Clamp(_racket.transform.position.z, netPos[CPU_NO].z + 0.2f, _racket.transform.position.z));

		return (int)smashState;
	}

	private Vector3 PosCorrByRacketSize(Vector3 _pos) {

		return _pos;
	}

	/// <summary>
	/// Serve in three phases driven by isServeStandby and isCanServe: walk to serveStandbyPos and
	/// count down serveWait there; after a toss, step back during serveShotWait; then, once the
	/// ball falls below the trigger height, swing toward serveAfterPos until the racket stops
	/// serving, which hands over to AFTER_SERVE.
	/// </summary>
	private void ActionServe(Racket _racket, Rigidbody _ball, Transform _servePoint) {
		if(isCanServe) {
			moveTime += Time.deltaTime * serveSpeed;

			moveTimeTemp = moveAnimationCurve.Evaluate(Mathf.Min(moveTime, 1.0f));
			_racket.transform.SetPosition(
				Mathf.Lerp(moveStartPos.x, serveAfterPos.x, moveTimeTemp),
				Mathf.Lerp(moveStartPos.y, serveAfterPos.y, moveTimeTemp),
				Mathf.Lerp(moveStartPos.z, serveAfterPos.z, moveTimeTemp)
			);

			// IsServe turning false ends the swing; the follow-through restarts from the current
			// position at 0.1 progress, aimed along the ball-to-target direction at standby
			// height.
			if(!_racket.IsServe) {
				if(actionType != ActionType.AFTER_SERVE) {
					actionType = ActionType.AFTER_SERVE;

					UpdateMoveData(_racket.transform.position);

					moveTime = 0.1f;
					serveAfterPos = _racket.transform.position + (serveTargetPos - _ball.transform.position).normalized * RandomValue(aiParameter.serveSwingDistanceSeed);
					serveAfterPos.y = standbyPos.y;

					serveSpeed /= ((CalcManager.Length(_racket.transform.position, serveAfterPos) / CalcManager.Length(moveStartPos, serveAfterPos)));
					if(IS_SHOW_DEBGU_LOG) {
						Debug.Log("サーブ後動作に移行する");
					}
				}
			}
		}
		else {
			if(isServeStandby) {
				if(serveShotWait <= 0) {
					if(!isCanServe) {
						// Trigger height is servePoint.y plus serveHeightTiming; the swing begins
						// on the first frame the ball is below it.
						if(_ball.transform.position.y < _servePoint.position.y + serveHeightTiming) {
							isCanServe = true;
							UpdateMoveData(_racket.transform.position);
						}
					}
				}
				else {
					serveShotWait -= Time.deltaTime;
					// Progress is tied to the timer: 0.4 seconds left gives 0.2, and it reaches 1
					// as the timer hits 0, bringing the racket to the stepped-back spot.
					moveTime = 1.0f - Mathf.Clamp(serveShotWait / 0.5f, 0, 1.0f);

					moveTimeTemp = moveAnimationCurve.Evaluate(Mathf.Min(moveTime, 1.0f));
					_racket.transform.SetPosition(
						Mathf.Lerp(moveStartPos.x, serveStandbyPos.x, moveTimeTemp),
						Mathf.Lerp(moveStartPos.y, serveStandbyPos.y, moveTimeTemp),
						Mathf.Lerp(moveStartPos.z, serveStandbyPos.z, moveTimeTemp)
					);
				}
			}
			else {
				// Arrival within 0.2 starts the serveWait countdown; the walk below keeps running
				// meanwhile.
				if(CalcManager.Length(serveStandbyPos, _racket.transform.position) <= MOVE_CHECK_PRECISION) {
					if(serveWait <= 0) {
						// A toss serve tosses, then moves the spot back by an approach draw
						// opposite the follow-through and allows 0.4 seconds to get there.
						if(isTossServe) {
							_racket.Toss();
							serveShotWait = 0.4f;
							serveStandbyPos += (serveStandbyPos - serveAfterPos).normalized * RandomValue(aiParameter.serveApproachDistanceSeed);
						}
						isServeStandby = true;
						isCanServe = false;
						UpdateMoveData(_racket.transform.position);
					}
					else {
						serveWait -= Time.deltaTime;
					}
				}

				// Walking to the spot uses standbyPos.y for height, not the spot's own y.
				moveTime += Time.deltaTime * (moveSpeed / (moveStartPos - serveStandbyPos).magnitude);
				moveTimeTemp = moveAnimationCurve.Evaluate(Mathf.Min(moveTime, 1.0f));
				_racket.transform.SetPosition(
					Mathf.Lerp(moveStartPos.x, serveStandbyPos.x, moveTimeTemp),
					Mathf.Lerp(moveStartPos.y, standbyPos.y, moveTimeTemp),
					Mathf.Lerp(moveStartPos.z, serveStandbyPos.z, moveTimeTemp)
				);
			}
		}
	}

	/// <summary>
	/// Follow-through toward serveAfterPos at serveSpeed; the state lasts until CpuAction's checks
	/// choose another.
	/// </summary>
	private void ActionAfterServe(Racket _racket) {
		moveTime += Time.deltaTime * serveSpeed;
		moveTimeTemp = moveAnimationCurve.Evaluate(Mathf.Min(moveTime, 1.0f));
		_racket.transform.SetPosition(
			Mathf.Lerp(moveStartPos.x, serveAfterPos.x, moveTimeTemp),
			Mathf.Lerp(moveStartPos.y, standbyPos.y, moveTimeTemp),
			Mathf.Lerp(moveStartPos.z, serveAfterPos.z, moveTimeTemp)
		);
	}

	/// <summary>
	/// Set when a prediction shows the ball out or in the net; the receive methods then only return
	/// to standby.
	/// </summary>
	private bool isOutBall = false;
	/// <summary>
	/// True once a receive swing has started, switching ActionReceive from positioning to swinging.
	/// </summary>
	private bool isReceiveShot = false;

	private float ballTopPosY = 0;
	private float afterReceiveInterval = 0;



	/// <summary>
	/// Predicts where the ball will come and moves there before swinging. With no bounce yet and
	/// after the reverberation delay, a bound serve is predicted down to CPU net height; an out
	/// landing sets isOutBall, otherwise a target is chosen and a standby point sought. Once the
	/// ball is 0.02 past the CPU net z the standby point is predicted again, and the state moves to
	/// RECEIVE through a hit check while moving or on reaching standby.
	/// </summary>
	private void ActionPrepareReceive(Racket _racket, Racket _playerRacket, Rigidbody _ball, Transform _servePoint, int _boundCnt, bool _isServeBind) {
		if(isOutBall) {
			if(moveDelayTime <= 0) {
				moveTime += Time.deltaTime * ((moveSpeed * 2.0f) / (moveStartPos - standbyPos).magnitude);

				moveTimeTemp = moveAnimationCurve.Evaluate(Mathf.Min(moveTime, 1.0f));
				_racket.transform.SetPosition(
					Mathf.Lerp(moveStartPos.x, standbyPos.x, moveTimeTemp),
					Mathf.Lerp(moveStartPos.y, standbyPos.y, moveTimeTemp),
					Mathf.Lerp(moveStartPos.z, standbyPos.z, moveTimeTemp)
				);
			}
			else {
				moveDelayTime -= Time.deltaTime;
			}
		}
		else  {
			// The first prediction needs no bounce yet; once it is done, or any bounce is counted,
			// the else branch takes over.
			if(_boundCnt == 0 && !isSeekBallDropPos[(int)BallType.SERVE]) {
				if(seekBallDropPosInterval > 0) {
					seekBallDropPosInterval -= Time.deltaTime;
				}
				else {
					// Without a bound serve nothing is predicted, so the flag stays false and this
					// check repeats each frame.
					if(_isServeBind) {
						// Where the current trajectory drops to CPU net height under gravity.
						ballBoundPos[(int)BallType.SERVE] = CalcManager.GetVelocityFallPositionY(_ball.velocity, _ball.transform.position, netPos[CPU_NO].y, Physics.gravity.y,true);	

						// An out landing sends the racket home after a random 0.25 to 0.75 second
						// pause.
						if(CheckOutBall(ballBoundPos[(int)BallType.SERVE])) {
							if(IS_SHOW_DEBGU_LOG) {
								Debug.Log("プレイヤーのボールがアウトボール");
							}
							Debug.Log("プレイヤーのボールがアウトボール : " + ballBoundPos[(int)BallType.SERVE]);
							isOutBall = true;

							AddGizmoPos(_ball.transform.position, ColorPalet.red, GIZMO_TYPE.WIRE_SPHERE, 0.2f);

							UpdateMoveData(_racket.transform.position);
							moveDelayTime = UnityEngine.Random.Range(0.25f, 0.75f);
						}
						else {
							// Receive aims are tried in the order space, diagonal, center, edge,
							// each its own roll; if none passes x gets a random spread.
							receiveTargetPos = netPos[PLAYER_NO];

							if(IsPerCheck(aiTacticsParameter.aimSpaceReceivePer)) {
								receiveTargetPos.x += (deskColliderList[PLAYER_NO].size.x * 0.4f) * Mathf.Sign(deskColliderList[PLAYER_NO].transform.position.x - _playerRacket.transform.position.x);
								if(IS_SHOW_DEBGU_LOG) {
									Debug.Log("レシーブでスペースを狙う");
								}
							}
							else if(IsPerCheck(aiTacticsParameter.aimDiagonalReceivedPer) && Mathf.Abs(ballBoundPos[(int)BallType.SERVE].x - netPos[CPU_NO].x) >= deskColliderList[CPU_NO].size.x * 0.25f) {
								if(IS_SHOW_DEBGU_LOG) {
									Debug.Log("対角線レシーブを狙う");
								}
								// Diagonal aims at the mirror of the landing point: landing 0.3
								// right of a 1.5-wide CPU table's center is 0.4 of its half width,
								// so the target moves 0.4 of the player table's half width the
								// other way. It needs the landing at least a quarter width off
								// center.
								receiveTargetPos.x -= (deskColliderList[PLAYER_NO].size.x * 0.5f) * ((ballBoundPos[(int)BallType.SERVE].x - netPos[CPU_NO].x) / (deskColliderList[CPU_NO].size.x * 0.5f));
							}
							else if(IsPerCheck(aiTacticsParameter.aimCenterReceivePer)) {
								receiveTargetPos.x = deskColliderList[PLAYER_NO].transform.position.x;

								if(IS_SHOW_DEBGU_LOG) {
									Debug.Log("レシーブで中央を狙う");
								}
							}
							else if(IsPerCheck(aiTacticsParameter.aimEdgeReceivePer)) {
								// Edge aims 45% of the width to the side opposite the serve spot's
								// offset from center.
								receiveTargetPos.x += (deskColliderList[PLAYER_NO].size.x * 0.45f) * Mathf.Sign(standbyPos.x - serveStandbyPos.x);

								if(IS_SHOW_DEBGU_LOG) {
									Debug.Log("レシーブでエッジを狙う");
								}
							}
							else {
								receiveTargetPos.x += Random.Range(-(deskColliderList[PLAYER_NO].size.x * strengthParameter.receiveTargetRange.x * 0.5f), deskColliderList[PLAYER_NO].size.x * strengthParameter.receiveTargetRange.x * 0.5f);
							}

							// Depth takes a fresh center roll: passing gives exactly half the
							// player table's depth, failing adds up to half of it times
							// receiveTargetRange.z more.
							if(IsPerCheck(aiTacticsParameter.aimCenterReceivePer)) {
								receiveTargetPos.z -= deskColliderList[PLAYER_NO].size.z * 0.5f;
							}
							else {
								receiveTargetPos.z -= ((deskColliderList[PLAYER_NO].size.z * 0.5f) + Random.Range(0, (deskColliderList[PLAYER_NO].size.z * strengthParameter.receiveTargetRange.z * 0.5f)));
							}

							// RALLY shifts every receive target 20% of the width toward +x.
							if(aiTacticsType == AiTacticsType.RALLY) {
								receiveTargetPos.x += deskColliderList[PLAYER_NO].size.x * 0.2f;
							}


							// A ball whose top reaches 2 above net height is met further along its
							// path, offset by its velocity times 0.1 times 2.
							if(CheckMissBall(_ball, 2f)) {
								receiveStandbyPos = SeekReceiveStandbyPos(_racket, _ball, ballBoundPos[(int)BallType.SERVE] + _ball.velocity * BALL_MAGNITUDE_CORR * 2f, receiveTargetPos);

								if(IS_SHOW_DEBGU_LOG) {
									Debug.Log("ミスボールレシーブ");
								}
							}
							else {
								receiveStandbyPos = SeekReceiveStandbyPos(_racket, _ball, ballBoundPos[(int)BallType.SERVE], receiveTargetPos);
							}

							AddGizmoPos(receiveTargetPos, ColorPalet.green, GIZMO_TYPE.WIRE_SPHERE, 0.1f);
							AddGizmoPos(receiveStandbyPos, ColorPalet.blue, GIZMO_TYPE.WIRE_CUBE, 0.1f);
						}



						// The pause is rolled here, so even an out ball's return begins after it.
						UpdateMoveData(_racket.transform.position, true);
						isSeekBallDropPos[(int)BallType.SERVE] = true;
					}
				}
			}
			else {
				// Predicts again once the ball is 0.02 past the CPU net z, keeping the target from
				// the first prediction.
				if(!isSeekBallDropPos[(int)BallType.NET_NEAR_POS]) {
					if(_ball.transform.position.z > netPos[CPU_NO].z + 0.02f) {
						ballBoundPos[(int)BallType.NET_NEAR_POS] = CalcManager.GetVelocityFallPositionY(_ball.velocity, _ball.transform.position, netPos[CPU_NO].y, Physics.gravity.y, true);

						if(CheckMissBall(_ball, 2f)) {
							receiveStandbyPos = SeekReceiveStandbyPos(_racket, _ball, ballBoundPos[(int)BallType.NET_NEAR_POS] + _ball.velocity * BALL_MAGNITUDE_CORR * 2f, receiveTargetPos);

							if(IS_SHOW_DEBGU_LOG) {
								Debug.Log("ミスボールレシーブ");
							}
						}
						else {
							receiveStandbyPos = SeekReceiveStandbyPos(_racket, _ball, ballBoundPos[(int)BallType.NET_NEAR_POS], receiveTargetPos);
						}
						AddGizmoPos(receiveStandbyPos, ColorPalet.lightblue, GIZMO_TYPE.WIRE_CUBE, 0.125f);


						UpdateMoveData(_racket.transform.position, true);

						if(IS_SHOW_DEBGU_LOG) {
							Debug.Log("ボールがネットを超えた場合");
						}

						isSeekBallDropPos[(int)BallType.NET_NEAR_POS] = true;
					}
				}


				// A hit check while moving takes priority over arriving at standby.
				if(CheckReceiveWhileMoving(_racket, _ball, _boundCnt)) {
					if(IS_SHOW_DEBGU_LOG) {
						Debug.Log("移動中にレシーブ");

					}
					actionType = ActionType.RECEIVE;

					UpdateMoveData(_racket.transform.position, false);

					// The smash decision is checked in order: the miss roll first, then the smash
					// roll. A roll of smashMissPer forces no smash even when smashPer would have
					// passed.
					if(IsPerCheck(strengthParameter.smashMissPer)) {
						smashState = Racket.SmashState.NOT;
					}
					else if(IsPerCheck(strengthParameter.smashPer)) {
						smashState = Racket.SmashState.CONFIRM;
					}
					else {
						smashState = Racket.SmashState.DEFAULT;
					}

					isReceiveShot = true;
					hitAreaData = _racket.CheckArea(_racket.transform.localPosition.x);

					// Returning a smash rewrites only target x: a quarter of the width past center
					// on the side of the current aim, plus the current offset times a blur draw; a
					// missed return uses the full width instead. With width 1.5, offset 0.3 and
					// blur 5, the miss target is 1.5 + 1.5 = 3.0 from center. Mathf.Sign of zero
					// is 1, so a centered aim goes toward +x.
					if(isSmashBall) {
						if(IsPerCheck(strengthParameter.smashBallReceiveMissPer)) {
							receiveTargetPos.x = netPos[PLAYER_NO].x + deskColliderList[PLAYER_NO].size.x * 1f * Mathf.Sign(receiveTargetPos.x - netPos[PLAYER_NO].x) + (receiveTargetPos.x - netPos[PLAYER_NO].x) * RandomValue(strengthParameter.receiveSmashBallBlur);

							if(IS_SHOW_DEBGU_LOG) {
								Debug.Log("スマッシュボール返球ミス");
							}
						}
						else {
							receiveTargetPos.x = netPos[PLAYER_NO].x + deskColliderList[PLAYER_NO].size.x * 0.25f * Mathf.Sign(receiveTargetPos.x - netPos[PLAYER_NO].x) + (receiveTargetPos.x - netPos[PLAYER_NO].x) * RandomValue(strengthParameter.receiveSmashBallBlur);
							AddGizmoPos(receiveTargetPos, ColorPalet.lightgreen, GIZMO_TYPE.WIRE_SPHERE, 0.1f);
						}
					}

					// Swing end: a receive swing draw along the ball-to-target direction from the
					// racket, at standby height.
					receiveAfterPos = _racket.transform.position + ((receiveTargetPos - _ball.transform.position).normalized) * RandomValue(aiParameter.receiveSwingDistanceSeed);
					receiveAfterPos.y = standbyPos.y;
					// A ball whose top reaches 1 above net height gets its speed from a fixed z
					// span, the CPU table's depth plus the player table's, instead of the
					// ball-to-target distance.
					if(CheckMissBall(_ball, 1f)) {
						receiveSpeed = SeekReceiveSpeed(netPos[CPU_NO] + Vector3.back * deskColliderList[CPU_NO].size.z, netPos[CPU_NO] + Vector3.forward * deskColliderList[PLAYER_NO].size.z);

						if(IS_SHOW_DEBGU_LOG) {
							Debug.Log("返球ミス");
						}
					}
					else {
						receiveSpeed = SeekReceiveSpeed(receiveTargetPos, _ball.transform.position);
					}
					UpdateMoveData(_racket.transform.position);

				}
				else {
					// Reaching standby enters RECEIVE without swinging; isReceiveShot stays false,
					// so ActionReceive keeps checking for a hit.
					if(CalcManager.Length(receiveStandbyPos, _racket.transform.position) < MOVE_CHECK_PRECISION) {
						actionType = ActionType.RECEIVE;
						UpdateMoveData(_racket.transform.position);

						// Same smash rolls as the moving branch, smash miss first.
						if(IsPerCheck(strengthParameter.smashMissPer)) {
							smashState = Racket.SmashState.NOT;
						}
						else if(IsPerCheck(strengthParameter.smashPer)) {
							smashState = Racket.SmashState.CONFIRM;
						}
						else {
							smashState = Racket.SmashState.DEFAULT;
						}

					}
					else if(moveDelayTime <= 0) {
						// Height stays as it is; only x and z follow the lerp toward standby.
						moveTime += Time.deltaTime * (moveSpeed / (moveStartPos - receiveStandbyPos).magnitude);

						moveTimeTemp = moveAnimationCurve.Evaluate(Mathf.Min(moveTime, 1.0f));

						_racket.transform.SetPosition(
							Mathf.Lerp(moveStartPos.x, receiveStandbyPos.x, moveTimeTemp),
							_racket.transform.position.y,
							Mathf.Lerp(moveStartPos.z, receiveStandbyPos.z, moveTimeTemp)
						);

					}
					else {
						moveDelayTime -= Time.deltaTime;
					}

				}


			}
		}
	}

	/// <summary>
	/// Set during serve setup and read again in ActionServe to decide whether to toss.
	/// </summary>
	private bool isTossServe = false;

	/// <summary>
	/// Handles the receive swing. Before a swing starts it predicts again once when the ball passes
	/// the net line, then once after the first bounce, and each frame tries the moving hit check
	/// and, after the bounce prediction, a sight check toward the target. A started swing lerps to
	/// receiveAfterPos until the racket is no longer receive-enabled, then hands over to
	/// SOON_AFTER_RECEIVE.
	/// </summary>
	private void ActionReceive(Racket _racket, Racket _playerRacket, Rigidbody _ball, Transform _servePoint, int _boundCnt, bool _isServeBind) {
		if(isOutBall) {
			if(moveDelayTime <= 0) {
				moveTime += Time.deltaTime * ((moveSpeed * 2.0f) / (moveStartPos - standbyPos).magnitude);

				moveTimeTemp = moveAnimationCurve.Evaluate(Mathf.Min(moveTime, 1.0f));
				_racket.transform.SetPosition(
					Mathf.Lerp(moveStartPos.x, standbyPos.x, moveTimeTemp),
					Mathf.Lerp(moveStartPos.y, standbyPos.y, moveTimeTemp),
					Mathf.Lerp(moveStartPos.z, standbyPos.z, moveTimeTemp)
				);
			}
			else {
				moveDelayTime -= Time.deltaTime;
			}
		}
		else {
			if(isReceiveShot) {
				moveTime += Time.deltaTime * receiveSpeed;

				moveTimeTemp = moveAnimationCurve.Evaluate(Mathf.Min(moveTime, 1.0f));
				_racket.transform.SetPosition(
					Mathf.Lerp(moveStartPos.x, receiveAfterPos.x, moveTimeTemp),
					_racket.transform.position.y,
					Mathf.Lerp(moveStartPos.z, receiveAfterPos.z, moveTimeTemp)
				);

				// When receive is no longer enabled, the follow-through is stretched 0.25 beyond
				// its remaining distance along the ball-to-target direction, and the speed is
				// rescaled for the new leg.
				if(!_racket.IsReceiveEnable) {
					actionType = ActionType.SOON_AFTER_RECEIVE;

					UpdateMoveData(_racket.transform.position);

					moveTime = 0.1f;
					receiveAfterPos = _racket.transform.position + (receiveTargetPos - _ball.transform.position).normalized * (CalcManager.Length(_racket.transform.position, receiveAfterPos) + 0.25f);
					receiveAfterPos.y = standbyPos.y;

					receiveSpeed /= ((CalcManager.Length(_racket.transform.position, receiveAfterPos) / CalcManager.Length(moveStartPos, receiveAfterPos)));
					if(IS_SHOW_DEBGU_LOG) {
						Debug.Log("レシーブ直後動作へ移行");
					}
				}


			}
			else {
				if(!isSeekBallDropPos[(int)BallType.NET_NEAR_POS]) {
					if(_ball.transform.position.z > netPos[CPU_NO].z + 0.02f) {
						ballBoundPos[(int)BallType.NET_NEAR_POS] = CalcManager.GetVelocityFallPositionY(_ball.velocity, _ball.transform.position, netPos[CPU_NO].y, Physics.gravity.y,true);	

						if(CheckMissBall(_ball, 2f)) {
							receiveStandbyPos = SeekReceiveStandbyPos(_racket, _ball, ballBoundPos[(int)BallType.NET_NEAR_POS] + _ball.velocity * BALL_MAGNITUDE_CORR * 2f, receiveTargetPos);

							if(IS_SHOW_DEBGU_LOG) {
								Debug.Log("ミスボールレシーブ");
							}
						}
						else {
							receiveStandbyPos = SeekReceiveStandbyPos(_racket, _ball, ballBoundPos[(int)BallType.NET_NEAR_POS], receiveTargetPos);
						}


						UpdateMoveData(_racket.transform.position, true);
						AddGizmoPos(receiveStandbyPos, ColorPalet.cyan, GIZMO_TYPE.WIRE_CUBE, 0.15f);

						if(IS_SHOW_DEBGU_LOG) {
							Debug.Log("ボールがネットを超えた場合");
						}

						isSeekBallDropPos[(int)BallType.NET_NEAR_POS] = true;
						// Returns at once, so no bounce prediction or hit check runs on this
						// frame.
						return;
					}
				}

				if(!isSeekBallDropPos[(int)BallType.FIRST_BOUND]) {
					if(_boundCnt == 1) {
						// Top of the trajectory after the first bounce; the 1.0 factor leaves it
						// unchanged.
						ballBoundPos[(int)BallType.FIRST_BOUND] = CalcManager.GetVelocityTopPos(_ball.velocity, _ball.transform.position, Physics.gravity.y, true) * 1.0f;	
						// A top at smaller z than the serve landing guess is met there; a high
						// ball is met one velocity step past its top; otherwise the racket stays
						// where it is.
						if(ballBoundPos[(int)BallType.FIRST_BOUND].z < ballBoundPos[(int)BallType.SERVE].z) {
							if(IS_SHOW_DEBGU_LOG) {
								Debug.Log("手前にボールが落ちる");
							}
							receiveStandbyPos = SeekReceiveStandbyPos(_racket, _ball, ballBoundPos[(int)BallType.FIRST_BOUND], receiveTargetPos);
							AddGizmoPos(receiveStandbyPos, ColorPalet.white, GIZMO_TYPE.WIRE_CUBE, 0.175f);
						}
						else if(CheckMissBall(_ball, 2f)) {
							CalcManager.mCalcVector3 = CalcManager.GetVelocityTopPos(_ball.velocity, _ball.transform.position, Physics.gravity.y, true);
							receiveStandbyPos = SeekReceiveStandbyPos(_racket, _ball, CalcManager.mCalcVector3 + _ball.velocity * BALL_MAGNITUDE_CORR, receiveTargetPos);

							if(IS_SHOW_DEBGU_LOG) {
								Debug.Log("ミスボールレシーブ");
							}

							AddGizmoPos(receiveStandbyPos, ColorPalet.cyan, GIZMO_TYPE.WIRE_CUBE, 0.175f);
						}
						else {
							receiveStandbyPos = _racket.transform.position;
						}
						UpdateMoveData(_racket.transform.position, true);

						receiveHeightTiming = RandomValue(strengthParameter.receiveHeightTiming);
						isSeekBallDropPos[(int)BallType.FIRST_BOUND] = true;


						// A ball still short of the CPU net z at the first bounce counts as a net
						// ball and sends the racket home after a random pause.
						if(_ball.transform.position.z < netPos[CPU_NO].z) {
							if(IS_SHOW_DEBGU_LOG) {
								Debug.Log("プレイヤーのボールがネット");

							}
							Debug.Log("プレイヤーのボールがネット : " + _ball.transform.position);
							isOutBall = true;
							AddGizmoPos(_ball.transform.position, ColorPalet.red, GIZMO_TYPE.WIRE_SPHERE, 0.2f);

							UpdateMoveData(_racket.transform.position);
							moveDelayTime = UnityEngine.Random.Range(0.25f, 0.75f);
						}
					}
					else {
						// Before the first bounce is counted, only CheckReceiveWhileMoving can
						// start a swing.
						if(CheckReceiveWhileMoving(_racket, _ball, _boundCnt)) {
							if(IS_SHOW_DEBGU_LOG) {
								Debug.Log("移動中にレシーブ");

							}
							isReceiveShot = true;
							hitAreaData = _racket.CheckArea(_racket.transform.localPosition.x);

							if(isSmashBall) {
								if(IsPerCheck(strengthParameter.smashBallReceiveMissPer)) {
									receiveTargetPos.x = netPos[PLAYER_NO].x + deskColliderList[PLAYER_NO].size.x * 1f * Mathf.Sign(receiveTargetPos.x - netPos[PLAYER_NO].x) + (receiveTargetPos.x - netPos[PLAYER_NO].x) * RandomValue(strengthParameter.receiveSmashBallBlur);

									if(IS_SHOW_DEBGU_LOG) {
										Debug.Log("スマッシュボール返球ミス");
									}
								}
								else {
									receiveTargetPos.x = netPos[PLAYER_NO].x + deskColliderList[PLAYER_NO].size.x * 0.25f * Mathf.Sign(receiveTargetPos.x - netPos[PLAYER_NO].x) + (receiveTargetPos.x - netPos[PLAYER_NO].x) * RandomValue(strengthParameter.receiveSmashBallBlur);
									AddGizmoPos(receiveTargetPos, ColorPalet.lightgreen, GIZMO_TYPE.WIRE_SPHERE, 0.1f);
								}
							}

							receiveAfterPos = _racket.transform.position + ((receiveTargetPos - _ball.transform.position).normalized) * RandomValue(aiParameter.receiveSwingDistanceSeed);
							receiveAfterPos.y = standbyPos.y;
							if(CheckMissBall(_ball, 1f)) {
								receiveSpeed = SeekReceiveSpeed(netPos[CPU_NO] + Vector3.back * deskColliderList[CPU_NO].size.z, netPos[CPU_NO] + Vector3.forward * deskColliderList[PLAYER_NO].size.z);

								if(IS_SHOW_DEBGU_LOG) {
									Debug.Log("返球ミス");
								}
							}
							else {
								receiveSpeed = SeekReceiveSpeed(receiveTargetPos, _ball.transform.position);
							}
							UpdateMoveData(_racket.transform.position);

						}
					}


				}
				else {
					if(CheckReceiveWhileMoving(_racket, _ball, _boundCnt)) {
						if(IS_SHOW_DEBGU_LOG) {
							Debug.Log("移動中にレシーブ");
						}

						isReceiveShot = true;
						hitAreaData = _racket.CheckArea(_racket.transform.localPosition.x);

						if(isSmashBall) {
							if(IsPerCheck(strengthParameter.smashBallReceiveMissPer)) {
								receiveTargetPos.x = netPos[PLAYER_NO].x + deskColliderList[PLAYER_NO].size.x * 1f * Mathf.Sign(receiveTargetPos.x - netPos[PLAYER_NO].x) + (receiveTargetPos.x - netPos[PLAYER_NO].x) * RandomValue(strengthParameter.receiveSmashBallBlur);

								if(IS_SHOW_DEBGU_LOG) {
									Debug.Log("スマッシュボール返球ミス");
								}
							}
							else {
								receiveTargetPos.x = netPos[PLAYER_NO].x + deskColliderList[PLAYER_NO].size.x * 0.25f * Mathf.Sign(receiveTargetPos.x - netPos[PLAYER_NO].x) + (receiveTargetPos.x - netPos[PLAYER_NO].x) * RandomValue(strengthParameter.receiveSmashBallBlur);
								AddGizmoPos(receiveTargetPos, ColorPalet.lightgreen, GIZMO_TYPE.WIRE_SPHERE, 0.1f);
							}
						}

						receiveAfterPos = _racket.transform.position + ((receiveTargetPos - _ball.transform.position).normalized) * RandomValue(aiParameter.receiveSwingDistanceSeed);
						receiveAfterPos.y = standbyPos.y;
						if(CheckMissBall(_ball, 1f)) {
							receiveSpeed = SeekReceiveSpeed(netPos[CPU_NO] + Vector3.back * deskColliderList[CPU_NO].size.z, netPos[CPU_NO] + Vector3.forward * deskColliderList[PLAYER_NO].size.z);

							if(IS_SHOW_DEBGU_LOG) {
								Debug.Log("返球ミス");
							}
						}
						else {
							receiveSpeed = SeekReceiveSpeed(receiveTargetPos, _ball.transform.position);
						}
						UpdateMoveData(_racket.transform.position);

					}
					else {
						// CalcManager.CheckInSight from the hit area toward the target with a
						// 90-degree angle and length 2.
						if(CheckCanShot(_racket, _ball, receiveTargetPos, 90.0f, 2f, _boundCnt)) {
							isReceiveShot = true;
							hitAreaData = _racket.CheckArea(_racket.transform.localPosition.x);

							if(isSmashBall) {
								if(IsPerCheck(strengthParameter.smashBallReceiveMissPer)) {
									receiveTargetPos.x = netPos[PLAYER_NO].x + deskColliderList[PLAYER_NO].size.x * 1f * Mathf.Sign(receiveTargetPos.x - netPos[PLAYER_NO].x) + (receiveTargetPos.x - netPos[PLAYER_NO].x) * RandomValue(strengthParameter.receiveSmashBallBlur);

									if(IS_SHOW_DEBGU_LOG) {
										Debug.Log("スマッシュボール返球ミス");
									}
								}
								else {
									receiveTargetPos.x = netPos[PLAYER_NO].x + deskColliderList[PLAYER_NO].size.x * 0.25f * Mathf.Sign(receiveTargetPos.x - netPos[PLAYER_NO].x) + (receiveTargetPos.x - netPos[PLAYER_NO].x) * RandomValue(strengthParameter.receiveSmashBallBlur);
									AddGizmoPos(receiveTargetPos, ColorPalet.lightgreen, GIZMO_TYPE.WIRE_SPHERE, 0.1f);
								}
							}

							// The swing direction averages the hit-area-to-ball and ball-to-target
							// unit vectors, so the follow-through bends between the two.
							receiveAfterPos = _racket.transform.position + (((_ball.transform.position - hitAreaData.pos).normalized + (receiveTargetPos - _ball.transform.position).normalized).normalized) * RandomValue(aiParameter.receiveSwingDistanceSeed);
							receiveAfterPos.y = standbyPos.y;
							if(CheckMissBall(_ball, 1f)) {
								receiveSpeed = SeekReceiveSpeed(netPos[CPU_NO] + Vector3.back * deskColliderList[CPU_NO].size.z, netPos[CPU_NO] + Vector3.forward * deskColliderList[PLAYER_NO].size.z);

								if(IS_SHOW_DEBGU_LOG) {
									Debug.Log("返球ミス");
								}
							}
							else {
								receiveSpeed = SeekReceiveSpeed(receiveTargetPos, _ball.transform.position);
							}

							UpdateMoveData(_racket.transform.position);

							if(IS_SHOW_DEBGU_LOG) {
								Debug.Log("レシーブスイング開始");
							}

						}
						else {
							// No pause check here; the racket keeps closing on standby every
							// frame.
							moveTime += Time.deltaTime * (moveSpeed / (moveStartPos - receiveStandbyPos).magnitude);

							moveTimeTemp = moveAnimationCurve.Evaluate(Mathf.Min(moveTime, 1.0f));
							_racket.transform.SetPosition(
								Mathf.Lerp(moveStartPos.x, receiveStandbyPos.x, moveTimeTemp),
								_racket.transform.position.y,
								Mathf.Lerp(moveStartPos.z, receiveStandbyPos.z, moveTimeTemp)
							);
						}
					}
				}

			}
		}
	}

	/// <summary>
	/// Finishes the follow-through; once within 0.2 of its end, switches to AFTER_RECEIVE with a
	/// newly rolled delay.
	/// </summary>
	private void ActionSoonAfterReceive(Racket _racket) {
		if(CalcManager.Length(receiveAfterPos, _racket.transform.position) >= MOVE_CHECK_PRECISION) {
			moveTime += Time.deltaTime * receiveSpeed;

			moveTimeTemp = moveAnimationCurve.Evaluate(Mathf.Min(moveTime, 1.0f));
			_racket.transform.SetPosition(
				Mathf.Lerp(moveStartPos.x, receiveAfterPos.x, moveTimeTemp),
				_racket.transform.position.y,
				Mathf.Lerp(moveStartPos.z, receiveAfterPos.z, moveTimeTemp)
			);
		}
		else {
			if(actionType != ActionType.AFTER_RECEIVE) {
				actionType = ActionType.AFTER_RECEIVE;
				UpdateMoveData(_racket.transform.position, true);
			}
		}
	}

	/// <summary>
	/// Returns to standby at normal move speed after the rolled delay; the state lasts until
	/// CpuAction chooses another.
	/// </summary>
	private void ActionAfterReceive(Racket _racket) {
		if(moveDelayTime <= 0) {
			moveTime += Time.deltaTime * (moveSpeed / (moveStartPos - standbyPos).magnitude);

			moveTimeTemp = moveAnimationCurve.Evaluate(Mathf.Min(moveTime, 1.0f));

			_racket.transform.SetPosition(
				Mathf.Lerp(moveStartPos.x, standbyPos.x, moveTimeTemp),
				Mathf.Lerp(moveStartPos.y, standbyPos.y, moveTimeTemp),
				Mathf.Lerp(moveStartPos.z, standbyPos.z, moveTimeTemp)
			);
		}
		else {
			moveDelayTime -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Same return to standby as AFTER_RECEIVE, using whatever delay remains from the previous leg,
	/// since entry rolls no new one.
	/// </summary>
	private void ActionBeforeServeReceive(Racket _racket) {
		if(moveDelayTime <= 0) {
			moveTime += Time.deltaTime * (moveSpeed / (moveStartPos - standbyPos).magnitude);

			moveTimeTemp = moveAnimationCurve.Evaluate(Mathf.Min(moveTime, 1.0f));

			_racket.transform.SetPosition(
				Mathf.Lerp(moveStartPos.x, standbyPos.x, moveTimeTemp),
				Mathf.Lerp(moveStartPos.y, standbyPos.y, moveTimeTemp),
				Mathf.Lerp(moveStartPos.z, standbyPos.z, moveTimeTemp)
			);
		}
		else {
			moveDelayTime -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Hit check used after the bounce prediction: false while the ball is on the player side or
	/// has not bounced, otherwise CalcManager.CheckInSight from the racket at its hit-area x,
	/// toward _targetPos, with the given angle and length.
	/// </summary>
	private bool CheckCanShot(Racket _racket, Rigidbody _ball, Vector3 _targetPos, float _rot, float _length, float _boundCnt) {
		if(_ball.transform.position.z < netPos[CPU_NO].z) return false;

		if(_boundCnt == 0) {
			if(IS_SHOW_DEBGU_LOG) {
				Debug.Log("ノーバン");
			}
			return false;
		}

		hitAreaDataTemp = _racket.CheckArea(_racket.transform.localPosition.x);
		checkCanShotPos = _racket.transform.position;
		checkCanShotPos.x = hitAreaDataTemp.pos.x;
		if(CalcManager.CheckInSight(checkCanShotPos, _ball.transform.position, (_targetPos - checkCanShotPos).normalized, _rot, _length, CalcManager.AXIS.Y)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Decides whether a swing should start while the racket is still moving: true if the ball has
	/// bounced and the velocity-based CheckCanShot passes, if the racket is no longer
	/// receive-enabled, or if the ball is at greater z than the racket and within the hit area's
	/// half width plus 0.5 in x.
	/// </summary>
	private bool CheckReceiveWhileMoving(Racket _racket, Rigidbody _ball, int _boundCnt) {
		if(_ball.transform.position.z < netPos[CPU_NO].z) return false;

		if(_boundCnt != 0 && CheckCanShot(_racket, _ball, _boundCnt)) {
			if(IS_SHOW_DEBGU_LOG) {
				Debug.Log("視界内にはいった");
			}
			return true;
		}


		if(!_racket.IsReceiveEnable) {
			if(IS_SHOW_DEBGU_LOG) {
				Debug.Log("ラケットにあたってしまった");
			}
			return true;
		}

		// 後方
		if(_ball.transform.position.z > _racket.transform.position.z) {
			hitAreaDataTemp = _racket.CheckArea(_racket.transform.localPosition.x);
			checkCanShotPos = _racket.transform.position;
			checkCanShotPos.x = hitAreaDataTemp.pos.x;
			// With a hit area 0.4 wide at x 0, any ball x from -0.7 to 0.7 counts.
			if(_ball.transform.position.x <= checkCanShotPos.x + hitAreaDataTemp.width * 0.5f + 0.5f) {
				if(_ball.transform.position.x >= checkCanShotPos.x - hitAreaDataTemp.width * 0.5f - 0.5f) {
					if(IS_SHOW_DEBGU_LOG) {
						Debug.Log("後ろにボールが行った");
					}
					return true;
				}
			}
		}
		// 後方おわり

		return false;
	}

	/// <summary>
	/// Velocity-based hit check: CheckInSight from the ball along its velocity, first to the
	/// hit-area center with 180 degrees and length 0.5, then to points 40% of the width either side
	/// with 30 degrees and length 1; the first pass wins.
	/// </summary>
	private bool CheckCanShot(Racket _racket, Rigidbody _ball, int _boundCnt) {
		if(_ball.transform.position.z < netPos[CPU_NO].z) return false;

		if(_boundCnt == 0) {
			if(IS_SHOW_DEBGU_LOG) {
				Debug.Log("ノーバン");
			}
			return false;
		}

		hitAreaDataTemp = _racket.CheckArea(_racket.transform.localPosition.x);
		checkCanShotPos = hitAreaDataTemp.pos;

		if(CalcManager.CheckInSight(_ball.transform.position, checkCanShotPos, _ball.velocity, 180f, 0.5f, CalcManager.AXIS.Y)) {
			if(IS_SHOW_DEBGU_LOG) {
				Debug.Log("真ん中");
			}
			return true;
		}

		checkCanShotPos = hitAreaDataTemp.pos;
		checkCanShotPos.x += hitAreaDataTemp.width * 0.4f;
		if(CalcManager.CheckInSight(_ball.transform.position, checkCanShotPos, _ball.velocity, 30f, 1f, CalcManager.AXIS.Y)) {
			if(IS_SHOW_DEBGU_LOG) {
				Debug.Log("右側");
			}
			return true;
		}

		checkCanShotPos = hitAreaDataTemp.pos;
		checkCanShotPos.x -= hitAreaDataTemp.width * 0.4f;
		if(CalcManager.CheckInSight(_ball.transform.position, checkCanShotPos, _ball.velocity, 30f, 1f, CalcManager.AXIS.Y)) {
			if(IS_SHOW_DEBGU_LOG) {
				Debug.Log("左側");
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// Out when the point is short of the CPU net z, more than the table depth plus 0.55 beyond it,
	/// or at least 55% of the width to either side of the net point's x; a 1.5-wide table allows x
	/// within plus or minus 0.825.
	/// </summary>
	private bool CheckOutBall(Vector3 _checkPos) {
		if(_checkPos.z > netPos[CPU_NO].z + deskColliderList[CPU_NO].size.z + 0.55f || _checkPos.z < netPos[CPU_NO].z ||
			_checkPos.x >= netPos[CPU_NO].x + deskColliderList[CPU_NO].size.x * 0.55f || _checkPos.x <= netPos[CPU_NO].x + -deskColliderList[CPU_NO].size.x * 0.55f) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Standby point beyond the predicted point: the direction runs from target through prediction
	/// with x nudged by the ball's velocity direction, and the distance is 0.1 times ball speed
	/// plus a receive approach draw, at standby height.
	/// </summary>
	private Vector3 SeekReceiveStandbyPos(Racket _racket, Rigidbody _ball, Vector3 _predictionPos, Vector3 _targetPos) {
		Vector3 approachDir = (_predictionPos - _targetPos).normalized;
		approachDir.x += _ball.velocity.normalized.x;

		Vector3 seekPos = _predictionPos + approachDir.normalized * (_ball.velocity.magnitude * BALL_MAGNITUDE_CORR + RandomValue(aiParameter.receiveApproachDistanceSeed));
		seekPos.y = standbyPos.y;

		// The hit area sits apart from the racket, so x is corrected by the gap between the sought
		// point and that hit area's x.
		hitAreaData = _racket.CheckArea(_racket.transform.parent.InverseTransformPoint(seekPos).x);
		// Within a quarter width of the table center the correction is the gap times distance from
		// center over width times 0.25: 0.3 off center on a 1.5 table gives 0.05 of the gap.
		// Farther out the full gap is added.
		if(Mathf.Abs(netPos[CPU_NO].x - hitAreaData.pos.x) <= deskColliderList[CPU_NO].size.x * 0.25f) {
			seekPos.x += (seekPos.x - hitAreaData.pos.x) * (Mathf.Abs(netPos[CPU_NO].x - hitAreaData.pos.x) / deskColliderList[CPU_NO].size.x * 0.25f);
		}
		else {
			seekPos.x += (seekPos.x - hitAreaData.pos.x);
		}
		return seekPos;
	}

	/// <summary>
	/// Speed draw times the z distance times a random factor from 1 up to 1.25 times the ball's z
	/// distance from the CPU net over the CPU table depth; a ball 2.0 from the net on a 1.37-deep
	/// table gives a factor from 1 to about 1.82.
	/// </summary>
	private float SeekReceiveSpeed(Vector3 _targetPos, Vector3 _ballPos) {
		return RandomValue(strengthParameter.receiveSpeedSeed) * Mathf.Abs(_targetPos.z - _ballPos.z) * DISTANCE_MAGNITUDE_CORR * Random.Range(1f, Mathf.Abs(netPos[CPU_NO].z - _ballPos.z) * 1.25f / deskColliderList[CPU_NO].size.z);
	}

	/// <summary>
	/// A ball counts as high when its trajectory's top reaches _height above CPU net height; only
	/// the y of the TOP_POS slot is written.
	/// </summary>
	private bool CheckMissBall(Rigidbody _ball, float _height = 2f) {
		ballBoundPos[(int)BallType.TOP_POS].y = CalcManager.GetVelocityTopPos(_ball.velocity.y, _ball.transform.position.y, Physics.gravity.y, true);
		return ballBoundPos[(int)BallType.TOP_POS].y >= netPos[CPU_NO].y + _height;
	}

	/// <summary>
	/// Copied from strengthParameter in Init.
	/// </summary>
	private float moveSpeed = 0;
	/// <summary>
	/// Counts down before a leg starts moving; set by UpdateMoveData when asked, or directly for
	/// NONE and out balls.
	/// </summary>
	private float moveDelayTime = 0;
	[SerializeField]
	private bool IS_SHOW_DEBGU_LOG = false;

	private Vector3 posTemp;

	// ラケット移動系 ad start
	private Vector3 moveStartPos;
	/// <summary>
	/// Progress of the current leg from 0, clamped to 1 where evaluated; reset by UpdateMoveData.
	/// </summary>
	private float moveTime;
	private float moveTimeTemp;

	/// <summary>
	/// Starts a new movement leg from the given position; without _moveDelay any remaining pause is
	/// kept.
	/// </summary>
	private void UpdateMoveData(Vector3 _racketPos, bool _moveDelay = false) {
		moveTime = 0;
		moveStartPos = _racketPos;
		if(_moveDelay) {

			moveDelayTime = RandomValue(strengthParameter.moveDelayTime);
		}
	}
	// ラケット移動系 ad end

	// サーブ系 ad start
	private float serveWait = 0;
	/// <summary>
	/// Countdown after a toss; while positive the racket steps back instead of watching the ball.
	/// </summary>
	private float serveShotWait = 0;
	/// <summary>
	/// Current serve spot, reset to baseServeStandbyPos for each serve and then offset.
	/// </summary>
	private Vector3 serveStandbyPos = Vector3.zero;
	/// <summary>
	/// Serve spot before per-serve offsets, measured on the first CpuAction call.
	/// </summary>
	private Vector3 baseServeStandbyPos = Vector3.zero;
	private Vector3 serveTargetPos = Vector3.zero;
	/// <summary>
	/// Progress rate for the serve swing and its follow-through.
	/// </summary>
	private float serveSpeed;
	private float serveHeightTiming;
	/// <summary>
	/// End of the serve swing, recomputed when the follow-through begins.
	/// </summary>
	private Vector3 serveAfterPos = Vector3.zero;
	/// <summary>
	/// Set when the ball falls below the trigger height; the swing lerp runs only while true.
	/// </summary>
	private bool isCanServe = false;

	/// <summary>
	/// Set once the serve wait is over and any toss made, moving ActionServe to its trigger phase.
	/// </summary>
	private bool isServeStandby = false;
	// サーブ系 ad end

	// ネット内部計算系 ad start
	private TargetPlace playerPlace;
	private TargetPlace myPlace;
	// ネット内部計算系 ad end

	// レシーブ系 ad start
	private Vector3 receiveTargetPos = Vector3.zero;
	/// <summary>
	/// End of the receive swing, stretched when the follow-through begins.
	/// </summary>
	private Vector3 receiveAfterPos = Vector3.zero;
	private float receiveHeightTiming;
	/// <summary>
	/// Where the racket waits for the ball; replaced by each prediction.
	/// </summary>
	private Vector3 receiveStandbyPos = Vector3.zero;
	/// <summary>
	/// Delay before the first prediction, reset to the racket's REVERBERATION_TIME on each receive.
	/// </summary>
	private float seekBallDropPosInterval;
	private Vector3 ballBoundPosTemp;

	/// <summary>
	/// Progress rate for the receive swing, set by SeekReceiveSpeed.
	/// </summary>
	private float receiveSpeed;
	// レシーブ系 ad end

	private Racket.HitAreaData hitAreaData;
	/// <summary>
	/// Scratch hit area for the check methods, kept apart from hitAreaData, which the swing code
	/// reads.
	/// </summary>
	private Racket.HitAreaData hitAreaDataTemp;

	/// <summary>
	/// Smash decision from the last receive, returned by CpuAction as an int.
	/// </summary>
	Racket.SmashState smashState;
	private Vector3 checkCanShotPos = Vector3.zero;
	/// <summary>
	/// Latched from CpuAction's argument when receive preparation begins.
	/// </summary>
	bool isSmashBall = false;

	/// <summary>
	/// Scales ball velocity into position offsets and ball speed into standby distance.
	/// </summary>
	private readonly float BALL_MAGNITUDE_CORR = 0.1f;
	/// <summary>
	/// Factor on every speed derived from a z distance; at 1 it leaves the speed unchanged.
	/// </summary>
	private readonly float DISTANCE_MAGNITUDE_CORR = 1f;

	/// <summary>
	/// Random.Range(0, 100) gives an integer from 0 to 99, so a value of 30 passes 30% of the time,
	/// 0 never, and 100 or more always.
	/// </summary>
	public bool IsPerCheck(int _value) {
		return Random.Range(0, 100) < _value;
	}

	private void AddGizmoPos(Vector3 _pos, Color _color, GIZMO_TYPE _type, float _size = 0.05f) {
	}

	private void AddGizmoPos(Vector3 _pos, Vector3 _pos2, float _size = 0.05f) {
	}

	void Update() {
	}

	void OnDrawGizmos() {
		if(!isShowGizmo) return;
	}
}
