using Xunit;

namespace Game.Tests
{
	/// <summary>Playing a single match through the host as a player would: serve by a swipe, hold the racket, swing at the ball.</summary>
	public static class Match
	{
		public static MainGameManager Manager { get { return SingletonCustom<MainGameManager>.Instance; } }
		public static Ball Ball { get { return Host.Build.Get<Ball>(Manager, "ball"); } }

		/// <summary>From the title to a single match in the area of that button, the tutorial done before.</summary>
		public static Play StartSingle(string areaButton = "AreaButton1", int seed = 3)
		{
			var play = new Play();
			play.Do("wait 4", "tap RoginBonusCloseButton");
			GameSaveData.SetTutorial(true);
			UnityEngine.Random.InitState(seed);
			play.Do("tap SingleButton", "wait 1", "tap DecideButton", "wait 1", "tap " + areaButton, "wait 5");
			Assert.Equal(SceneManager.SceneType.MAIN_GAME, SingletonCustom<SceneManager>.Instance.GetNowScene());
			return play;
		}

		/// <summary>Draws the racket back behind the serve line and swipes it forward.</summary>
		public static void Serve(Play play)
		{
			play.Do("release", "touch 360 150", "move 360 200", "move 360 240", "move 360 280", "move 360 320", "release", "touch 360 200");
		}

		/// <summary>
		/// Plays until the condition holds or the frames run out: serves when it is the player's
		/// serve (unless told not to); when swing is set, holds the racket in the middle and swipes
		/// forward as the ball comes to it after bouncing on the player's side, else holds it
		/// aside so the returns go past.
		/// </summary>
		public static void PlayUntil(Play play, System.Func<bool> done, bool swing, int frames = 6000, bool serve = true)
		{
			bool swung = false;
			for (int i = 0; i < frames && !done(); i++)
			{
				var ball = Ball;
				if (serve && Manager.ArrayRacket[0].IsServe && !Manager.IsWait) Serve(play);
				else if (swing && !swung && ball.BoundCnt == 1 && ball.Rigid.velocity.z < 0f && ball.transform.position.z < -3f)
				{
					swung = true;
					play.Do("move 360 260", "move 360 320", "move 360 380");
				}
				else
				{
					if (ball.Rigid.velocity.z > 0f) swung = false;
					play.Do(swing ? "move 360 200" : "move 700 200");
				}
			}
			Assert.True(done());
		}
	}
}
