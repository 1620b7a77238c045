using Xunit;

namespace Game.Tests
{
	public class TutorialTests
	{
		[Fact]
		public void TheFirstAreaTapStartsTheTutorialWhoseMoveServeAndSmashLeadToTheMatch()
		{
			using var play = new Play();
			play.Do("wait 4", "tap RoginBonusCloseButton", "tap SingleButton", "wait 1", "tap DecideButton", "wait 1");
			// The area pages: page 2 is off the screen until a swipe or an arrow turns to it.
			play.Do("tap AreaButton6");
			Assert.Contains("no button AreaButton6", play.Log.ToString());
			play.Do("touch 600 900", "move 500 900", "move 300 900", "move 100 900", "release", "wait 2");
			Assert.Contains("AreaButton6", play.Game.Show());
			Assert.DoesNotContain("AreaButton1 ", play.Game.Show());
			play.Do("tap LeftArrow", "wait 2", "tap AreaButton1", "wait 4");
			Assert.Equal(SceneManager.SceneType.TUTORIAL, SingletonCustom<SceneManager>.Instance.GetNowScene());
			// The guide's bubble opens on the screen beside the character, with the first page's words.
			Assert.Contains("wordText=" + TutorialTextData.arrayText[0].Replace("\n", " "), play.Game.Show());
			var tutorial = SingletonCustom<TutorialManager>.Instance;
			var ball = Host.Build.Get<TutorialBall>(tutorial, "ball");
			var racket = Host.Build.Get<TutorialRacket[]>(tutorial, "arrayRacket")[0];
			bool moved = false, served = false, smashed = false;
			for (int i = 0; i < 400 && SingletonCustom<SceneManager>.Instance.GetNowScene() == SceneManager.SceneType.TUTORIAL; i++)
			{
				if (play.Game.Show().Contains("TutorialNextButton")) play.Do("tap TutorialNextButton");
				else if (tutorial.IsWaitBasicMove)
				{
					// A bare tap jumps the racket to the finger but is no move.
					if (!moved) Assert.True(play.Do("touch 360 300", "release") != null && tutorial.IsWaitBasicMove);
					moved = true;
					play.Do("touch 300 200", "move 420 260", "release");
				}
				else if (tutorial.IsWaitServe)
				{
					Match.Serve(play);
					if (!racket.IsServe && !racket.IsToss)
					{
						// The served ball is not the server's to return, and its trail takes the server's colour.
						served = true;
						Assert.False(racket.IsReceiveEnable);
						Assert.True(Host.Build.Get<UnityEngine.TrailRenderer[]>(ball, "arrayTrail")[0].startWidth > 0f);
					}
					play.Do("release", "wait 2");
				}
				else if (tutorial.IsWaitSmash && ball.IsSmashReady) { smashed = true; play.Do("touch 360 200", "move 360 260", "move 360 320", "move 360 380", "release"); }
				else play.Do("wait 0.016");
			}
			Assert.True(moved && served && smashed);
			Assert.False(GameSaveData.GetTutorial());
			Assert.Equal(SceneManager.SceneType.MAIN_GAME, SingletonCustom<SceneManager>.Instance.GetNowScene());
		}
	}
}
