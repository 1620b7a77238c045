using System;
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	/// <summary>The game's scenes and prefabs in their plainest form: the objects and references its scripts look up.</summary>
	public static class Scenes
	{
		/// <summary>The layer of the screen's parts, whose touch extents the match's bodies pass through.</summary>
		public const int UI_LAYER = 5;
		static readonly Vector2 BUTTON_SIZE = new Vector2(100f, 100f);
		static readonly Vector2 WHOLE_SCREEN = new Vector2(Screen.width * 2f, Screen.height * 2f);

		public static void Register()
		{
			for (int layer = 0; layer < 32; layer++) Physics.IgnoreLayerCollision(UI_LAYER, layer);
			Engine.RegisterScene("Scene_Loading", () => Add<Scene_Loading>(Obj("Scene_Loading")));
			Engine.RegisterScene("Scene_Main", BuildMain);
			Engine.RegisterScene("Scene_TableTennis", BuildTableTennis);
			Resources.Register(ResourceName.AUDIO_MANAGER, () => Engine.BuildPrefab(AudioManagerPrefab));
			Resources.Register("RoginBonusDialog", () => Engine.BuildPrefab(RoginBonusPrefab));
			Resources.Register("RacketListManager", () => Engine.BuildPrefab(RacketListPrefab));
			MainGame.Register();
		}

		static GameObject AudioManagerPrefab()
		{
			var go = Obj("AudioManager");
			Add<AudioManager>(go,
				"arrayBgmName", Names<AudioManager.BGM_INDEX>("BGM/"),
				"arraySeName", Names<AudioManager.SE_INDEX>("SE/"));
			return go;
		}

		static GameObject RoginBonusPrefab()
		{
			var go = Obj("RoginBonusDialog");
			var dialog = Cover(Obj("Dialog", go.transform, false));
			Child<TextMesh>(dialog.transform, "Text").text = "登录奖励";
			var bonus = Add<RoginBonus>(go, "dialog", dialog);
			Button("RoginBonusCloseButton", dialog.transform, bonus.ClickClose);
			return go;
		}

		/// <summary>The racket models, blank: a mesh with a material a colour and the hit box the rackets measure.</summary>
		static GameObject RacketListPrefab()
		{
			var go = Obj("RacketListManager");
			var models = Enumerable.Range(0, GameDataParams.GetRacketNum()).Select(i =>
			{
				var model = Obj("Racket" + i, go.transform);
				model.AddComponent<MeshFilter>();
				model.AddComponent<MeshRenderer>();
				Add<BoxCollider>(model, "size", new Vector3(0.4f, 0.2f, 1.4f), "isTrigger", true);
				Add<RacketScript>(model, "colorMaterial", Enumerable.Range(0, 3).Select(c => new Material { name = "racket" + i + "_" + c }).ToArray());
				return model;
			}).ToList();
			Add<RacketListManager>(go, "objList", models);
			return go;
		}

		static string[] Names<T>(string folder) where T : struct, Enum
		{
			return Enum.GetNames(typeof(T)).Where(n => n != "MAX_NUM").Select(n => folder + n).ToArray();
		}

		static void BuildMain()
		{
			Add<Scene_Blank>(Obj("Scene_Blank"), "spFade", Add<tk2dSprite>(Obj("Fade")));
			UnityEngine.Object.Instantiate(Resources.Load(ResourceName.AUDIO_MANAGER));
		}

		/// <summary>
		/// The game scene: the managers, and one layer object for each SceneManager.SceneType that
		/// the game's SceneManager switches between.
		/// </summary>
		static void BuildTableTennis()
		{
			var root = Obj("Scene_TableTennis").transform;
			var uiCamera = Obj("UICamera", root);
			// Behind every part of the screen; the login bonus stands 300 in front of the title.
			uiCamera.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -1000f);
			var camera = Add<Camera>(uiCamera, "orthographic", true, "orthographicSize", Screen.height / 2f);
			var tk2dCamera = Add<tk2dCamera>(uiCamera);
			Fill(Add<TouchManager>(Obj("TouchManager", root), "mTk2dCamera", tk2dCamera, "myCamera", camera));
			Add<TouchHelper>(Obj("TouchHelper", root));

			var layers = Enum.GetNames(typeof(SceneManager.SceneType)).Where(n => n != "MAX")
				.Select(n => Obj(n, root, false)).ToArray();
			Fill(Add<SceneManager>(Obj("SceneManager", root), "arrayLayer", layers,
				"arrayReloadScene", new[] { SceneManager.SceneType.CHALLENGE_SELECT, SceneManager.SceneType.CHALLENGE }));
			BuildDialog(root);
			var character = Obj("CharacterManager", root);
			var foggy = Obj("FoggyEffect", character.transform, false);
			var particle = Obj("Foggy", foggy.transform);
			particle.AddComponent<ParticleSystem>();
			particle.AddComponent<ParticleScaler>();
			var word = Obj("Word", character.transform);
			// The face and the hands stand on the body: they show, move and hide with it.
			var body = Child<tk2dSprite>(character.transform, "caddieSprite");
			Fill(Add<CharacterManager>(character, "exclamationSprite", new GameObject[3], "foggyEffect", foggy,
				"wordObj", word, "wordText", Child<TextMesh>(word.transform, "wordText"), "caddieSprite", body,
				"faceSprite", Child<tk2dSprite>(body.transform, "faceSprite"), "boyHandSprite", Child<tk2dSprite>(body.transform, "boyHandSprite"),
				"girlHandSprite", new[] { Child<tk2dSprite>(body.transform, "girlHandSprite0"), Child<tk2dSprite>(body.transform, "girlHandSprite1") }));
			BuildHelp(root);
			BuildPoints(root);
			BuildScreenShot(root);
			Add<NiftyNetwork>(Obj("NiftyNetwork", root));
			Title.Build(layers[(int)SceneManager.SceneType.TITLE]);
			Menus.BuildRacketSelect(layers[(int)SceneManager.SceneType.RACKET_SELECT]);
			Menus.BuildAreaSelect(layers[(int)SceneManager.SceneType.AREA_SELECT]);
			Menus.BuildMultiMenu(layers[(int)SceneManager.SceneType.MULTI_MENU]);
			Menus.BuildOnline(layers[(int)SceneManager.SceneType.ONLINE_BATTLE]);
			Gacha.BuildLayer(layers[(int)SceneManager.SceneType.GACHA]);
			var fade = Obj("Fade", root);
			Add<Fade>(fade, "spFade", Child<tk2dSprite>(fade.transform, "FadeSprite", "color", new Color(0f, 0f, 0f, 0f)));
			MainGame.BuildLayer(layers[(int)SceneManager.SceneType.MAIN_GAME], root);
			Tutorial.BuildLayer(layers[(int)SceneManager.SceneType.TUTORIAL]);
			Menus.BuildSchoolSeries(layers[(int)SceneManager.SceneType.SCHOOL_SERIES]);
			Challenge.Build(layers, root);
		}

		/// <summary>A tappable sprite whose tap runs the given click.</summary>
		public static tk2dButtonController Button(string name, Transform parent, Action click = null)
		{
			var go = Obj(name, parent);
			go.AddComponent<tk2dSprite>();
			Cover(go, BUTTON_SIZE);
			var button = go.AddComponent<tk2dButtonController>();
			if (click != null) button.AddClickEvent(click);
			return button;
		}

		/// <summary>Gives a part of the screen the extent that takes the touch (the whole screen unless told).</summary>
		public static GameObject Cover(GameObject go, Vector2? size = null)
		{
			var extent = size ?? WHOLE_SCREEN;
			go.layer = UI_LAYER;
			Add<BoxCollider>(go, "size", new Vector3(extent.x, extent.y, 0f));
			return go;
		}

		/// <summary>
		/// Where a screen shows the guide character: at 560 x 900, so that the bubble opening 302 to
		/// its left is on the screen too. rootPos is where the anchor's root will stand.
		/// </summary>
		public static Transform CharaAnchor(Transform parent, Vector3 rootPos = default)
		{
			var anchor = Obj("CharaAnchor", parent).transform;
			anchor.localPosition = new Vector3(560f, 900f, 0f) - rootPos;
			return anchor;
		}

		/// <summary>Puts a part of the screen that far in front of what it shows over.</summary>
		public static GameObject Front(GameObject part, float depth)
		{
			part.transform.localPosition += new Vector3(0f, 0f, -depth);
			return part;
		}

		/// <summary>Puts a dialog's root in the middle of the screen, that far in front.</summary>
		public static GameObject Centre(GameObject part, float depth)
		{
			part.transform.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
			return Front(part, depth);
		}

		/// <summary>The online access dialog: the connecting and the finding dialogs over the screen, the animation hidden.</summary>
		public static OnlineAccessDialog AccessDialog(Transform parent, string name, string dialogName)
		{
			var go = Front(Obj(name, parent), 40f);
			var access = Add<OnlineAccessDialog>(go, "dialog", Cover(Obj(dialogName, go.transform, false)), "findDialog", Cover(Obj("FindDialog", go.transform, false)));
			Fill(access, 2, 0, Get<GameObject>(access, "dialog").transform);
			Get<AccessAnimation>(access, "accessAnimation").gameObject.SetActive(false);
			return access;
		}

		static void BuildDialog(Transform root)
		{
			var go = Centre(Obj("DM", root), 50f);
			var dialog = Cover(Obj("Dialog", go.transform));
			var buttons = new[] { Button("DialogButton0", dialog.transform), Button("DialogButton1", dialog.transform) };
			Fill(Add<DM>(go, "rootDialog", dialog, "arrayButton", buttons,
				"arrayButtonText", buttons.Select(b => Child<TextMesh>(b.transform, "Label")).ToArray(),
				"dialogText", Child<TextMesh>(dialog.transform, "DialogText")));
		}

		static void BuildPoints(Transform root)
		{
			var go = Centre(Obj("PointGetManager", root), 45f);
			var dialog = Obj("PointGetDialog", go.transform, false);
			var manager = Add<PointGetManager>(go, "mDialogAnchor", dialog, "mTouchBlock", Cover(Obj("TouchBlock", go.transform, false)),
				"mHavePointText", Child<TextMesh>(dialog.transform, "PointGetHavePoint"));
			Set(manager, "videoAdButton", Button("VideoAdButton", dialog.transform, manager.ClickMovieAdButton).GetComponent<tk2dSprite>(),
				"offerWallButton", Button("OfferWallButton", dialog.transform, manager.ClickRewardButton).gameObject);
			Button("PointGetCloseButton", dialog.transform, manager.DialogContract);

			var production = Obj("PointGetProduction", root);
			var shown = Obj("Production", production.transform, false);
			Add<PointGetProduction>(production, "root", shown, "textPoint", Child<TextMesh>(shown.transform, "GotPoint"));
		}

		static void BuildScreenShot(Transform root)
		{
			var go = Centre(Obj("ScreenShotManager", root), 45f);
			var frame = Obj("ScreenShotFrame", go.transform);
			var fade = Cover(Obj("ScreenShotFade", go.transform));
			var preview = Add<GachaScreenShot>(Obj("GachaScreenShot", go.transform), "backFrame", frame,
				"backFade", fade, "screenShotSprite", Child<SpriteRenderer>(frame.transform, "ScreenShot"));
			var share = Button("ScreenShotShareButton", fade.transform, preview.ClickSocial);
			var manager = Add<ScreenShotManager>(go, "screenShot", preview, "shareButton", share.gameObject);
			Button("ScreenShotCloseButton", fade.transform, manager.ClickClose);
		}

		const int HELP_PAGES = 3;

		static void BuildHelp(Transform root)
		{
			var go = Centre(Obj("Scene_Help", root), 30f);
			var help = Add<Scene_Help>(go);
			var page = Child<SpriteRenderer>(go.transform, "HelpPage");
			var pages = Enumerable.Range(0, HELP_PAGES).Select(i => new Sprite { name = "help_" + i }).ToArray();
			Set(help, "spriteRenderer", page, "helpSpriteJp", pages, "helpSpriteEn", pages,
				"mSelectedIconList", Enumerable.Range(0, HELP_PAGES).Select(i => Obj("PageIcon" + i, go.transform, false)).ToArray(),
				"mReturnButton", Button("HelpCloseButton", go.transform, help.ClickCloseHelp).gameObject);
			Button("HelpNextButton", page.transform, help.ClickHelp);
			Fill(help);
			Cover(help.mBackGround);
			page.gameObject.SetActive(false);
			foreach (var name in new[] { "mReturnButton", "mBackGround", "mSelectedIcon" }) Get<GameObject>(help, name).SetActive(false);
		}
	}
}
