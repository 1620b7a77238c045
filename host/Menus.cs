/*
 * Builds the menu layers in code. Each Build method takes its screen's layer object, adds the
 * scene class, makes the objects the scene keeps, and wires each button's tap to one of the
 * scene's Click methods. PageScroll builds a horizontal ScrollManager with one anchor per page and
 * applies the shared PAGE_SCROLL settings; the area select is built on it. References pass to
 * components as name and value pairs, so each name must match the script's field.
 */
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	/// <summary>The menu layers: each screen's class, what it looks up, and its buttons wired to its Click methods.</summary>
	public static class Menus
	{
		/// <summary>
		/// The area select makes twice this many buttons: ten buttons over two pages.
		/// </summary>
		public const int AREA_BUTTONS_PER_PAGE = 5;

		/// <summary>
		/// A page scroll's settings: a drag of 10 px across starts it, a release snaps to the page
		/// it is nearest (one page on when dragged past 100 px), an arrow's move eases in, and the
		/// whole screen takes the swipe.
		/// </summary>
		public static readonly object[] PAGE_SCROLL =
		{
			"AUTO_SCROLL_FLG", true, "AUTO_SCROLL_SPEED", 10f, "EFFECTIVE_NEED_LENGTH", new Vector2(10f, 0f), "AUTO_SCROLL_NEED_LENGTH", 100f,
			"mEffectAreaCenter", new Vector2(Screen.width / 2f, Screen.height / 2f), "mEffectAreaSize", new Vector2(Screen.width, Screen.height),
		};

		/// <summary>A horizontal page scroller: a content object moved between one anchor a page.</summary>
		public static ScrollManager PageScroll(Transform parent, int pages, float pageWidth)
		{
			var go = Obj("Scroll", parent);
			var content = Obj("ScrollContent", go.transform);
			var end = Obj("ScrollEnd", go.transform);
			// The end anchor is the last page's offset. With 2 pages of width 1080, the anchors
			// are 0 and -1080, and the end is at -1080.
			end.transform.localPosition = new Vector3(-pageWidth * (pages - 1), 0f, 0f);
			var scroll = Add<ScrollManager>(go, "mScrollTypeHorizon", ScrollManager.SCROLL_TYPE.LEFT, "mScrollObj", content,
				"mEndAnchor", end, "mAutoScrollAnchor", Enumerable.Range(0, pages).Select(i => new Vector3(-pageWidth * i, 0f, 0f)).ToArray());
			Set(scroll, PAGE_SCROLL);
			return Fill(scroll);
		}

		/// <summary>The two-player menu: mode, game (points and sets) and desk pages side by side on one scroll.</summary>
		public static void BuildMultiMenu(GameObject layer)
		{
			var t = layer.transform;
			var menu = Add<Scene_MultiMenu>(layer);
			var scroll = Obj("MultiScroll", t);
			// Four pages sit 1000 apart on x, at 0, 1000, 2000 and 3000, all under one scroll
			// object. The doubles page gets no buttons here.
			var pages = new[] { "ModePage", "DoublesPage", "GamePage", "DeskPage" }.Select((n, i) =>
			{
				var page = Obj(n, scroll.transform);
				page.transform.localPosition = new Vector3(1000f * i, 0f, 0f);
				return page;
			}).ToArray();
			Scenes.Button("SinglesButton", pages[0].transform, menu.ClickSinglesButton);
			// Point and set buttons pass their index, 0 to 2, not the count, so Point11Button
			// calls ClickPointButton(2).
			var points = new[] { 3, 5, 11 }.Select((n, i) => Scenes.Button("Point" + n + "Button", pages[2].transform, () => menu.ClickPointButton(i)).transform).ToArray();
			var sets = new[] { 1, 3, 5 }.Select((n, i) => Scenes.Button("Set" + n + "Button", pages[2].transform, () => menu.ClickSetButton(i)).transform).ToArray();
			for (int no = 0; no < GameDataParams.DESK_NUM; no++)
			{
				// A per-turn copy, so each button's lambda keeps its own desk number.
				int deskNo = no;
				Scenes.Button("Desk" + no + "Button", pages[3].transform, () => menu.ClickTableSelectButton(deskNo));
			}
			// The random desk button passes 100 instead of a desk number.
			Scenes.Button("RandomDeskButton", pages[3].transform, () => menu.ClickTableSelectButton(100));
			var racketSelect = Scenes.Button("MultiRacketSelectButton", t, menu.ClickRacketSelectButton);
			racketSelect.gameObject.AddComponent<ObjectStress>();
			Set(menu, "scrollObj", scroll, "pageObj", pages, "racketSelectButton", racketSelect.gameObject,
				"pointSelectFrame", Obj("PointFrame", pages[2].transform).transform, "pointButtonAnchor", points,
				"setSelectFrame", Obj("SetFrame", pages[2].transform).transform, "setButtonAnchor", sets,
				"pageTitleSprite", Child<tk2dSprite>(t, "PageTitle"),
				"titleButton", Scenes.Button("MultiTitleButton", t, menu.ClickTitleButton).gameObject,
				"backButton", Scenes.Button("MultiBackButton", t, menu.ClickReturnButton).gameObject);
		}

		/// <summary>The school-series page: three scrolling lists, unbounded, bounded and looping.</summary>
		public static void BuildSchoolSeries(GameObject layer)
		{
			Add<Scene_SchoolSeries>(layer);
			ScrollList<ItemControllerInfinite>(layer.transform, "InfiniteList");
			ScrollList<ItemControllerLimited>(layer.transform, "LimitedList");
			ScrollList<ItemControllerLoop>(layer.transform, "LoopList");
		}

		static void ScrollList<T>(Transform parent, string name) where T : Component
		{
			var view = Obj(name, parent);
			// ScrollRect needs a RectTransform, and that is what lets the cast below work on the
			// view's transform.
			var rect = Add<UnityEngine.UI.ScrollRect>(view);
			((RectTransform)view.transform).sizeDelta = new Vector2(300f, 500f);
			var content = Obj(name + "Content", view.transform);
			var row = Obj(name + "Row", content.transform);
			// One row, an Item with its text, becomes the itemBase, with six items made at scale
			// 100.
			Add<Item>(row, "text", Child<TextMesh>(row.transform, name + "Item"));
			Add<T>(content);
			// The lookup runs after T is added, so it depends on T being or bringing an
			// InfiniteScroll.
			Set(content.GetComponent<InfiniteScroll>(), "itemBase", (RectTransform)row.transform, "instantiateItemCount", 6, "ItemScale", 100f);
			rect.content = (RectTransform)content.transform;
		}

		/// <summary>The online battle screen: the player's profile, the search dialog and the win rewards.</summary>
		public static void BuildOnline(GameObject layer)
		{
			var t = layer.transform;
			var scene = Add<Scene_Online>(layer, "myData", Add<OnlineUserData>(layer, "name", "玩家"));
			var access = Scenes.AccessDialog(t, "OnlineAccess", "AccessDialog");
			var rewardGo = Scenes.Front(Obj("OnlineReward", t), 40f);
			// The reward dialog starts inactive, 40 in front, with an inactive cover as its back
			// block.
			var dialog = Obj("RewardDialog", rewardGo.transform, false);
			var reward = Add<OnlineRewardManager>(rewardGo, "mSceneOnline", scene, "mRewardDialog", dialog,
				"mEraserCreateAnchor", Obj("RewardRacket", dialog.transform).transform, "mHeadingText", Child<TextMesh>(dialog.transform, "RewardHeading"),
				"mBackBlock", Scenes.Cover(Obj("RewardBlock", rewardGo.transform, false)),
				"racketListManager", ((GameObject)Resources.Load("RacketListManager")).GetComponent<RacketListManager>());
			Scenes.Button("RewardCloseButton", dialog.transform, reward.CloseDialog);
			Set(scene, "accessDialog", access, "rewardManager", reward);
			Scenes.Button("OnlineBattleButton", t, scene.ClickBattleButton);
		}

		public static void BuildAreaSelect(GameObject layer)
		{
			var t = layer.transform;
			var area = Add<Scene_AreaSelect>(layer);
			// Two pages, each a screen wide.
			var scroll = PageScroll(t, 2, Screen.width);
			var content = Get<GameObject>(scroll, "mScrollObj").transform;
			for (int no = 1; no <= AREA_BUTTONS_PER_PAGE * 2; no++)
			{
				int areaNo = no;
				var button = Scenes.Button("AreaButton" + no, content, () => area.ClickAreaButton(areaNo));
				// Integer division puts buttons 1 to 5 on page 0 and 6 to 10 on page 1. For button
				// 7, x = width × (6 / 5 + 0.5) = 1.5 widths and y = 1000 − 150 × (6 % 5) = 850.
				// Scrolling to anchor -width brings it to the screen's middle.
				button.transform.localPosition = new Vector3(Screen.width * ((no - 1) / AREA_BUTTONS_PER_PAGE + 0.5f), 1000f - 150f * ((no - 1) % AREA_BUTTONS_PER_PAGE), 0f);
			}
			Set(area, "scrollManager", scroll,
				"rightArrow", Scenes.Button("RightArrow", t, area.ClickRightArrow).gameObject,
				"leftArrow", Scenes.Button("LeftArrow", t, area.ClickLeftArrow).gameObject);
			Scenes.Button("AreaReturnButton", t, area.ClickReturnButton);
			Scenes.Button("AreaTitleButton", t, area.ClickTitleButton);
		}

		public static void BuildRacketSelect(GameObject layer)
		{
			var t = layer.transform;
			var select = Add<RacketSelectManager>(Obj("RacketSelectManager", t),
				"racketListManager", ((GameObject)Resources.Load("RacketListManager")).GetComponent<RacketListManager>(),
				"racketNameText", Child<TextMesh>(t, "RacketName"),
				"power", Child<TextMesh>(t, "Power"),
				"rarity", Enumerable.Range(0, 5).Select(i => Child<TextMesh>(t, "Star" + i, "text", "★").gameObject).ToArray());
			// The box collider goes on whatever object Fill left in hitCheckArea, so Fill must run
			// first.
			Add<BoxCollider>(Get<GameObject>(Fill(select), "hitCheckArea"));
			// The list button is built as a prefab with no parent, and the next call adds its
			// Label child.
			var button = Engine.BuildPrefab(() => Scenes.Button("RacketButton", null).gameObject).GetComponent<tk2dButtonController>();
			Engine.BuildPrefab(() => Child<TextMesh>(button.transform, "Label").gameObject);
			var list = Obj("RacketList", t).transform;
			// The list root is centred across the screen, 200 below its top.
			list.localPosition = new Vector3(Screen.width / 2f, Screen.height - 200f, 0f);
			var scene = Add<Scene_RacketSelect>(layer, "racketSelectManager", select, "listRoot", list,
				"buttonPrefab", button, "playerText", Child<TextMesh>(t, "Player"));
			Scenes.Button("DecideButton", t, scene.ClickDecide);
		}
	}
}
