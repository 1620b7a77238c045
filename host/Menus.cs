using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	/// <summary>The menu layers: each screen's class, what it looks up, and its buttons wired to its Click methods.</summary>
	public static class Menus
	{
		public static void BuildRacketSelect(GameObject layer)
		{
			var t = layer.transform;
			var select = Add<RacketSelectManager>(Obj("RacketSelectManager", t),
				"racketListManager", ((GameObject)Resources.Load("RacketListManager")).GetComponent<RacketListManager>(),
				"racketNameText", Child<TextMesh>(t, "RacketName"),
				"power", Child<TextMesh>(t, "Power"),
				"rarity", Enumerable.Range(0, 5).Select(i => Child<TextMesh>(t, "Star" + i, "text", "★").gameObject).ToArray());
			Add<BoxCollider>(Get<GameObject>(Fill(select), "hitCheckArea"));
			var button = Engine.BuildPrefab(() => Scenes.Button("RacketButton", null).gameObject).GetComponent<tk2dButtonController>();
			Engine.BuildPrefab(() => Child<TextMesh>(button.transform, "Label").gameObject);
			var scene = Add<Scene_RacketSelect>(layer, "racketSelectManager", select, "listRoot", Obj("RacketList", t).transform,
				"buttonPrefab", button, "playerText", Child<TextMesh>(t, "Player"));
			Scenes.Button("DecideButton", t, scene.ClickDecide);
		}
	}
}
