using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.Build;
using static Host.MainGame;

namespace Host
{
	/// <summary>
	/// The challenge mode: the stage data beside the managers, the CHALLENGE_SELECT layer (a
	/// repeating page an area on a scroll), the CHALLENGE layer (the desk world, the stage anchor,
	/// the stock and time texts) and the prefabs it makes (the stages, the start call, the result).
	/// The stages are scene data in their plainest form: targets on the far half, serve machines at
	/// the far end, a rival for the rally stages.
	/// </summary>
	public static class Challenge
	{
		const int AREA_NUM = 2;
		static readonly float PAGE_WIDTH = Screen.width;
		/// <summary>Where the challenge screen's parts stand: the top middle of the screen.</summary>
		static readonly Vector3 UI_POS = new Vector3(Screen.width / 2f, Screen.height - 100f, 0f);

		public static void Build(GameObject[] layers, Transform managers)
		{
			var areas = Enumerable.Range(0, AREA_NUM).Select(a => new ChallengeStageData.AreaList
			{
				stagePrefab = Enumerable.Range(0, ChallengeData.STAGE_ONESET_NUM).Select(s => Engine.BuildPrefab(() => Stage(a, s)).GetComponent<ChallengeStage>()).ToArray(),
			}).ToArray();
			Add<ChallengeStageData>(Obj("ChallengeStageData", managers), "stageList", areas);
			BuildSelect(layers[(int)SceneManager.SceneType.CHALLENGE_SELECT]);
			BuildLayer(layers[(int)SceneManager.SceneType.CHALLENGE]);
		}

		/// <summary>The area pages: the scroll repeats one page three times and refills them around the current area.</summary>
		static void BuildSelect(GameObject layer)
		{
			var t = layer.transform;
			var select = Add<Scene_ChallengeSelect>(layer);
			var go = Obj("AreaScroll", t);
			var content = Obj("AreaScrollContent", go.transform);
			var scroll = Add<ScrollManager>(go, "mScrollTypeHorizon", ScrollManager.SCROLL_TYPE.LEFT, "mScrollObj", content,
				"mEndAnchor", Obj("AreaScrollEnd", go.transform), "mAutoScrollAnchor", new[] { Vector3.zero, new Vector3(-PAGE_WIDTH, 0f, 0f) },
				"isRepeatScroll", true, "repeatObject", Engine.BuildPrefab(AreaPage), "repeatInterval", PAGE_WIDTH);
			Set(scroll, Menus.PAGE_SCROLL);
			Set(select, "scrollManager", Fill(scroll),
				"rightArrow", Scenes.Button("RightArrowButton", t, select.ClickRightArrow).gameObject,
				"leftArrow", Scenes.Button("LeftArrowButton", t, select.ClickLeftArrow).gameObject);
			Scenes.Button("ChallengeTitleButton", t, select.ClickTitleButton);
			Scenes.Button("ChallengeBackButton", t, select.ClickReturnButton);
			Fill(select);
		}

		/// <summary>One area's page: its name, five stage buttons with their clear marks, the lock, and the coming-soon page past the last area.</summary>
		static GameObject AreaPage()
		{
			var go = Obj("AreaPage");
			var normal = Obj("NormalPage", go.transform);
			var marks = new GameObject[ChallengeData.STAGE_ONESET_NUM];
			var buttons = Enumerable.Range(0, ChallengeData.STAGE_ONESET_NUM).Select(i =>
			{
				var frame = Scenes.Button("StageButton" + i, normal.transform);
				frame.transform.localPosition = new Vector3(0f, 900f - 150f * i, 0f);
				Child<MeshRenderer>(frame.transform, "Thumbnail");
				marks[i] = Child<tk2dSprite>(frame.transform, "ClearMark" + i, "spriteName", "clear_mark").gameObject;
				return Add<ChallengeSelectButton>(frame.gameObject, "buttonFrame", frame);
			}).ToArray();
			// The lock lies over its own page's stage buttons.
			var lockObj = Scenes.Cover(Scenes.Front(Obj("Lock", normal.transform), 1f), new Vector2(PAGE_WIDTH, Screen.height * 2f));
			var area = Add<ChallengeSelectAreaBase>(go, "challengeSelectButton", buttons, "clearMark", marks,
				"areaText", Child<TextMesh>(normal.transform, "AreaName"), "normalPage", normal, "lockObj", lockObj,
				"lockSprite", Child<tk2dSprite>(lockObj.transform, "LockSprite", "spriteName", "lock").gameObject,
				"comingSoonPage", Child<TextMesh>(go.transform, "ComingSoon", "text", "敬请期待").gameObject);
			Scenes.Button("LockButton", lockObj.transform, area.ClickLockButton);
			return go;
		}

