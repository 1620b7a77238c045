/*
 * Walks from the title into the racket select and checks the listing, the racket details and where
 * the select leads. Only owned rackets are listed, and the choice is saved before the area select
 * opens. Back from the racket select returns to the title.
 */
using Xunit;

namespace Game.Tests
{
	public class RacketSelectTests
	{
		[Fact]
		public void OwnedRacketsAreListedAndTheChoiceIsSavedBeforeTheAreaSelect()
		{
			using var play = new Play();
			play.Do("wait 4", "tap RoginBonusCloseButton", "wait 1", "tap SingleButton", "wait 1");
			var screen = play.Game.Show();
			Assert.Contains("screen: RACKET_SELECT", screen);
			// Racket 50 is owned here because closing the login bonus unlocks it, as the title
			// tests show.
			Assert.Contains("Racket0_0", screen);
			Assert.Contains("Racket50_0", screen);
			Assert.DoesNotContain("Racket1_0", screen);

			play.Do("tap Racket50_0", "wait 1");
			screen = play.Game.Show();
			Assert.Contains("RacketName=" + GameDataParams.GetRacketData(50).name, screen);
			// The shown power is the first power value times 100, truncated to an integer, so
			// 0.756 shows as 75.
			Assert.Contains("Power=" + (int)(GameDataParams.GetRacketData(50).power[0] * 100), screen);

			play.Do("tap DecideButton", "wait 1");
			Assert.Equal(50, GameSaveData.GetSelectRacketNo());
			Assert.Equal(SceneManager.SceneType.AREA_SELECT, SingletonCustom<SceneManager>.Instance.GetNowScene());
		}

		[Fact]
		public void BackFromTheRacketSelectReturnsToTheTitle()
		{
			using var play = new Play();
			play.Do("wait 4", "tap RoginBonusCloseButton", "tap SingleButton", "wait 1", "back", "wait 1");
			Assert.Equal(SceneManager.SceneType.TITLE, SingletonCustom<SceneManager>.Instance.GetNowScene());
		}
	}
}
