using System;
using Xunit;

namespace Game.Tests
{
	public class ChallengeTests
	{
		static ChallengeBall Ball { get { return SingletonCustom<ChallengePlayerManager>.Instance.GetBall(); } }

		/// <summary>From the title to the challenge areas, with the clears already made in area 0.</summary>
		static Play ToSelect(params int[] cleared)
		{
			var play = new Play();
			UnityEngine.Random.InitState(3);
			play.Do("wait 4", "tap RoginBonusCloseButton", "wait 1");
			foreach (int no in cleared) GameSaveData.SetChallengeClearData(0, no);
			play.Do("tap ChallengeButton", "wait 1");
			return play;
		}

		/// <summary>
		/// Plays until the condition holds or the frames run out: holds the racket in the middle
		/// and swipes forward as the served ball comes to it, or holds it aside when told not to hit.
		/// </summary>
		static void PlayUntil(Play play, Func<bool> done, bool hit = true, int frames = 3000)
		{
			bool swung = false;
			for (int i = 0; i < frames && !done(); i++)
			{
				var ball = Ball;
				if (hit && !swung && ball.Rigid.velocity.z < 0f && ball.transform.position.z < -3f && ball.transform.position.y > 7f)
				{
					swung = true;
					play.Do("move 360 260", "move 360 320", "move 360 380");
				}
				else
				{
					if (ball.Rigid.velocity.z >= 0f) swung = false;
					play.Do(hit ? "move 360 200" : "move 700 200");
				}
			}
			Assert.True(done());
		}

		[Fact]
		public void AStageIsPickedClearedSavedAndTheNextOneFollows()
		{
			using var play = ToSelect();
			play.Do("tap StageButton0", "wait 1");
			Assert.Contains("dialog: 把目标打下桌子！", play.Game.Show());
			play.Do("tap DialogButton0", "touch 360 200");
			PlayUntil(play, () => Scene_Challenge.isStageClear);
			play.Do("release", "wait 3");
			Assert.True(GameSaveData.IsChallengeClear(0, 0));
			Assert.Contains("resultMark=challenge_result_0", play.Game.Show());
			Assert.DoesNotContain("ResultRetryButton", play.Game.Show());

			play.Do("tap ResultNextButton", "wait 1");
			Assert.Equal(1, GameSaveData.GetSelectChallengeStageNo());
			Assert.Contains("dialog: 把两个目标都打倒！", play.Game.Show());
			Assert.DoesNotContain("resultMark", play.Game.Show());
		}

		[Fact]
		public void MissedBallsSpendTheStockUntilTheStageFailsAndARetrySkipsTheConditions()
		{
			using var play = ToSelect();
			play.Do("tap StageButton0", "wait 1", "tap DialogButton0", "touch 700 200");
			PlayUntil(play, () => Scene_Challenge.isStageFailed, false);
			Assert.Equal(0, SingletonCustom<ChallengePlayerManager>.Instance.GetStockNum());
			play.Do("release", "wait 3");
			Assert.False(GameSaveData.IsChallengeClear(0, 0));
			Assert.Contains("resultMark=challenge_result_1", play.Game.Show());

			play.Do("tap ResultRetryButton", "wait 1");
			Assert.DoesNotContain("dialog:", play.Game.Show());
			Assert.Equal(3, SingletonCustom<ChallengePlayerManager>.Instance.GetStockNum());
			Assert.False(Scene_Challenge.isStageFailed);
		}

		[Fact]
		public void ClearingTheLastStageOfAnAreaPaysTheReward()
		{
			using var play = ToSelect(1, 2, 3, 4);
			int before = GameSaveData.GetHavePoint();
			play.Do("tap StageButton0", "wait 1", "tap DialogButton0", "touch 360 200");
			PlayUntil(play, () => Scene_Challenge.isStageClear);
			play.Do("release", "wait 3");
			Assert.Equal(before + 1000, GameSaveData.GetHavePoint());
			Assert.Contains("dialog: 区域完成奖励！ 获得了1000P", play.Game.Show());
			Assert.True(GameSaveData.IsChallengeGotAreaClearReward(0));
			// The buttons wait for the reward dialog.
			play.Do("tap ResultNextButton");
			Assert.Equal(0, GameSaveData.GetSelectChallengeStageNo());
			play.Do("tap DialogButton0", "tap ResultNextButton", "wait 1");
			Assert.Equal(1, GameSaveData.GetSelectChallengeStageNo());
		}

		[Fact]
		public void TheNextAreaOpensByThreeClearsOrIsBoughtForItsPoints()
		{
			using (var play = ToSelect(0, 2, 4))
			{
				Assert.Contains("ClearMark0=clear_mark ClearMark2=clear_mark ClearMark4=clear_mark", play.Game.Show());
				play.Do("tap RightArrowButton", "wait 1");
				Assert.DoesNotContain("LockButton", play.Game.Show());
				play.Do("tap StageButton3", "wait 1");
				Assert.Equal(1, GameSaveData.GetSelectChallengeAreaNo());
				Assert.Equal(3, GameSaveData.GetSelectChallengeStageNo());
			}
			using (var play = ToSelect(0, 1))
			{
				play.Do("tap RightArrowButton", "wait 1", "tap LockButton");
				Assert.Contains("dialog: 点数不足", play.Game.Show());
				play.Do("tap DialogButton1");
				GameSaveData.AddHavePoint(2000);
				play.Do("tap LockButton");
				Assert.Contains("dialog: 2000要使用点数解锁", play.Game.Show());
				play.Do("tap DialogButton0", "wait 2");
				Assert.Equal(300, GameSaveData.GetHavePoint());
				Assert.DoesNotContain("LockButton", play.Game.Show());
				Assert.True(ChallengeSelectAreaBase.IsUnlockChallenge(1));
			}
		}
	}
}