		/// <summary>The stage world and its screen: the desk, the ball, the two rackets, the managers, the stock, time and rally texts.</summary>
		static void BuildLayer(GameObject layer)
		{
			var world = Obj("ChallengeWorld", layer.transform).transform;
			var camera = BuildCamera(world, out _);
			var desk = new[] { -1f, 1f }.Select(side => Tagged(Add<BoxCollider>(Obj("fbx_Desk", world), "center", new Vector3(0f, DESK_TOP / 2f, side * DESK_HALF_LENGTH / 2f),
				"size", new Vector3(DESK_WIDTH, DESK_TOP, DESK_HALF_LENGTH)), "Desk")).ToArray();
			Tagged(Net("net_00").transform, "Net").SetParent(world, false);
			Tagged(Add<BoxCollider>(Obj("Floor", world), "center", new Vector3(0f, -0.5f, 0f), "size", new Vector3(100f, 1f, 100f)), "Floor");
			var ball = BuildBall<ChallengeBall>(world);
			ball.tag = "Ball";
			// The ball waits above the player's end until the stage sets it.
			ball.transform.localPosition = new Vector3(0f, 8.2f, -3.7f);
			ball.Rigid.isKinematic = true;
			Set(ball, "trailRenderer", ball.gameObject.AddComponent<TrailRenderer>());
			Fill(ball, 1, 2);
			var rackets = new[] { BuildRacket<ChallengeRacket>(world, 0, camera), BuildRacket<ChallengeRacket>(world, 1, camera) };
			foreach (var racket in rackets) Set(racket, "effectReceiveDefault", Obj("EffectReceiveDefault", racket.transform));

			var ui = Obj("ChallengeUI", layer.transform);
			ui.transform.localPosition = UI_POS;
			var texts = new[] { "limitTimeText", "limitTimeValueText", "rallyText", "rallynumText", "customTitleText", "customText" }
				.SelectMany(name => new object[] { name, Child<TextMesh>(ui.transform, name.Replace("Text", "")) }).ToList();
			foreach (var text in texts.OfType<TextMesh>()) text.gameObject.AddComponent<MeshRenderer>();
			var stock = Obj("StockNum", ui.transform);
			Add<ChallengePlayerManager>(Obj("ChallengePlayerManager", world), texts.Concat(new object[] { "ball", ball, "arrayRacket", rackets,
				"cameraTarget", camera, "deskColliderList", desk, "rootEffect", Obj("EffectRoot", world).transform,
				"displayStockNum", Add<DisplayStockNum>(stock, "stockMarkRoot", Child<tk2dSprite>(stock.transform, "StockMark", "spriteName", "stock").gameObject,
					"endlessMark", Hidden(Child<tk2dSprite>(stock.transform, "EndlessMark", "spriteName", "endless").gameObject)) }).ToArray());
			Add<ChallengeStageManager>(Obj("ChallengeStageManager", world), "stageCreateAnchor", Obj("StageAnchor", world).transform);

			var scene = Add<Scene_Challenge>(layer, "uiAnchor", ui.transform, "invisibleScreenShotObj", new[] { ui },
				"startProdutionPref", Engine.BuildPrefab(StartCall).GetComponent<StartProduction>(),
				"resultManagerPref", Engine.BuildPrefab(ResultPrefab).GetComponent<ChallengeResult>());
			Scenes.Button("ChallengePauseButton", ui.transform, scene.ClickPauseBtn);
			Scenes.Button("ChallengeRetryButton", ui.transform, scene.ClickRetryBtn);
			Scenes.Button("ChallengeScreenShotButton", ui.transform, scene.ClickScreenShotBtn);
			// The debug panel, shown only in a debug build (ChallengeData.DEBUG).
			var debugGo = Obj("ChallengeDebug", ui.transform);
			var debug = Add<ChallengeDebug>(debugGo, "invisibleScreenShotObj", new GameObject[0]);
			Set(debug, "debugBtnList", new[]
			{
				Scenes.Button("DebugScreenShotButton", debugGo.transform, debug.ClickScreenShotBtn).gameObject,
				Scenes.Button("DebugClearButton", debugGo.transform, debug.ClickChallengeClear).gameObject,
			});
			Scenes.Button("DebugButton", debugGo.transform, debug.ClickDebugBtn);
			Resources.Register("EffectReceive_0", () => Engine.BuildPrefab(() => Add<ParticleSystem>(Obj("EffectReceive_0")).gameObject));
		}

