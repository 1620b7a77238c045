using Xunit;

namespace Game.Tests
{
	public class MatchTests
	{
		[Fact]
		public void TheCpuReturnsTheServeAndTheRulesGiveThePoint()
		{
			using var play = Match.StartSingle(seed: 2);
			Match.Serve(play);
			bool cpuReturned = false;
			Match.PlayUntil(play, () =>
			{
				cpuReturned |= Match.Ball.LastTouchRacketNo == MainGameManager.CPU_RACKET_NO;
				return Match.Manager.ArrayPoint[0] + Match.Manager.ArrayPoint[1] > 0;
			}, false);
			// The CPU's return flies past the player's end without touching the desk: out, the player's point.
			Assert.True(cpuReturned);
			Assert.Equal(new[] { 1, 0 }, Match.Manager.ArrayPoint);
			play.Do("wait 2");
			Assert.Contains("arraySinglePointText0=1 | arraySinglePointText1=0", play.Game.Show());
		}

		[Fact]
		public void WinningTheAreaGoesOnToTheNextWithItsAreaPoints()
		{
			using var play = Match.StartSingle(seed: 5);
			Match.PlayUntil(play, () => Match.Manager.SingleAreaNum == 2, true);
			Assert.Equal(20, GameSaveData.GetSingleAreaPoint());
			play.Do("wait 2");
			Assert.Contains("textSingleArea=2", play.Game.Show());
		}

		[Fact]
		public void EveryFifthAreaIsABossPlayedToFivePoints()
		{
			using var boss = Match.StartSingle("AreaButton5");
			Assert.Equal(5, GameSaveData.GetMainGamePointSetting());
		}
	}
}
