/*
 * Checks the title screen on a first start and on a second start from the same save file. The
 * login bonus lies over the title and closing it unlocks racket 50. The sound setting is saved
 * across starts, and the link and share buttons each log their own action. The help steps through
 * three pages and then closes.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TitleTests
	{
		[Fact]
		public void GiftsLoginBonusSoundLinksAndSharesOnTheTitle()
		{
			string file;
			using (var play = new Play())
			{
				file = play.SaveFile;
				play.Do("wait 4");
				// A new save file starts with 300 points.
				Assert.Equal(300, GameSaveData.GetHavePoint());
				Assert.Contains("RoginBonusCloseButton", play.Game.Show());
				Assert.False(GameSaveData.IsUnlockRacket(50));

				// The bonus lies over the title: its buttons are covered, and back closes the bonus alone.
				play.Do("tap MultiButton", "wait 1");
				// The bonus covers the title's buttons, so the tap is logged and no scene changes.
				Assert.Contains("MultiButton is covered", play.Log.ToString());
				play.Do("back", "wait 1");
				Assert.Equal(SceneManager.SceneType.TITLE, SingletonCustom<SceneManager>.Instance.GetNowScene());
				Assert.DoesNotContain("RoginBonusCloseButton", play.Game.Show());
				Assert.DoesNotContain("dialog:", play.Game.Show());
				// Racket 50 is unlocked only after the bonus closes, as checked before and after.
				Assert.True(GameSaveData.IsUnlockRacket(50));

				play.Do("tap SoundButton");
				Assert.Contains("SoundButton(btn_sound_off)", play.Game.Show());
				Assert.False(SingletonCustom<AudioManager>.Instance.IsSound());

				// Each button logs an OpenURL or Share line, and those lines are all the asserts
				// below look at.
				play.Do("tap RecommendAppButton", "tap AppButton", "tap TwitterButton", "tap LINEButton");
				var log = play.Log.ToString();
				Assert.Contains("OpenURL: market://details?id=house.ad.", log);
				Assert.Contains("OpenURL: https://play.google.com/store/apps/dev?id=", log);
				Assert.Contains("Share(Twitter): " + Define.SHARE_TEXT + Define.URL_ANDROID_STORE, log);
				Assert.Contains("OpenURL: http://line.naver.jp/R/msg/text/?", log);
			}

			// This second start reads the first run's save, so the sound stays off and the bonus
			// does not appear again.
			using var again = new Play(file);
			again.Do("wait 4");
			var screen = again.Game.Show();
			Assert.Equal(300, GameSaveData.GetHavePoint());
			Assert.Contains("SoundButton(btn_sound_off)", screen);
			Assert.DoesNotContain("RoginBonusCloseButton", screen);
		}

		[Fact]
		public void HelpStepsAPageATapAndClosesAfterTheLast()
		{
			using var play = new Play();
			play.Do("wait 4", "tap RoginBonusCloseButton", "tap HelpButton");
			Assert.Contains("HelpPage=help_0", play.Game.Show());
			play.Do("tap HelpNextButton");
			Assert.Contains("HelpPage=help_1", play.Game.Show());
			play.Do("tap HelpNextButton");
			Assert.Contains("HelpPage=help_2", play.Game.Show());

			// A tap on the last page closes the help, and the title's buttons respond again.
			play.Do("tap HelpNextButton");
			Assert.DoesNotContain("HelpPage", play.Game.Show());
			play.Do("tap SchoolSeriesButton", "wait 1");
			Assert.Equal(SceneManager.SceneType.SCHOOL_SERIES, SingletonCustom<SceneManager>.Instance.GetNowScene());
		}
	}
}