		static GameObject Hidden(GameObject go)
		{
			go.SetActive(false);
			return go;
		}

		static T Tagged<T>(T component, string tag) where T : Component
		{
			component.gameObject.tag = tag;
			return component;
		}

		static GameObject StartCall()
		{
			var go = Obj("StartProduction");
			Add<StartProduction>(go, "text", new[] { Child<TextMesh>(go.transform, "StartText", "text", "开始！").gameObject });
			return go;
		}

		/// <summary>The result: the clear or fail mark on its path, the buttons, the share and screenshot.</summary>
		static GameObject ResultPrefab()
		{
			var go = Obj("ChallengeResult");
			var paths = new[] { "ClearPath", "FailPath" }.Select(name =>
			{
				var path = Child<iTweenPath>(go.transform, name, "pathName", name);
				path.nodes.Add(new Vector3(0f, 300f, 0f));
				path.nodes.Add(Vector3.zero);
				return path;
			}).ToArray();
			var result = Add<ChallengeResult>(go, "resultMarkMovePath", paths, "characterAnchor", Scenes.CharaAnchor(go.transform, UI_POS));
			var screenShot = Scenes.Button("ResultScreenShotButton", go.transform, result.ClickScreenShotBtn);
			screenShot.transform.localScale = Vector3.zero;
			Set(result, "screenShotBtn", screenShot.gameObject, "retryBtn", Scenes.Button("ResultRetryButton", go.transform, result.ClickRetryBtn).gameObject);
			Get<GameObject>(result, "retryBtn").SetActive(false);
			Scenes.Button("ResultNextButton", go.transform, result.ClickNextBtn);
			Scenes.Button("ResultChallengeButton", go.transform, result.ClickChallengeBtn);
			Scenes.Button("ResultTitleButton", go.transform, result.ClickTitleBtn);
			Scenes.Button("ResultTwitterButton", go.transform, result.ClickTwitterBtn);
			Scenes.Button("ResultLINEButton", go.transform, result.ClickLineBtn);
			Fill(result, 1, 2);
			Get<tk2dSpriteController>(result, "resultMark").TextureName = "challenge_result_0";
			return go;
		}

