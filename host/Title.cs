/*
 * Builds the title layer. A Scene_Title is added first, because every button made afterwards binds
 * one of its Click methods. Set then gets name/value pairs for the title, and Fill runs last, once
 * all values exist.
 */
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	/// <summary>The TITLE layer: Scene_Title and what it looks up, its buttons wired to its Click methods.</summary>
	public static class Title
	{
		public static void Build(GameObject layer)
		{
			var t = layer.transform;
			var title = Add<Scene_Title>(layer);
			// The six mode buttons stay in this order, so animButton gets their GameObjects as one
			// array in the same order.
			var modeButtons = new[]
			{
				Scenes.Button("SingleButton", t, title.ClickSingleButton),
				Scenes.Button("MultiButton", t, title.ClickMultiButton),
				Scenes.Button("ChallengeButton", t, title.ClickChallengeButton),
				Scenes.Button("NetworkButton", t, title.ClickNetworkBattleButton),
				Scenes.Button("GachaButton", t, title.ClickGachaButton),
				Scenes.Button("HelpButton", t, title.ClickHelpButton),
			};
			// These three buttons are wired to clicks but are passed to no field.
			Scenes.Button("TwitterButton", t, title.ClickTwitter);
			Scenes.Button("LINEButton", t, title.ClickLINE);
			Scenes.Button("AppButton", t, title.ClickAppButton);
			var schoolSeries = Scenes.Button("SchoolSeriesButton", t, title.ClickSchoolSeriesButton);
			Set(title,
				"soundBtn", Scenes.Button("SoundButton", t, title.ClickSoundButton),
				"recommendAppIcon", Scenes.Button("RecommendAppButton", t, title.ClickRecommendAppButton),
				"textHavePoint", Child<TextMesh>(t, "HavePoint"),
				"textHighestArea", Child<TextMesh>(t, "HighestArea"),
				"animButton", modeButtons.Select(b => b.gameObject).ToArray(),
				"schoolSeriesButton", schoolSeries.gameObject, "charaAnchor", Scenes.CharaAnchor(t),
				"ballMovePath", new[] { Path(t, "TitleBallPath0"), Path(t, "TitleBallPath1") });
			Fill(title);
		}

		/// <summary>
		/// Returns a child path whose pathName equals its object name. Two nodes, the origin and
		/// (100, 100, 0), are appended to whatever nodes it already holds.
		/// </summary>
		static iTweenPath Path(Transform parent, string name)
		{
			var path = Child<iTweenPath>(parent, name);
			path.pathName = name;
			path.nodes.Add(Vector3.zero);
			path.nodes.Add(new Vector3(100f, 100f, 0f));
			return path;
		}
	}
}
