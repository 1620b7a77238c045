using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	/// <summary>
	/// The GACHA layer: a desk with six capsules on its far half, a ball tossed from the far end
	/// toward the player's racket, the slow-motion gate in front of the capsules, and the title,
	/// menu and result screens wired to their Click methods.
	/// </summary>
	public static class Gacha
	{
		/// <summary>
		/// The capsules stand in two rows, at z 1.5 and 2.5; the slow-motion gate sits 0.8 in front
		/// of the nearer row.
		/// </summary>
		const float CAPSULE_ROW_Z = 1.5f;

		public static void BuildLayer(GameObject layer)
		{
			var t = layer.transform;
			var scene = Add<Scene_Gacha>(layer);
			var world = Obj("GachaWorld", t).transform;
			// The camera's opening animation is not used on this layer.
			var camera = MainGame.BuildCamera(world, out _);
			var desk = MainGame.Desk(GameDataParams.DeskType.NORMAL);
			// Passing false keeps the desk's local layout under the world instead of its world
			// position.
			desk.transform.SetParent(world, false);
			desk.name = "fbx_Desk";
			// Centre -0.5 and height 1 put the floor's top face at y = 0.
			Add<BoxCollider>(Obj("Floor", world), "center", new Vector3(0f, -0.5f, 0f), "size", new Vector3(100f, 1f, 100f));

			var ball = BuildBall(world);
			var toss = Obj("BallToss", world);
			// The toss starts at z 3, over the far end, and aims 2 units nearer the player and 0.4
			// lower.
			toss.transform.localPosition = new Vector3(0f, 10f, 3f);
			var target = Obj("TossTarget", world);
			target.transform.localPosition = new Vector3(0f, 9.6f, 1f);
			var ballToss = Add<GachaBallToss>(toss, "ball", ball, "rigid", ball.Rigid, "Target", target);

			var listGo = Obj("CapsuleList", world);
			var positions = Enumerable.Range(0, 6).Select(i =>
			{
				var pos = Obj("CapsulePos" + i, listGo.transform);
				// i / 3 is integer division, so i = 0..2 sit at z 1.5 and i = 3..5 at z 2.5; x
				// cycles -1.2, 0, 1.2.
				pos.transform.localPosition = new Vector3((i % 3 - 1) * 1.2f, MainGame.DESK_TOP, CAPSULE_ROW_Z + i / 3);
				return pos;
			}).ToArray();
			var capsuleList = Add<GachaCapsuleList>(listGo, "capsulePos", positions, "sceneGacha", scene,
				"hitEffectPrefab", Engine.BuildPrefab(() => Obj("CapsuleHitEffect")));
			Set(capsuleList, "capsuleList", capsuleList);
			// The gate spans the desk's width and the 0.8 above its top. It is centred at z 0.7
			// with a depth of 0.2, so the ball crosses it before reaching the near capsules, whose
			// 0.8 boxes start at z 1.1.
			Add<GachaSlowMotion>(Add<BoxCollider>(Obj("SlowMotionGate", world), "isTrigger", true,
				"center", new Vector3(0f, MainGame.DESK_TOP + 0.4f, CAPSULE_ROW_Z - 0.8f), "size", new Vector3(MainGame.DESK_WIDTH, 0.8f, 0.2f)).gameObject,
				"capsuleList", capsuleList);

			// Racket 0 is the player's, at the near end.
			var racket = MainGame.BuildRacket<GachaRacket>(world, 0, camera);
			var title = BuildTitle(t, scene, world);
			var menu = BuildMenu(t, scene);
			// The capsule prefabs are indexed by kind 0..5. The menu's active object is read back
			// from the field BuildMenu set, so BuildMenu has to run first.
			Set(scene, "capsulePrefab", Enumerable.Range(0, 6).Select(Capsule).ToList(),
				"title", title, "result", BuildResult(t, scene), "menu", menu, "ball", ball, "racket", racket,
				"capsuleList", capsuleList, "ballToss", ballToss, "camera3D", camera,
				"invisibleScreenShotObj", new[] { Get<GameObject>(menu, "active") });
		}

		static GachaBall BuildBall(Transform world)
		{
			var ball = MainGame.BuildBall<GachaBall>(world);
			ball.name = "PIngPong_Ball";
			var bound = Obj("BoundPoint", world);
			bound.AddComponent<MeshRenderer>();
			Fill(Add<BoundPoint>(bound));
			// The trail effect is created inactive.
			Set(ball, "boundPoint", bound.transform, "trailEffect", Obj("TrailEffect", ball.transform, false));
			return ball;
		}

		/// <summary>A capsule of one kind: a box that falls onto the desk, with two lids.</summary>
		static GachaCapsule Capsule(int kind)
		{
			return Engine.BuildPrefab(() =>
			{
				var go = Obj("Capsule" + kind);
				Add<BoxCollider>(go, "size", new Vector3(0.8f, 0.8f, 0.8f));
				// The rigidbody keeps Unity's default gravity, which is what drops the capsule
				// onto the desk.
				return Add<GachaCapsule>(go, "num", kind, "Rigid", go.AddComponent<Rigidbody>(),
					"upperLid", Obj("UpperLid", go.transform), "lowerLid", Obj("LowerLid", go.transform)).gameObject;
			}).GetComponent<GachaCapsule>();
		}

		static GachaTitle BuildTitle(Transform t, Scene_Gacha scene, Transform world)
		{
			var go = Obj("GachaTitle", t);
			var active = Obj("TitleActive", go.transform);
			var title = Add<GachaTitle>(go, "sceneGacha", scene, "active", active, "title", Obj("TitleLogo", active.transform));
			// The two title rackets stand 1.5 to each side, 1 above the desk top, on the player's
			// half.
			title.racketObj1 = TitleRacket(world, -1.5f);
			title.racketObj2 = TitleRacket(world, 1.5f);
			Scenes.Button("GachaStartButton", active.transform, title.ClickStart);
			Scenes.Button("GachaReturnButton", active.transform, title.ClickReturn);
			return title;
		}

		static GachaRacketObj TitleRacket(Transform world, float x)
		{
			var go = Obj("TitleRacket", world);
			go.transform.localPosition = new Vector3(x, MainGame.DESK_TOP + 1f, -2f);
			return go.AddComponent<GachaRacketObj>();
		}

		static GachaMenu BuildMenu(Transform t, Scene_Gacha scene)
		{
			var go = Obj("GachaMenu", t);
			// The menu starts hidden, and all its buttons live under this object.
			var active = Obj("MenuActive", go.transform, false);
			var menu = Add<GachaMenu>(go, "sceneGacha", scene, "active", active, "frame", Obj("MenuFrame", active.transform),
				"pointObj", Obj("MenuPoint", active.transform), "textHavePoint", Child<TextMesh>(active.transform, "GachaHavePoint"));
			Set(menu, "getPointBt", Scenes.Button("GachaPointGetButton", active.transform, menu.ClickPoingGet).GetComponent<tk2dSprite>());
			Scenes.Button("GachaVideoButton", active.transform, menu.ClickPlayMove);
			return menu;
		}

		static GachaResult BuildResult(Transform t, Scene_Gacha scene)
		{
			var go = Obj("GachaResult", t);
			// The result screen also starts hidden.
			var active = Obj("ResultActive", go.transform, false);
			var a = active.transform;
			var result = Add<GachaResult>(go, "sceneGacha", scene, "active", active,
				"racketListManager", ((GameObject)Resources.Load("RacketListManager")).GetComponent<RacketListManager>(),
				"racketNameText", Child<TextMesh>(a, "GachaRacketName"), "racketMessage", Child<TextMesh>(a, "GachaRacketMessage"),
				"rareStar", Enumerable.Range(0, 3).Select(i => Child<TextMesh>(a, "GachaStar" + i, "text", "★").gameObject).ToArray());
			Set(result, "titleBt", Scenes.Button("GachaTitleButton", a, result.ClickTitle).gameObject,
				"retryBt", Scenes.Button("GachaRetryButton", a, result.ClickRetry).gameObject,
				"LineBt", Scenes.Button("GachaLINEButton", a, result.ClickLine).gameObject,
				"TwitterBt", Scenes.Button("GachaTwitterButton", a, result.ClickTwitter).gameObject,
				"CameraBt", Scenes.Button("GachaCameraButton", a, result.ClickCamera).gameObject);
			return Fill(result, 2, 0, a);
		}
	}
}
