/*
 * Drives a single match through its pause menu and its suspend flow, checking the game state after
 * each step. The first test opens the menu with back and shows that the match stands still behind
 * it. It then uses the menu's sound, character and help buttons, resumes play and finally leaves
 * for the title. The second test suspends a match and starts the game again on the same save file,
 * once resuming the stored area and score and once discarding them.
 */
using Xunit;

namespace Game.Tests
{
	public class PauseTests
	{
		[Fact]
		public void TheBackKeyPausesTheMatchWithSoundHelpCharacterAndTitle()
		{
			using var play = Match.StartSingle();
			Match.Serve(play);
			play.Do("back");
			Assert.Contains("PauseCloseButton", play.Game.Show());
			// Pausing is also checked through the GAME pause level, not only through the menu
			// appearing on screen.
			Assert.True(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
			// The match stands still behind the pause menu.
			var ball = Match.Ball.transform.position;
			// The position compared is the one read before these two seconds, so any movement of
			// the ball fails the test.
			play.Do("wait 2");
			Assert.Equal(ball, Match.Ball.transform.position);
			// Neither side scores while the match is paused.
			Assert.Equal(new[] { 0, 0 }, Match.Manager.ArrayPoint);

			play.Do("tap PauseSoundButton", "tap SupporterBoyButton", "tap PauseHelpButton");
			Assert.False(SingletonCustom<AudioManager>.Instance.IsSound());
			Assert.Equal(GameSaveData.CharacterType.BOY, GameSaveData.GetSelectCharacter());
			Assert.Contains("HelpPage=help_0", play.Game.Show());

			// The help lies over the pause menu until it closes.
			play.Do("tap PauseCloseButton");
			// The help lies over the close button, so the tap is only logged as covered and the
			// pause menu stays.
			Assert.Contains("PauseCloseButton is covered", play.Log.ToString());
			// Back closes only the help, and then the close button resumes the match. The short
			// wait gives the ball time to move again.
			play.Do("back", "tap PauseCloseButton", "wait 0.1");
			Assert.DoesNotContain("PauseCloseButton", play.Game.Show());
			Assert.False(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
			Assert.NotEqual(ball, Match.Ball.transform.position);

			play.Do("tap PauseButton", "tap PauseTitleButton", "tap DialogButton0", "wait 1");
			Assert.Equal(SceneManager.SceneType.TITLE, SingletonCustom<SceneManager>.Instance.GetNowScene());
		}

		[Fact]
		public void ASuspendedMatchIsResumedFromTheTitleOrDeleted()
		{
			string file;
			int[] points;
			using (var play = Match.StartSingle("AreaButton3"))
			{
				file = play.SaveFile;
				Match.Serve(play);
				// The score array is cloned because the manager keeps changing it, and the clone
				// is compared after the match is resumed.
				Match.PlayUntil(play, () => Match.Manager.ArrayPoint[1] > 0 && Match.Manager.IsSuspendTiming(), false, 3000, false);
				points = (int[])Match.Manager.ArrayPoint.Clone();
				play.Do("back", "tap PauseSuspendButton", "tap DialogButton0", "wait 1");
				// The suspend data is the area number and the two scores joined by commas, so a
				// score of {0, 2} in area 3 gives "3,0,2".
				Assert.Equal("3," + points[0] + "," + points[1], GameSaveData.GetSuspendData());
			}

			var copy = file + ".copy";
			// Resuming clears the suspend data, so this copy keeps it for the discard case below.
			System.IO.File.Copy(file, copy);
			// A Play on an existing file is a new start of the app that reads the saves of the run
			// above.
			using (var resumed = new Play(file))
			{
				resumed.Do("wait 4", "tap SingleButton", "tap DialogButton0", "wait 2");
				Assert.Equal(SceneManager.SceneType.MAIN_GAME, SingletonCustom<SceneManager>.Instance.GetNowScene());
				Assert.Equal(3, Match.Manager.SingleAreaNum);
				Assert.Equal(points, Match.Manager.ArrayPoint);
				Assert.Equal(string.Empty, GameSaveData.GetSuspendData());
			}

			using var deleted = new Play(copy);
			// Declining the resume with DialogButton1 and then pressing DialogButton0 leads to the
			// racket select with the suspend data gone.
			deleted.Do("wait 4", "tap SingleButton", "tap DialogButton1", "tap DialogButton0", "wait 2");
			Assert.Equal(SceneManager.SceneType.RACKET_SELECT, SingletonCustom<SceneManager>.Instance.GetNowScene());
			Assert.Equal(string.Empty, GameSaveData.GetSuspendData());
		}
	}
}
