/*
 * Loses single matches and checks what happens after each loss. A plain loss pays the area points,
 * records the best area and allows a retry. A video continue replays the same area from 0–0, and
 * it is offered only once per run.
 */
using Xunit;

namespace Game.Tests
{
	public class ResultTests
	{
		/// <summary>
		/// The opening of the DM dialog is taken as the sign that the continue offer appeared after
		/// a loss.
		/// </summary>
		static bool Asked() { return SingletonCustom<DM>.Instance.IsOpen(); }

		[Fact]
		public void ALostMatchShowsTheAreaSavesTheBestAndPaysTheAreaPoints()
		{
			using var play = Match.StartSingle();
			Match.PlayUntil(play, Asked, false);
			play.Do("tap DialogButton1", "wait 3");
			var screen = play.Game.Show();
			Assert.Contains("GetPoint=10 P", screen);
			Assert.Contains("NewRecord=new_record", screen);
			Assert.Equal(1, GameSaveData.GetHighestReachingArea());
			// A new save starts with 300 points, and the 10 earned in the area make 310.
			Assert.Equal(310, GameSaveData.GetHavePoint());

			play.Do("tap ResultRetryButton", "wait 1");
			Assert.Equal(SceneManager.SceneType.MAIN_GAME, SingletonCustom<SceneManager>.Instance.GetNowScene());
			Assert.DoesNotContain("ResultRetryButton", play.Game.Show());
		}

		[Fact]
		public void AVideoContinuesTheSameAreaOncePerRun()
		{
			using var play = Match.StartSingle("AreaButton2");
			Match.PlayUntil(play, Asked, false);
			// DialogButton0 takes the video, which keeps area 2 and resets the score to 0–0.
			play.Do("tap DialogButton0", "wait 3");
			Assert.Equal(2, Match.Manager.SingleAreaNum);
			Assert.Equal(new[] { 0, 0 }, Match.Manager.ArrayPoint);
			Assert.Contains("Ad: video finished", play.Log.ToString());

			Match.PlayUntil(play, () => Asked() || Host.Build.Get<Result>(SingletonCustom<LayoutManager>.Instance, "result").IsShow(), false);
			// After the second loss the result screen comes instead of the dialog.
			Assert.False(Asked());
		}
	}
}
