/*
 * Drives the challenge mode through the host with scripted taps, drags and waits, then checks the
 * save data, the singletons' state and the text of play.Game.Show(). Each test starts from a
 * seeded Random through ToSelect or StartStage. These close the login bonus, write clears into
 * area 0 and open the select screen. PlayUntil then steers the racket frame by frame until a stage
 * flag is set, and WaitResult lets the result screen come up before it is read. The static flags
 * on Scene_Challenge and the save data are read directly, so the order of the Do steps matters.
 */
using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class ChallengeTests
	{
		/// <summary>
		/// The ball is read through the singleton on every access rather than cached, so each frame
		/// sees the ball the manager holds at that moment.
		/// </summary>
		static ChallengeBall Ball { get { return SingletonCustom<ChallengePlayerManager>.Instance.GetBall(); } }

		/// <summary>From the title to the challenge areas, with the clears already made in area 0.</summary>
		static Play ToSelect(params int[] cleared)
		{
			// Seed 3 is the default, and the clears always go to area 0.
			return ToSelect(3, cleared);
		}

		static Play ToSelect(int seed, int[] cleared)
		{
			var play = new Play();
			// Seeding before the first step makes layouts and serves repeat from run to run.
			// TheFlashingBoxesCountOnlyInTheirOrder relies on this by trying several seeds.
			UnityEngine.Random.InitState(seed);
			// The login bonus is closed first, so the later taps reach the title.
			play.Do("wait 4", "tap RoginBonusCloseButton", "wait 1");
			// The clears are written before ChallengeButton is tapped, so the select screen builds
			// with them already saved.
			foreach (int no in cleared) GameSaveData.SetChallengeClearData(0, no);
			play.Do("tap ChallengeButton", "wait 1");
			return play;
		}

		/// <summary>
		/// Plays until the condition holds or the frames run out: serves when it is the player's
		/// serve, holds the racket under the ball and swipes forward as it comes; or, told not to
		/// hit, holds the racket aside and never serves.
		/// </summary>
		static void PlayUntil(Play play, Func<bool> done, bool hit = true, int frames = 3000)
		{
			var players = SingletonCustom<ChallengePlayerManager>.Instance;
			// swung marks a swipe already made at the incoming ball. It is reset once the ball
			// moves away again (velocity.z >= 0), so one swipe is made per approach.
			bool swung = false;
			// done is checked before each frame, so a condition that is already true ends the loop
			// without a step.
			for (int i = 0; i < frames && !done(); i++)
			{
				var ball = Ball;
				// The racket's x follows the ball's screen x, clamped to 0..Screen.width, so a
				// ball projected at x = -40 gives 0. When not hitting, x stays at 700, off to the
				// side.
				int x = hit ? Math.Clamp((int)players.cameraTarget.WorldToScreenPoint(ball.transform.position).x, 0, UnityEngine.Screen.width) : 700;
				// Serving comes first: when the ball waits for a serve and the player's racket is
				// the server, Match.Serve swipes it off.
				if (hit && ball.IsServeStandby() && players.GetRacket().IsServe) Match.Serve(play);
				else if (hit && !swung && ball.Rigid.velocity.z < 0f && ball.transform.position.z < -3f && ball.transform.position.y > 7f)
				{
					// The swipe fires once for a ball coming toward the player (negative z
					// velocity) that is past z = -3 and above y = 7. Three moves up the screen,
					// from 260 to 380, make a forward swing.
					swung = true;
					play.Do("move " + x + " 260", "move " + x + " 320", "move " + x + " 380");
				}
				else
				{
					if (ball.Rigid.velocity.z >= 0f) swung = false;
					// Otherwise the racket waits low at y 200 under the ball's x.
					play.Do("move " + x + " 200");
				}
			}
			// This fails the test when the frames ran out before the condition held.
			Assert.True(done());
		}

		/// <summary>Lets go of the racket and waits for the result to come in and settle.</summary>
		static void WaitResult(Play play)
		{
			play.Do("release");
			// Polls in 0.1 s steps, at most 100 times (about 10 s), for ResultTitleButton. The
			// loop does not fail by itself; the asserts after it do.
			for (int i = 0; i < 100 && !play.Game.Show().Contains("ResultTitleButton"); i++) play.Do("wait 0.1");
			play.Do("wait 2");
		}

		[Fact]
		public void AStageIsPickedClearedAndMarkedOnItsArea()
		{
			// Default seed and no clears, so area 0 starts fresh.
			using var play = ToSelect();
			play.Do("tap StageButton0", "wait 1");
			// The stage's condition dialog comes up before play.
			Assert.Contains("dialog: 把目标打下桌子！", play.Game.Show());
			// Closing the dialog and touching at 360 200 puts the racket down, so PlayUntil's
			// moves continue a held drag.
			play.Do("tap DialogButton0", "touch 360 200");
			PlayUntil(play, () => Scene_Challenge.isStageClear);
			WaitResult(play);
			Assert.True(GameSaveData.IsChallengeClear(0, 0));
			Assert.Contains("resultMark=challenge_result_0", play.Game.Show());
			// A cleared stage gives no retry button.
			Assert.DoesNotContain("ResultRetryButton", play.Game.Show());

			play.Do("tap ResultChallengeButton", "wait 1");
			Assert.Equal(SceneManager.SceneType.CHALLENGE_SELECT, SingletonCustom<SceneManager>.Instance.GetNowScene());
			Assert.Contains("AreaName=区域1", play.Game.Show());
			// Only stage 0 is marked; stage 1 stays unmarked.
			Assert.Contains("ClearMark0=clear_mark", play.Game.Show());
			Assert.DoesNotContain("ClearMark1=clear_mark", play.Game.Show());
		}

		[Fact]
		public void MissedBallsSpendTheStockUntilTheStageFailsAndARetrySkipsTheConditions()
		{
			// The contact stage: the machine's serve alone never reaches the target panel.
			using var play = ToSelect();
			// Touching at x 700 holds the racket aside from the start.
			play.Do("tap StageButton2", "wait 1", "tap DialogButton0", "touch 700 200");
			// With hit false there is no serve and no swing, so balls go by until the stock is
			// spent.
			PlayUntil(play, () => Scene_Challenge.isStageFailed, false);
			Assert.Equal(0, SingletonCustom<ChallengePlayerManager>.Instance.GetStockNum());
			WaitResult(play);
			Assert.False(GameSaveData.IsChallengeClear(0, 2));
			Assert.Contains("resultMark=challenge_result_1", play.Game.Show());

			play.Do("tap ResultRetryButton", "wait 1");
			Assert.DoesNotContain("dialog:", play.Game.Show());
			// A retry restores a stock of 5 and clears the fail flag, with no conditions dialog.
			Assert.Equal(5, SingletonCustom<ChallengePlayerManager>.Instance.GetStockNum());
			Assert.False(Scene_Challenge.isStageFailed);
		}

		[Fact]
		public void ClearingTheLastStageOfAnAreaPaysTheRewardAndNextGoesOnToTheNextArea()
		{
			// Stages 0 to 3 are already cleared, so stage 4 is the last one left in area 0.
			using var play = ToSelect(0, 1, 2, 3);
			int before = GameSaveData.GetHavePoint();
			play.Do("tap StageButton4", "wait 1", "tap DialogButton0", "touch 360 200");
			PlayUntil(play, () => Scene_Challenge.isStageClear);
			WaitResult(play);
						// The balance rises by exactly the 1000 the reward dialog names.
						Assert.Equal(before + 1000, GameSaveData.GetHavePoint());
			Assert.True(GameSaveData.IsChallengeGotAreaClearReward(0));
			Assert.Contains("dialog: 区域完成奖励！ 获得了1000P", play.Game.Show());
			// The buttons wait for the reward dialog.
			play.Do("tap ResultNextButton");
			// Next, tapped while the reward dialog is up, leaves the selected area at 0.
			Assert.Equal(0, GameSaveData.GetSelectChallengeAreaNo());
			// Once the dialog is closed, Next selects area 1 stage 0 and shows its conditions.
			play.Do("tap DialogButton0", "tap ResultNextButton", "wait 1");
			Assert.Equal(1, GameSaveData.GetSelectChallengeAreaNo());
			Assert.Equal(0, GameSaveData.GetSelectChallengeStageNo());
			Assert.Contains("dialog: 按闪光的顺序打中盒子！", play.Game.Show());
		}

		[Fact]
		public void AShotOfTheStageIsSavedPreviewedAndShared()
		{
			// A fresh folder for each run keeps the single-file assert true.
			var storage = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "storage-" + Guid.NewGuid());
			// The host takes its storage root from this variable, and the shot lands under
			// DCIM/Camera in it.
			Environment.SetEnvironmentVariable("ANDROID_STORAGE", storage);
			try
			{
				using var play = StartStage(0, 0);
				play.Do("wait 2", "tap ChallengeScreenShotButton", "wait 1");
				var shot = Assert.Single(System.IO.Directory.GetFiles(System.IO.Path.Combine(storage, "DCIM", "Camera")));
				Assert.StartsWith("TTOD_Challenge[0,0]_", System.IO.Path.GetFileName(shot));
				Assert.EndsWith(".jpg", shot);
				play.Do("tap ScreenShotShareButton");
				// Sharing logs a line starting with Share:, and that line names the saved file.
				Assert.Contains(shot, play.Log.ToString().Split("\n").Single(l => l.StartsWith("Share:")));
				play.Do("tap ScreenShotCloseButton", "wait 1");
				Assert.DoesNotContain("ScreenShotShareButton", play.Game.Show());
			}
			finally
			{
				// Cleared in finally so that a failed assert does not leave the variable set for
				// later tests.
				Environment.SetEnvironmentVariable("ANDROID_STORAGE", null);
			}
		}

		[Fact]
		public void TheNextAreaOpensByThreeClearsOrIsBoughtForItsPoints()
		{
			// Three clears in area 0 (stages 0, 2 and 4) open area 1 with no lock.
			using (var play = ToSelect(0, 2, 4))
			{
				Assert.Contains("ClearMark0=clear_mark ClearMark2=clear_mark ClearMark4=clear_mark", play.Game.Show());
				play.Do("tap RightArrowButton", "wait 1");
				Assert.DoesNotContain("LockButton", play.Game.Show());
				play.Do("tap StageButton3", "wait 1");
				Assert.Equal(1, GameSaveData.GetSelectChallengeAreaNo());
				Assert.Equal(3, GameSaveData.GetSelectChallengeStageNo());
			}
			// With only two clears, area 1 stays locked.
			using (var play = ToSelect(0, 1))
			{
				play.Do("tap RightArrowButton", "wait 1", "tap StageButton1");
				// The log shows the stage tap was blocked by the lock.
				Assert.Contains("StageButton1 is covered by Lock", play.Log.ToString());
				play.Do("tap LockButton");
				Assert.Contains("dialog: 点数不足", play.Game.Show());
				// The pages stay put behind the dialog.
				play.Do("touch 100 640", "move 300 640", "move 500 640", "move 700 640", "release", "wait 1");
				// A rightward drag made while the dialog is up leaves the page at anchor 1.
				Assert.Equal(1, SingletonCustom<Scene_ChallengeSelect>.Instance.GetScrollManager().GetNowAnchorNo());
				// The points offered instead: a video's 100P, counted up on the screen beneath.
				play.Do("tap DialogButton0", "wait 1", "tap VideoAdButton", "wait 2", "tap PointGetCloseButton", "wait 1");
				// A total of 400 means the balance was 300 before the video's 100.
				Assert.Contains("havePointText=400", play.Game.Show());
				// This adds 2000 straight into the save data, making 2400.
				GameSaveData.AddHavePoint(2000);
				play.Do("tap LockButton");
				Assert.Contains("dialog: 2000要使用点数解锁", play.Game.Show());
				play.Do("tap DialogButton0", "wait 2");
				// The 2400 less the 2000 unlock price leaves 400.
				Assert.Equal(400, GameSaveData.GetHavePoint());
				Assert.DoesNotContain("LockButton", play.Game.Show());
				Assert.True(ChallengeSelectAreaBase.IsUnlockChallenge(1));
				play.Do("tap StageButton1", "wait 1");
				Assert.Equal(SceneManager.SceneType.CHALLENGE, SingletonCustom<SceneManager>.Instance.GetNowScene());
			}
		}
	
		/// <summary>Picks the stage of that area (area 1 opened by three clears in area 0) and closes its conditions.</summary>
		static Play StartStage(int area, int no, int seed = 3)
		{
			// Clears 0, 1 and 2 are three clears, enough to open area 1. Uncleared stages 3 and 4
			// of area 0 can still be picked.
			var play = ToSelect(seed, new[] { 0, 1, 2 });
			// Area 1 is one page to the right; any other area value stays on area 0's page.
			if (area == 1) play.Do("tap RightArrowButton", "wait 1");
			// The dialog is closed and the touch put down at 360 200, so the racket is held ready
			// for PlayUntil.
			play.Do("tap StageButton" + no, "wait 1", "tap DialogButton0", "touch 360 200");
			return play;
		}

		static ChallengeStage Stage { get { return SingletonCustom<ChallengeStageManager>.Instance.GetStage(); } }

		[Fact]
		public void FallsContactsAndRalliesClearTheirStages()
		{
			using (var play = StartStage(0, 1))
			{
				Assert.Equal(ChallengeData.ClearType.TARGET_FALL, Stage.clearType);
				PlayUntil(play, () => Scene_Challenge.isStageClear);
				// The first object of the stage is the one that fell.
				Assert.True(Stage.objList[0].IsFall());
			}
			using (var play = StartStage(0, 2))
			{
				PlayUntil(play, () => Scene_Challenge.isStageClear);
				// A single contact with the first check clears the contact stage.
				Assert.Equal(1, Stage.hitCheckList[0].GetHitCnt());
			}
			using (var play = StartStage(0, 4))
			{
				// The rally stage starts with 90 s and a rally count of 0.
				Assert.Contains("limitTime=剩余时间 | limitTimeValue=90.0秒 | rally=拉力 | rallynum=0次", play.Game.Show());
				PlayUntil(play, () => Scene_Challenge.isStageClear);
				Assert.Equal(2, Ball.GetRallyCnt());
				Assert.Contains("rallynum=2次", play.Game.Show());
			}
			// Each stick on the turntable is worth 5, shown as 50 points.
			using (var play = StartStage(1, 3))
			{
				PlayUntil(play, () => Stage.GetNowClearNum() > 0);
				// A short wait lets the shown total catch up with the count.
				play.Do("wait 0.1");
				// Points come in steps of 5, so the count stays a multiple of 5. The screen shows
				// it times 10, so 5 is shown as 50.
				Assert.Equal(0, Stage.GetNowClearNum() % 5);
				Assert.Contains("customTitle=合計 | custom=" + Stage.GetNowClearNum() * 10, play.Game.Show());
			}
		}

		[Fact]
		public void TheTimeLimitFailsTheStage()
		{
			using var play = StartStage(0, 4);
			// The serve is never made.
			PlayUntil(play, () => Scene_Challenge.isStageFailed, false, 6000);
			// The time has run down to zero or below.
			Assert.True(SingletonCustom<ChallengePlayerManager>.Instance.GetLimitTime() <= 0f);
			WaitResult(play);
			Assert.Contains("limitTimeValue=0秒", play.Game.Show());
			Assert.Contains("resultMark=challenge_result_1", play.Game.Show());
		}

		[Fact]
		public void TouchingWhatTheStageForbidsFailsAtOnce()
		{
			using (var play = StartStage(0, 3))
			{
				// isStageOnceFailed, not isStageFailed: one forbidden touch ends the stage.
				PlayUntil(play, () => Scene_Challenge.isStageOnceFailed);
				// A stock of 3 left at the fail shows that the touch ended the stage, not a spent
				// stock.
				Assert.Equal(3, SingletonCustom<ChallengePlayerManager>.Instance.GetStockNum());
				WaitResult(play);
				Assert.Contains("resultMark=challenge_result_1", play.Game.Show());
			}
			// The middle eraser falls before the right one.
			using (var play = StartStage(1, 1))
			{
				PlayUntil(play, () => Scene_Challenge.isStageOnceFailed);
				Assert.False(Stage.objList[0].IsFall());
			}
			// The dragon's fire reaches the racket.
			using (var play = StartStage(1, 4))
			{
				// No PlayUntil here: the racket is held still at 360 200 for up to 1000 steps
				// until the fire fails the stage.
				for (int i = 0; i < 1000 && !Scene_Challenge.isStageOnceFailed; i++) play.Do("move 360 200");
				Assert.True(Scene_Challenge.isStageOnceFailed);
				// The racket's object is switched off once the fire reaches it.
				Assert.False(SingletonCustom<ChallengePlayerManager>.Instance.GetRacket().gameObject.activeSelf);
			}
		}

		[Fact]
		public void TheFlashingBoxesCountOnlyInTheirOrder()
		{
			// Stages with other serves until the first shot has landed on the flashing box once and on another box once.
			bool right = false, wrong = false;
			// Seeds 1 to 20 are tried until both outcomes have been seen. The assert after the
			// loop fails if these seeds give only one of them.
			for (int seed = 1; seed <= 20 && !(right && wrong); seed++)
			{
				using var play = StartStage(1, 0, seed);
				var boxes = Stage.hitCheckList;
				// Exactly one box is flashing at the start.
				Assert.Single(boxes, b => b.tag == "Target");
				PlayUntil(play, () => boxes.Exists(b => b.GetHitCnt() > 0));
				var hit = boxes.Find(b => b.GetHitCnt() > 0);
				if (hit.tag == "Target")
				{
					right = true;
					Assert.Equal(1, Stage.GetNowClearNum());
					// After a right hit, two boxes carry the Target tag.
					Assert.Equal(2, boxes.FindAll(b => b.tag == "Target").Count);
					Assert.False(Scene_Challenge.isStageOnceFailed);
				}
				else
				{
					wrong = true;
					// A wrong box scores nothing and fails the stage at once.
					Assert.Equal(0, Stage.GetNowClearNum());
					Assert.True(Scene_Challenge.isStageOnceFailed);
				}
			}
			Assert.True(right && wrong);
		}
	}
}