		/// <summary>What each stage asks: its clear type, its limits, and the things on the desk.</summary>
		static GameObject Stage(int area, int no)
		{
			var go = Obj("ChallengeStage_" + area + "_" + no);
			var t = go.transform;
			var stage = Add<ChallengeStage>(go, "thumbnail", new Texture2D { name = "thumbnail_" + area + "_" + no },
				"objList", new List<ChallengeObj>(), "hitCheckList", new List<ChallengeHitCheck>(), "serveMachineList", new List<ServeMachine>(),
				"stockNum", 3, "clearNeedNum", 1, "stopTimeLimit", 6f, "serveType", ChallengeData.ServeType.MACHINE);
			switch (area * ChallengeData.STAGE_ONESET_NUM + no)
			{
				case 0:
					Set(stage, "clearType", ChallengeData.ClearType.TARGET_DROP, "clearConditions", "把目标打下桌子！");
					Target(stage, "Target", new Vector3(0f, 0f, 1.5f), new Vector3(DESK_WIDTH - 0.2f, 0.5f, 0.3f));
					break;
				case 1:
					Set(stage, "clearType", ChallengeData.ClearType.TARGET_FALL, "clearConditions", "在时间内把目标打倒！",
						"playType", ChallengeData.PlayType.STOCK_AND_LIMIT_TIME, "limitTime", 60, "stockNum", 5);
					Target(stage, "Target", new Vector3(0f, 0f, 1.5f), new Vector3(DESK_WIDTH - 0.2f, 0.8f, 0.3f));
					break;
				case 2:
					Set(stage, "clearType", ChallengeData.ClearType.CONTACT_CHECK, "clearConditions", "把球打到目标上！", "stockNum", 5);
					var panel = Panel(t, "TargetPanel", "Target", new Vector3(0f, 0.05f, 1.7f), new Vector3(DESK_WIDTH, 0.1f, 3f), "IS_ONLY_ONE_CHECK", true);
					stage.hitCheckList.Add(panel);
					Fill(Add<ChallengeSwitch>(Obj("Switch", t), "challengeHitCheck", panel, "buttonOnTex", new Texture2D { name = "switch_on" }), 1);
					break;
				case 3:
					Set(stage, "clearType", ChallengeData.ClearType.TARGET_DROP, "clearConditions", "别碰到花瓶，把目标打下桌子！", "isFailureStockNotEnough", true);
					Target(stage, "Target", new Vector3(0f, 0f, 2.8f), new Vector3(DESK_WIDTH - 0.2f, 0.5f, 0.3f));
					Target(stage, "Object", new Vector3(0f, 0f, 1.2f), new Vector3(1.2f, 0.4f, 0.3f), "IS_BALL_HIT_NG", true);
					Add<ChallengeCheckNg>(Obj("TwoBoundNg", t), "IS_BALL_TWO_BOUND", true);
					break;
				case 4:
					Set(stage, "clearType", ChallengeData.ClearType.RALLY, "clearConditions", "和对手拉力2次！", "clearNeedNum", 2, "isEnemy", true,
						"serveType", ChallengeData.ServeType.MYSELF, "playType", ChallengeData.PlayType.LIMIT_TIME, "limitTime", 90);
					break;
				case 5:
					// The boxes light up in an order to hit them in; each is a note of the scale.
					Set(stage, "clearType", ChallengeData.ClearType.CONTACT_CHECK, "clearConditions", "按闪光的顺序打中盒子！", "clearNeedNum", 3, "stockNum", 10);
					var boxes = Enumerable.Range(0, 8).Select(i => Panel(t, "PianoBox" + i, "Untagged", new Vector3(-2.4f + 0.6f * i, 0.15f, 1.5f), new Vector3(0.6f, 0.3f, 2.5f),
						"seIndex", AudioManager.SE_INDEX.SE_PIANO_DO + i)).ToArray();
					foreach (var box in boxes) box.gameObject.AddComponent<SpriteRenderer>();
					stage.hitCheckList.AddRange(boxes);
					Add<Judgment>(Obj("Judgment", t), "hitCheckList", boxes, "CHANGE_COLOR", Color.yellow);
					break;
				case 6:
					Set(stage, "clearType", ChallengeData.ClearType.TARGET_FALL, "clearConditions", "从右到左依次打倒橡皮！", "clearNeedNum", 3, "stockNum", 6);
					Add<Stage_EraserFallFromRightToLeft>(Obj("EraserOrder", t), "eraseList",
						new[] { 1.5f, 0f, -1.5f }.Select(x => Target(stage, "Target", new Vector3(x, 0f, 1.5f), new Vector3(1.4f, 0.5f, 0.3f))).ToArray());
					break;
				case 7:
					Set(stage, "clearType", ChallengeData.ClearType.TARGET_FALL, "clearConditions", "先打到墙，再把胶棒打倒！", "stockNum", 5);
					var wall = Panel(t, "Wall", "Untagged", new Vector3(0f, 0.75f, DESK_HALF_LENGTH + 0.3f), new Vector3(DESK_WIDTH + 2f, 1.5f, 0.2f));
					Add<Stage_ReclectFallGlueStick>(Obj("GlueStickRule", t), "wall", wall,
						"glueStick", new[] { Target(stage, "Target", new Vector3(0f, 0f, 1.5f), new Vector3(DESK_WIDTH - 0.2f, 0.9f, 0.2f)) });
					break;
				case 8:
					Set(stage, "clearType", ChallengeData.ClearType.TARGET_FALL, "clearConditions", "打倒转盘上的棒子，合计150分！", "clearNeedNum", 15, "stockNum", 8);
					var turntable = Obj("Turntable", t);
					turntable.transform.localPosition = new Vector3(0f, 0f, 1.6f);
					var sticks = new[] { -1.2f, 0f, 1.2f }.Select(x => Target(stage, "Target", new Vector3(x, 0f, 0f), new Vector3(1.1f, 0.7f, 0.3f), "ADD_VALUE", 5)).ToArray();
					foreach (var stick in sticks) stick.transform.SetParent(turntable.transform, false);
					Add<Stage_RollingPinponDrop>(turntable, "y", 0.5f, "sticklist", sticks);
					Add<Stage_GetPointOneHundredFifty>(Obj("PointCounter", t));
					break;
				default:
					// The dragon breathes fire balls at the player's racket; knock it off the desk first.
					Set(stage, "clearType", ChallengeData.ClearType.TARGET_DROP, "clearConditions", "在龙的火球打到球拍前把龙打下桌子！", "stockNum", 5);
					var dragon = Target(stage, "Target", new Vector3(0f, 0f, 2f), new Vector3(DESK_WIDTH - 0.4f, 0.8f, 0.4f));
					// The dragon aims at its shadow ball behind the player's end.
					var shadow = Obj("DragonShadow", t);
					shadow.transform.localPosition = new Vector3(0f, DESK_TOP + 0.5f, -DESK_HALF_LENGTH - 0.5f);
					shadow.AddComponent<MeshRenderer>();
					Add<SphereCollider>(shadow, "isTrigger", true);
					Fill(Add<DoragonShadow>(shadow, "rigid", Add<Rigidbody>(shadow, "isKinematic", true, "useGravity", false),
						"trailRenderer", shadow.AddComponent<TrailRenderer>()), 1, 2);
					var turret = Obj("Turret", dragon.transform);
					var muzzle = Obj("Muzzle", turret.transform);
					muzzle.transform.localPosition = new Vector3(0f, 0f, 0.5f);
					var bullet = Engine.BuildPrefab(() =>
					{
						var fire = Obj("DragonFire");
						Add<SphereCollider>(fire, "radius", 0.2f);
						Add<Rigidbody>(fire, "useGravity", false);
						Add<DragonBall>(fire, "ExploadObj", Engine.BuildPrefab(() => Add<ParticleSystem>(Obj("Explosion")).gameObject));
						return fire;
					});
					Add<DragonBreath>(dragon.gameObject, "turret", turret.transform, "muzzle", muzzle.transform,
						"DragonBulletPrefab", bullet, "SceneObj", go, "burnObj", Obj("Burn", dragon.transform, false), "ObjectTarget", shadow);
					break;
			}
			var machine = Obj("ServeMachine", t);
			// The machine stands 2 above and 1 behind the far end and lobs over the targets onto the player's half.
			machine.transform.localPosition = new Vector3(0f, DESK_TOP + 2f, DESK_HALF_LENGTH + 1f);
			stage.serveMachineList.Add(Add<ServeMachine>(machine, "servePos", new List<Vector3> { new Vector3(0f, -2f, -6f), new Vector3(0.8f, -2f, -5.5f) },
				"serveTime", new ServeMachine.ServeTime(0.5f, 0.7f)));
			return go;
		}

