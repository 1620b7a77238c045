using Xunit;

namespace Game.Tests
{
	public class TutorialTests
	{
		[Fact]
		public void TheFirstAreaTapStartsTheTutorialWhoseMoveServeAndSmashLeadToTheMatch()
		{
			using var play = new Play();
			play.Do("wait 4", "tap RoginBonusCloseButton", "tap SingleButton", "wait 1", "tap DecideButton", "wait 1", "tap AreaButton1", "wait 4");
			Assert.Equal(SceneManager.SceneType.TUTORIAL, SingletonCustom<SceneManager>.Instance.GetNowScene());
			var tutorial = SingletonCustom<TutorialManager>.Instance;
			var ball = Host.Build.Get<TutorialBall>(tutorial, "ball");
			bool moved = false, served = false, smashed = false;
			for (int i = 0; i < 400 && SingletonCustom<SceneManager>.Instance.GetNowScene() == SceneManager.SceneType.TUTORIAL; i++)
			{
				if (play.Game.Show().Contains("TutorialNextButton")) play.Do("tap TutorialNextButton");
				else if (tutorial.IsWaitBasicMove) { moved = true; play.Do("touch 300 200", "move 420 260", "release"); }
				else if (tutorial.IsWaitServe) { served = true; Match.Serve(play); play.Do("release", "wait 2"); }
				else if (tutorial.IsWaitSmash && ball.IsSmashReady) { smashed = true; play.Do("touch 360 200", "move 360 260", "move 360 320", "move 360 380", "release"); }
				else play.Do("wait 0.016");
			}
			Assert.True(moved && served && smashed);
			Assert.False(GameSaveData.GetTutorial());
			Assert.Equal(SceneManager.SceneType.MAIN_GAME, SingletonCustom<SceneManager>.Instance.GetNowScene());
		}
	}
}
