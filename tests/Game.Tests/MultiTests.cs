/*
 * Takes two players through the multiplayer menu to a match and checks the saved settings, the
 * rackets and the result. ToDesks saves racket 7 as unlocked, then picks Racket50_0 and Racket7_0
 * in turn, one per player, and stops on the desk page.
 */
using Xunit;

namespace Game.Tests
{
	public class MultiTests
	{
		static Play ToDesks(string point, string set)
		{
			var play = new Play();
			UnityEngine.Random.InitState(5);
			play.Do("wait 4", "tap RoginBonusCloseButton", "wait 1");
			// Racket 7 is unlocked in the save before the menu is opened, so the second player
			// picks from a list that includes it.
			GameSaveData.SetUnlockRacket(7, true);
			play.Do("tap MultiButton", "wait 1", "tap SinglesButton", "wait 1", "tap " + point, "tap " + set,
				"tap MultiRacketSelectButton", "wait 1", "tap Racket50_0", "tap DecideButton", "wait 0.5", "tap Racket7_0", "tap DecideButton", "wait 1");
			return play;
		}

		[Fact]
		public void TheMenuSavesPointsSetsBothRacketsAndTheDeskBeforeTheMatch()
		{
			using var play = ToDesks("Point5Button", "Set3Button");
			Assert.Equal(5, GameSaveData.GetMainGamePointSetting());
			Assert.Equal(3, GameSaveData.GetMainGameSetSetting());
			Assert.Equal(50, GameSaveData.GetSelectRacketNo(0));
			Assert.Equal(7, GameSaveData.GetSelectRacketNo(1));
			Assert.True(Scene_MultiMenu.IsDeskSelectFlg());
			Assert.Contains("PageTitle=desk_select", play.Game.Show());

			play.Do("tap Desk2Button", "wait 5");
			Assert.Equal(2, GameSaveData.GetSelectDeskNo());
			Assert.Equal(SceneManager.SceneType.MAIN_GAME, SingletonCustom<SceneManager>.Instance.GetNowScene());
			// The chosen rackets carry into the match in player order.
			Assert.Equal(50, Match.Manager.ArrayRacket[0].SelectNo);
			Assert.Equal(7, Match.Manager.ArrayRacket[1].SelectNo);
		}

		[Fact]
		public void TwoPlayersServeFromTheirHalvesOfTheScreenUntilTheResult()
		{
			using var play = ToDesks("Point3Button", "Set1Button");
			play.Do("tap Desk0Button", "wait 5");
			var rackets = Match.Manager.ArrayRacket;
			var result = Host.Build.Get<Result>(SingletonCustom<LayoutManager>.Instance, "result");
			for (int i = 0; i < 3000 && !result.IsShow(); i++)
			{
				// Player 0 serves with Match.Serve and the extra release lifts the touch that
				// Serve leaves down. Player 1 swipes from the far end of the screen, y 1130 down
				// to 960. Otherwise, time passes.
				if (rackets[0].IsServe && !Match.Manager.IsWait) { Match.Serve(play); play.Do("release"); }
				else if (rackets[1].IsServe && !Match.Manager.IsWait) play.Do("touch 360 1130", "move 360 1080", "move 360 1040", "move 360 1000", "move 360 960", "release");
				else play.Do("wait 0.016");
			}
			Assert.True(result.IsShow());
			// Set1Button means one set is played in all.
			Assert.Equal(1, Match.Manager.ArraySet[0] + Match.Manager.ArraySet[1]);
			play.Do("wait 2");
			var screen = play.Game.Show();
			Assert.Contains(Match.Manager.ArraySet[0] == 1 ? "Player0Result=win Player1Result=lose" : "Player0Result=lose Player1Result=win", screen);
		}
	}
}