		/// <summary>A part of the desk that counts the ball's touches; tagged Target when its touches count to the clear.</summary>
		static ChallengeHitCheck Panel(Transform stage, string name, string tag, Vector3 pos, Vector3 size, params object[] fields)
		{
			var panel = Tagged(Add<BoxCollider>(Obj(name, stage), "isTrigger", true, "size", size), tag);
			panel.transform.localPosition = new Vector3(pos.x, DESK_TOP + pos.y, pos.z);
			return Add<ChallengeHitCheck>(panel.gameObject, new object[] { "IS_MOMENT", true, "IS_BALL_CHECK", true }.Concat(fields).ToArray());
		}

		/// <summary>A thing standing on the desk, knocked about by the ball: a target, or an object not to be touched.</summary>
		static ChallengeObj Target(ChallengeStage stage, string tag, Vector3 pos, Vector3 size, params object[] fields)
		{
			var go = Obj(tag, stage.transform);
			go.tag = tag;
			go.transform.localPosition = new Vector3(pos.x, DESK_TOP + size.y / 2f, pos.z);
			Add<BoxCollider>(go, "size", size);
			Add<Rigidbody>(go, "mass", 0.3f);
			var obj = Add<ChallengeObj>(go, fields);
			stage.objList.Add(obj);
			return obj;
		}
	}
}
