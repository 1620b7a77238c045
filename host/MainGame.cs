/*
 * Builds the match in code: Register gives each desk, net, trail and effect prefab a builder under
 * its resource name, and BuildLayer puts the match on the MAIN_GAME layer. The layer gets a World
 * holding the camera, ball, both rackets, drop areas and MainGameManager, and then the screen
 * layout, while the fade and pause menu go under the managers' transform. The collider sizes all
 * derive from the desk constants, so the desk, net, drop areas and serve points stay in step when
 * one constant changes. References are passed to components as name and value pairs, which Get
 * later reads back by the same names.
 */
using System;
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	/// <summary>
	/// The match: the MAIN_GAME layer with its desk world (desk, net, ball, the two rackets, the
	/// camera) and its screen layout, the pause and fade beside the other managers, and the
	/// prefabs the match loads, in their plainest form.
	/// Sizes follow the numbers the game's scripts use: the desk top at height 7.35, reaching
	/// 2.37 to each side and 3.35 to each end, the net across z = 0, the player at negative z.
	/// </summary>
	public static class MainGame
	{
		/// <summary>
		/// The ball object is put on this layer, and each racket's checkLayer is built from it as 1
		/// &lt;&lt; 8 = 256, so changing it moves both together.
		/// </summary>
		public const int BALL_LAYER = 8;
		public const float DESK_TOP = 7.35f;
		/// <summary>
		/// Full width, 2.37 either side of x = 0, so 4.74. The desk halves and drop areas use it,
		/// and the net uses it plus 0.2.
		/// </summary>
		public const float DESK_WIDTH = 2.37f * 2f;
		public const float DESK_HALF_LENGTH = 3.35f;
		public const float NET_HEIGHT = 0.15f;
		/// <summary>
		/// The camera root stands 16.48 up at z = -5.06, which is 1.71 past the player's end at
		/// -3.35. BuildCamera tilts it 68.395 degrees about x.
		/// </summary>
		public static readonly Vector3 CAMERA_POS = new Vector3(0f, 16.48f, -5.06f);
		/// <summary>Most of the match's UI arrays hold one entry a racket.</summary>
		const int UI_ARRAY = 2;

		/// <summary>The ball's bounce; the desk's is 0 and the two are averaged.</summary>
		public const float BALL_BOUNCINESS = 0.7f;

		/// <summary>
		/// Registers a builder under each resource name, not a built object.
		/// </summary>
		public static void Register()
		{
			for (int i = 0; i < GameDataParams.DESK_NUM; i++)
			{
				// This gives each turn a fresh copy. Otherwise the lambda would capture the one
				// shared i, and every builder run later would see its final value.
				int no = i;
				Resources.Register("Desk/Desk_" + no, () => Engine.BuildPrefab(() => Desk((GameDataParams.DeskType)no)));
			}
			for (int i = 0; i < GameDataParams.AREA_NUM; i++)
			{
				int no = i;
				// Each area's single-play desk uses the same builder as Desk_n, with the area's
				// number cast to a desk type.
				Resources.Register("Desk/Desk_single_" + no, () => Engine.BuildPrefab(() => Desk((GameDataParams.DeskType)no)));
			}
			// Both nets share one collider and are renamed net, so only the name they start with
			// differs.
			Resources.Register(ResourceName.NET_NORAML, () => Engine.BuildPrefab(() => Net("net_00")));
			Resources.Register(ResourceName.NET_BOSS, () => Engine.BuildPrefab(() => Net("net_01")));
			foreach (GameDataParams.BallTrailColorType c in Enum.GetValues(typeof(GameDataParams.BallTrailColorType)))
			{
				// Trails are named by the enum's numeric value, not its name: a value of 2 gives
				// Trail/Trail_2. The copy again keeps each lambda's own value.
				int no = (int)c;
				Resources.Register("Trail/Trail_" + no, () => Engine.BuildPrefab(() => Add<TrailRenderer>(Obj("Trail_" + no)).gameObject));
			}
			foreach (var name in new[] { "WaveEffect", "SmashWaveEffect", "PointEffect" })
			{
				// A foreach variable is new on each turn, so each lambda keeps its own name
				// without a copy.
				Resources.Register(name, () => Engine.BuildPrefab(() => Add<ParticleSystem>(Obj(name)).gameObject));
			}
			Resources.Register("EffectRuleText", () => Engine.BuildPrefab(RuleText));
			Resources.Register("EffectAreaNum", () => Engine.BuildPrefab(() => Fill(Add<EffectAreaNum>(Obj("EffectAreaNum"))).gameObject));
			Resources.Register("EffectBossWarning", () => Engine.BuildPrefab(() => Fill(Add<EffectBossWarning>(Obj("EffectBossWarning"))).gameObject));
		}

		/// <summary>A desk: its two halves' colliders on the root, which the match renames fbx_Desk.</summary>
		public static GameObject Desk(GameDataParams.DeskType type)
		{
			var go = Obj("Desk_" + (int)type);
			// Each of the two boxes is 4.74 wide, 7.35 high and 3.35 long, centred at y = 3.675
			// and z = -1.675 or 1.675. Together they fill x from -2.37 to 2.37, y from 0 up to the
			// top at 7.35, and z from -3.35 through the net line to 3.35, with the front box on
			// the player's side.
			var size = new Vector3(DESK_WIDTH, DESK_TOP, DESK_HALF_LENGTH);
			var front = Add<BoxCollider>(go, "center", new Vector3(0f, DESK_TOP / 2f, -DESK_HALF_LENGTH / 2f), "size", size);
			var back = Add<BoxCollider>(go, "center", new Vector3(0f, DESK_TOP / 2f, DESK_HALF_LENGTH / 2f), "size", size);
			// The desk gets the two boxes as front and back, and its area and side object arrays
			// are empty.
			Add<DeskSetting>(go, "deskType", type, "colFront", front, "colBack", back,
				"arrayAreaObj", new GameObject[0], "arrayObjFront", new GameObject[0], "arrayObjBack", new GameObject[0]);
			return go;
		}

		public static GameObject Net(string name)
		{
			var go = Obj(name);
			// The box is centred at 7.35 + 0.075 = 7.425, so it rises 0.15 from the desk top. It
			// is 4.94 wide, reaching 0.1 past each side, and 0.04 thick across z = 0.
			Add<BoxCollider>(go, "center", new Vector3(0f, DESK_TOP + NET_HEIGHT / 2f, 0f), "size", new Vector3(DESK_WIDTH + 0.2f, NET_HEIGHT, 0.04f));
			// Renamed after it is built, so net_00 and net_01 both come out named net.
			go.name = "net";
			return go;
		}

		/// <summary>The rule call (net, out, serve miss): one caption a kind, shown by its animation.</summary>
		static GameObject RuleText()
		{
			var go = Obj("EffectRuleText");
			// There is one caption and one animation for each enum name, in the order GetNames
			// returns them, so index i of both arrays stands for the i-th name.
			var kinds = Enum.GetNames(typeof(EffectRuleText.Type));
			var captions = kinds.Select(k => Obj("Caption_" + k, go.transform, false)).ToArray();
			// Captions start inactive, and each shows its name with underscores as spaces, so A_B
			// reads A B.
			for (int i = 0; i < kinds.Length; i++) Child<TextMesh>(captions[i].transform, "RuleText", "text", kinds[i].Replace('_', ' '));
			var anims = kinds.Select(k => Add<Animation>(Obj("Anim_" + k, go.transform), "clip", new AnimationClip { name = k })).ToArray();
			// textOut sits on the caption at index (int)OUT. It lands on the OUT caption only
			// while the enum's values count up from 0 in name order.
			Add<EffectRuleText>(go, "arrayAnim", anims, "arrayObjSprite", captions, "textOut", Child<TextMesh>(captions[(int)EffectRuleText.Type.OUT].transform, "OutReason"));
			return go;
		}

		/// <summary>The MAIN_GAME layer: the match's scene class and the desk world.</summary>
		public static void BuildLayer(GameObject layer, Transform managers)
		{
			// The scene class goes on the layer itself, and everything else goes under a World
			// child.
			Add<Scene_MainGame>(layer);
			var world = Obj("World", layer.transform).transform;
			Add<ThumbnailScreenShot>(Obj("ThumbnailScreenShot", world), "hideObj", new GameObject[0]);

			// The camera is built before the rackets because each racket takes it as its
			// cameraTarget.
			var camera = BuildCamera(world, out var animCamera);

			var ball = BuildBall<Ball>(world);
			var rackets = new[] { BuildRacket<MainRacket>(world, 0, camera), BuildRacket<MainRacket>(world, 1, camera) };
			// The trigger is 100 across, 100 deep and 20 high, centred at y = -5, so it spans y
			// from -15 to 5. Its top is 2.35 below the desk top at 7.35.
			Add<BoxCollider>(Obj("PointChecker", world), "isTrigger", true, "center", new Vector3(0f, -5f, 0f), "size", new Vector3(100f, 20f, 100f));

			// Drop area 0 covers the player's half (z < 0) and drop area 1 the far half. The three
			// floor textures are blank, named floor_0 to floor_2.
			var manager = Add<MainGameManager>(Obj("MainGameManager", world), "ball", ball, "arrayRacket", rackets,
				"cameraTarget", camera, "animCamera", animCamera,
				"arrayBoxColAreaObj", new[] { DropArea(world, -1f), DropArea(world, 1f) },
				"arrayTexFloor", Enumerable.Range(0, 3).Select(i => new Texture2D { name = "floor_" + i }).ToArray(),
				"arrayShadowRenderer", new Renderer[0]);
			Fill(manager);
			// The layout is built last, and it also builds the fade and the pause menu under
			// managers.
			BuildLayout(layer.transform, managers);
		}

		/// <summary>The result: one layout a mode, its captions, numbers and buttons.</summary>
		static Result BuildResult(LayoutManager layout)
		{
			var go = Obj("Result", layout.transform);
			var roots = Modes(go.transform, "ResultRoot");
			// The mode roots are 0 single, 1 multi and 2 network, and every single-play part of
			// the result goes under root 0.
			var single = roots[0].transform;
			var multi = roots[1].transform;
			var network = roots[2].transform;
			var result = Add<Result>(go, "arrayRoot", roots,
				"rootSingleCurrentAreaNum", Obj("CurrentAreaNum", single).transform,
				"rootSingleCurrentSpriteRoot", Obj("CurrentAreaSprites", single).transform,
				"arraySingleCurrentSpAreaNum", Digits(single, "CurrentArea"),
				"rootSingleRecordAreaNum", Obj("RecordAreaNum", single).transform,
				"arraySingleRecordSpAreaNum", Digits(single, "RecordArea"),
				"textGetPoint", Child<TextMesh>(single, "GetPoint"),
				"captionTitle", Obj("CaptionTitle", single),
				"captionCurrentArea", Add<SpriteColorSetter>(Obj("CaptionCurrentArea", single)).gameObject,
				"spNewRecordMark", Child<tk2dSprite>(single, "NewRecord"),
				"objRecordEffectRoot", Obj("RecordEffect", single),
				"arrayPlayerResultSp", new[] { Child<tk2dSprite>(multi, "Player0Result"), Child<tk2dSprite>(multi, "Player1Result") },
				"arrayNetworkResultSp", new[] { Child<tk2dSprite>(network, "MyResult", "spriteName", "win"), Child<tk2dSprite>(network, "RivalResult", "spriteName", "lose") },
				"charAnchor", Scenes.CharaAnchor(go.transform).gameObject);
			// After Add, the new-record mark is read back by its field name and set to the
			// new_record sprite.
			Get<tk2dSprite>(result, "spNewRecordMark").SetSprite("new_record");
			// The point-get button is made first so its sprite can be stored as pointGetButton,
			// and the same object is listed last in arrayAnimButton.
			var pointGet = Scenes.Button("ResultPointGetButton", single, result.ClickPoingGet);
			Set(result, "pointGetButton", pointGet.GetComponent<tk2dSprite>(),
				"arrayAnimButton", new[]
				{
					Scenes.Button("ResultRetryButton", single, layout.ClickRetry).gameObject,
					Scenes.Button("ResultTitleButton", single, layout.ClickTitle).gameObject,
					Scenes.Button("ResultTwitterButton", single, layout.ClickTwitter).gameObject,
					Scenes.Button("ResultLINEButton", single, layout.ClickLINE).gameObject,
					pointGet.gameObject,
				},
				"arrayAnimButtonMulti", new[]
				{
					Scenes.Button("MultiRetryButton", multi, layout.ClickRetry).gameObject,
					Scenes.Button("MultiTitleButton", multi, layout.ClickTitle).gameObject,
				});
			// The network close button is wired to the layout but is not put in any button array.
			Scenes.Button("NetworkCloseButton", network, layout.ClickNetworkClose);
			return Fill(result, 2, UI_ARRAY);
		}

		/// <summary>The pause menu, its buttons wired to PauseManager's Click methods.</summary>
		static void BuildPause(Transform managers)
		{
			// The pause object stands in the middle of the screen, 20 in front. Every button hangs
			// under an inactive whole-screen Pause cover.
			var go = Scenes.Centre(Obj("PauseManager", managers), 20f);
			var root = Scenes.Cover(Obj("Pause", go.transform, false)).transform;
			var pause = Add<PauseManager>(go, "rootPause", root.gameObject);
			var suspend = Scenes.Button("PauseSuspendButton", root, pause.ClickInterruptionButton);
			// The suspend button gets a tk2dSlicedSprite beside the tk2dSprite that Button gave
			// it, and suspendButton holds that sliced sprite. The supporter buttons are stored by
			// transform in the order girl, boy, random.
			Set(pause, "soundButton", Scenes.Button("PauseSoundButton", root, pause.ClickSoundButton),
				"suspendButton", suspend.gameObject.AddComponent<tk2dSlicedSprite>(),
				"arraySupporterButton", new[]
				{
					Scenes.Button("SupporterGirlButton", root, pause.ClickSupporterFemaleButton).transform,
					Scenes.Button("SupporterBoyButton", root, pause.ClickSupporterMaleButton).transform,
					Scenes.Button("SupporterRandomButton", root, pause.ClickSupporterRandomButton).transform,
				});
			Scenes.Button("PauseCloseButton", root, pause.ClickCloseButton);
			Scenes.Button("PauseHelpButton", root, pause.ClickHelpButton);
			Scenes.Button("PauseTitleButton", root, pause.ClickTitleButton);
			// The retry and challenge buttons share one ChallengeAnchor, which the pause manager
			// keeps, so both share its active state.
			var challenge = Obj("ChallengeAnchor", root);
			Scenes.Button("PauseRetryButton", challenge.transform, pause.ClickRetryButton);
			Scenes.Button("PauseChallengeButton", challenge.transform, pause.ClickChallengeButton);
			Set(pause, "challengeAnchor", challenge);
			Fill(pause, 2, UI_ARRAY, root);
		}

		/// <summary>One root a main game mode (single, multi, network), hidden until the match shows it.</summary>
		static GameObject[] Modes(Transform parent, string name)
		{
			// Always makes three inactive roots, name0 to name2, in the single, multi, network
			// order that callers index by.
			return Enumerable.Range(0, 3).Select(i => Obj(name + i, parent, false)).ToArray();
		}

		/// <summary>A player's marks of the sets won, for up to five sets.</summary>
		static tk2dSprite[] SetMarks(Transform parent, string name)
		{
			// Makes three marks for each player, name0 to name2, all using the set_mark sprite.
			return Enumerable.Range(0, 3).Select(i => Child<tk2dSprite>(parent, name + i, "spriteName", "set_mark")).ToArray();
		}

		static tk2dSprite[] Digits(Transform parent, string name)
		{
			// Makes four digit sprites, name0 to name3, with no sprite chosen.
			return Enumerable.Range(0, 4).Select(i => Add<tk2dSprite>(Obj(name + i, parent))).ToArray();
		}

		/// <summary>The match camera above the player's end, looking down the desk, and its opening animation.</summary>
		public static Camera BuildCamera(Transform world, out Animation animCamera)
		{
			var cameraRoot = Obj("CameraRoot", world);
			// The animation sits on the root and the camera is a child at its origin, so CameraIn
			// moves the camera with the root.
			cameraRoot.transform.localPosition = CAMERA_POS;
			cameraRoot.transform.localEulerAngles = new Vector3(68.395f, 0f, 0f);
			animCamera = Add<Animation>(cameraRoot, "clip", new AnimationClip { name = "CameraIn" });
			return Add<Camera>(Obj("MainCamera", cameraRoot.transform), "fieldOfView", 60f);
		}

		static BoxCollider DropArea(Transform world, float side)
		{
			// A flat trigger 0.1 thick over one desk half, at the top height 7.35. Side -1 centres
			// it at z = -1.675, covering -3.35 to 0, and side 1 covers 0 to 3.35.
			var area = Add<BoxCollider>(Obj("DropArea", world), "isTrigger", true, "size", new Vector3(DESK_WIDTH, 0.1f, DESK_HALF_LENGTH));
			area.transform.localPosition = new Vector3(0f, DESK_TOP, side * DESK_HALF_LENGTH / 2f);
			return area;
		}

		public static T BuildBall<T>(Transform world) where T : MonoBehaviour
		{
			var root = Obj("BallRoot", world);
			var go = Obj("Ball", root.transform);
			// Only the ball object is on BALL_LAYER, not the shadows under the same root.
			go.layer = BALL_LAYER;
			go.AddComponent<MeshRenderer>();
			var rigid = Add<Rigidbody>(go, "useGravity", false);
			// With the ball's 0.7 and the desk's 0, the averaged bounce is (0.7 + 0) / 2 = 0.35.
			Add<SphereCollider>(go, "radius", 0.01f, "sharedMaterial", new PhysicMaterial { name = "Ball", bounciness = BALL_BOUNCINESS });
			// Both shadow renderers are the ball's siblings under BallRoot, so the ball's own
			// movement does not carry them.
			var ball = Add<T>(go, "rigid", rigid,
				"rendererShadow", Add<MeshRenderer>(Obj("Shadow", root.transform)),
				"rendererFloorShadow", Add<MeshRenderer>(Obj("FloorShadow", root.transform)));
			// Every ball except a ChallengeBall gets an inactive SmashEffect child.
			if (!(ball is ChallengeBall)) Set(ball, "smashEffect", Obj("SmashEffect", go.transform, false));
			return ball;
		}

		public static T BuildRacket<T>(Transform world, int no, Camera camera) where T : Racket
		{
			var root = Obj("RacketRoot" + no, world);
			// Racket 1's root is turned 180 degrees about y, so its local axes point the opposite
			// way from racket 0's.
			if (no == 1) root.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			var go = Obj("Racket" + no, root.transform);
			var baseRot = Obj("BaseRot", go.transform);
			// Each side's serve line, on its own end of the desk.
			var servePoint = Obj("ServePoint" + no, world);
			// The serve point hangs from World, not from the turned root, so its z is in world
			// terms: -4.1 for racket 0 and 4.1 for racket 1, each 0.75 past an end at 3.35.
			servePoint.transform.localPosition = new Vector3(0f, DESK_TOP, no == 0 ? -4.1f : 4.1f);
			// checkLayer holds the ball's layer alone. Racket 0 plays as Player, and any other
			// number plays as Cpu.
			var racket = Add<T>(go, "racketNo", no, "cameraTarget", camera, "rootBaseRot", baseRot.transform,
				"rootModel", Obj("Model", baseRot.transform).transform, "checkPoint", Obj("CheckPoint", go.transform).transform,
				"checkLayer", (LayerMask)(1 << BALL_LAYER), "servePoint", servePoint.transform,
				"playType", no == 0 ? Racket.PlayType.Player : Racket.PlayType.Cpu);
			// Only racket 1 of a MainRacket or a ChallengeRacket gets a CpuArtificialIntelligence.
			if (no == 1 && (racket is MainRacket || racket is ChallengeRacket)) Set(racket, "cpuAi", go.AddComponent<CpuArtificialIntelligence>());
			return racket;
		}

		/// <summary>The match's screen parts: the layout, score boards, result and pause.</summary>
		static void BuildLayout(Transform layer, Transform managers)
		{
			var fade = Obj("TransFade", managers);
			// The fade stands 60 in front under managers, and its touch object is an inactive
			// whole-screen TouchBlock.
			Add<TransFade>(Scenes.Front(fade, 60f), "matTransition", new[] { new Material { name = "transition" } }, "touchObj", Scenes.Cover(Obj("TouchBlock", fade.transform, false)));
			var layout = Add<LayoutManager>(Obj("LayoutManager", layer));
			layout.dialog = Scenes.AccessDialog(layout.transform, "OnlineAccessDialog", "Dialog");
			var result = BuildResult(layout);
			var displayGo = Obj("ScoreDisplay", layout.transform);
			Fill(Add<ScoreDisplay>(displayGo, "arrayRoot", Modes(displayGo.transform, "DisplayRoot"), "charAnchor", Scenes.CharaAnchor(displayGo.transform)), 2, UI_ARRAY);
			// A balloon for the single player, the single CPU and the versus back player; set marks for up to five sets.
			var balloon = Fill(Add<Balloon>(Obj("Balloon", layout.transform)), 2, 3);
			var multiGo = Obj("ScoreBoardMulti", layout.transform);
			// There is one ScoreSprite for each player, and separate set marks for the front and
			// back player.
			var multi = Add<ScoreBoardMulti>(multiGo, "arrayPointSprite", Enumerable.Range(0, 2).Select(i => Fill(Add<ScoreSprite>(Obj("MultiPoint" + i, multiGo.transform)), 2, 2)).ToArray(),
				"arrayFrontPlaterSetSprite", SetMarks(multiGo.transform, "FrontSetMark"), "arrayBackPlayerSetSprite", SetMarks(multiGo.transform, "BackSetMark"));
			Fill(multi, 2, 3);
			var roots = Modes(layout.transform, "LayoutRoot");
			Set(layout, "result", result, "scoreDisplay", displayGo.GetComponent<ScoreDisplay>(), "balloon", balloon, "scoreBoardMulti", multi,
				"arrayLayoutRoot", roots, "textSingleArea", Child<TextMesh>(roots[0].transform, "textSingleArea"));
			Fill(layout, 2, UI_ARRAY);
			// The pause menu is built after the layout and goes under managers.
			BuildPause(managers);
			// Only the first two layout roots, single and multi, get a pause button, so the
			// network root has none.
			foreach (var root in Get<GameObject[]>(layout, "arrayLayoutRoot").Take(2))
			{
				Scenes.Button("PauseButton", root.transform, layout.ClickPause);
			}
		}
	}
}
