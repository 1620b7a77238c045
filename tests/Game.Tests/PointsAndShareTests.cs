/*
 * Checks what the result screen and a running match offer beyond the score itself. These are a
 * rewarded video that adds points, an offer wall, a thumbnail written to device storage, and a
 * review prompt that appears on the third result.
 */
using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	public class PointsAndShareTests
	{
		/// <summary>
		/// This reaches the result by playing until the continue dialog opens and declining it. The
		/// caller disposes of the returned Play.
		/// </summary>
		static Play ToResult()
		{
			var play = Match.StartSingle();
			Match.PlayUntil(play, () => SingletonCustom<DM>.Instance.IsOpen(), false);
			play.Do("tap DialogButton1", "wait 3");
			return play;
		}

		[Fact]
		public void ARewardedVideoGivesAHundredPointsAndTheOfferWallIsPolled()
		{
			using var play = ToResult();
			int before = GameSaveData.GetHavePoint();
			play.Do("tap ResultPointGetButton", "wait 1");
			Assert.Contains("VideoAdButton", play.Game.Show());

			play.Do("tap VideoAdButton", "wait 1.2");
			// The video adds exactly 100 to the points held before it started.
			Assert.Equal(before + 100, GameSaveData.GetHavePoint());
			Assert.Contains("GotPoint=+100P", play.Game.Show());
			Assert.Contains("PointGetHavePoint=" + (before + 100) + "P", play.Game.Show());

			play.Do("tap OfferWallButton", "wait 2", "tap PointGetCloseButton", "wait 1");
			Assert.Contains("Ad: offer wall", play.Log.ToString());
			Assert.DoesNotContain("VideoAdButton", play.Game.Show());
		}

		[Fact]
		public void TheKKeyWritesTheAreaThumbnailAsAPng()
		{
			// Each run writes to a fresh directory, so a file left by an earlier run cannot pass
			// the check.
			var storage = Path.Combine(Path.GetTempPath(), "storage-" + Guid.NewGuid());
			Environment.SetEnvironmentVariable("ANDROID_STORAGE", storage);
			try
			{
				using var play = Match.StartSingle();
				play.Do("key K", "wait 0.5");
				var file = Path.Combine(storage, "DCIM", "Camera", "single_area_1.png");
				Assert.True(File.Exists(file));
				var bytes = File.ReadAllBytes(file);
				// Only the first four bytes are compared, which is enough to show the file starts
				// with the PNG signature.
				Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, bytes[..4]);
			}
			finally
			{
				// The storage variable is cleared even on failure so that later tests do not write
				// into this directory.
				Environment.SetEnvironmentVariable("ANDROID_STORAGE", null);
			}
		}

		[Fact]
		public void TheReviewPromptComesOnTheThirdResultAndRatingStopsIt()
		{
			using var play = ToResult();
			// Together with the result from ToResult, these two retries bring the run to its third
			// result.
			for (int i = 0; i < 2; i++)
			{
				Assert.False(SingletonCustom<DM>.Instance.IsOpen());
				play.Do("tap ResultRetryButton", "wait 2");
				Match.PlayUntil(play, () => SingletonCustom<DM>.Instance.IsOpen() || Host.Build.Get<Result>(SingletonCustom<LayoutManager>.Instance, "result").IsShow(), false);
				// Another loss may open the continue dialog, and declining it leads on to the
				// result.
				if (SingletonCustom<DM>.Instance.IsOpen()) play.Do("tap DialogButton1");
				play.Do("wait 3");
			}
			Assert.Contains("dialog: ", play.Game.Show());
			Assert.Contains("现在去评价", play.Game.Show());
			play.Do("tap DialogButton0");
			Assert.Contains("OpenURL: " + Define.URL_ANDROID_STORE, play.Log.ToString());
			// Rating sets this saved flag to 1, which stops the prompt from coming again.
			Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("SAVE_REVIEW_FLG2"));
		}
	}
}
