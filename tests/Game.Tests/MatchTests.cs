/*
 * Plays single and boss matches through Match's helpers and checks points, area progress, the
 * CPU's strength and where its smash lands. Each test fixes the seed so the rally repeats. Fields
 * the game does not expose are read through Host.Build.Get.
 */
using Xunit;

namespace Game.Tests
{
	public class MatchTests
	{
		[Fact]
		public void TheCpuReturnsTheServeAndTheRulesGiveThePoint()
		{
			using var play = Match.StartSingle(seed: 2);
			Match.Serve(play);
			bool cpuReturned = false;
			Match.PlayUntil(play, () =>
			{
				// |= keeps the flag once any CPU touch is seen, even when later frames show
				// another touch.
				cpuReturned |= Match.Ball.LastTouchRacketNo == MainGameManager.CPU_RACKET_NO;
				return Match.Manager.ArrayPoint[0] + Match.Manager.ArrayPoint[1] > 0;
			}, false);
			// The CPU's return flies past the player's end without touching the desk: out, the player's point.
			Assert.True(cpuReturned);
			// Side 0 has one point and side 1 has none.
			Assert.Equal(new[] { 1, 0 }, Match.Manager.ArrayPoint);
			play.Do("wait 2");
			Assert.Contains("arraySinglePointText0=1 | arraySinglePointText1=0", play.Game.Show());
		}

		[Fact]
		public void WinningTheAreaGoesOnToTheNextWithItsAreaPoints()
		{
			using var play = Match.StartSingle(seed: 5);
			// With swing true the player returns balls until area 2 is reached.
			Match.PlayUntil(play, () => Match.Manager.SingleAreaNum == 2, true);
			// Winning area 1 gives 20 area points.
			Assert.Equal(20, GameSaveData.GetSingleAreaPoint());
			play.Do("wait 2");
			Assert.Contains("textSingleArea=2", play.Game.Show());
			// The fade that covered the change of desk ended fully opaque.
			var fade = Host.Build.Get<TransFade>(LayoutManager.Instance, "transFade");
			Assert.Equal(1f, Host.Build.Get<UnityEngine.UI.Image>(fade, "transImage").color.a);
		}

		[Fact]
		public void PastTheStrengthTableTheCpuPlaysItsStrongestAndSmashesToTheEndOfTheDesk()
		{
			using var play = new Play();
			play.Do("wait 4", "tap RoginBonusCloseButton");
			GameSaveData.SetTutorial(true);
			// The first suspend field is the strength table's length, one past its last index,
			// which gives the CPU GIVE_UP_NOW as asserted below.
			GameSaveData.SetSuspendData(GameDataParams.arraySingleAreaAiStrength.Length + ",0,0");
			UnityEngine.Random.InitState(4);
			play.Do("tap SingleButton", "tap DialogButton0", "wait 2");
			var cpu = Match.Manager.ArrayRacket[MainGameManager.CPU_RACKET_NO];
			Assert.Equal(CpuArtificialIntelligence.AiStrength.GIVE_UP_NOW, Host.Build.Get<CpuArtificialIntelligence.AiStrength>(cpu, "aiStrength"));

			Match.PlayUntil(play, () => Match.Ball.IsSmash, true);
			Assert.Equal(MainGameManager.CPU_RACKET_NO, Match.Ball.LastTouchRacketNo);
			// The smash is aimed down its return's line at the far end of the player's half, at the desk's height.
			var pos = Match.Ball.transform.localPosition;
			var v = Match.Ball.Rigid.velocity;
			float g = UnityEngine.Physics.gravity.y;
			// This is the time until the ball falls to the desk top: the later root of pos.y + v.y
			// t + g t²/2 = DESK_TOP, with g negative. For v.y = 0, a height of 1 above the desk
			// and g = -9.81, t = -sqrt(19.62)/-9.81 ≈ 0.45 s.
			float t = (-v.y - UnityEngine.Mathf.Sqrt(v.y * v.y - 2f * g * (pos.y - Host.MainGame.DESK_TOP))) / g;
			// The landing z lies within 0.05 of the player's end of the desk, at
			// -DESK_HALF_LENGTH.
			Assert.InRange(pos.z + v.z * t, -Host.MainGame.DESK_HALF_LENGTH - 0.05f, -Host.MainGame.DESK_HALF_LENGTH + 0.05f);
		}

		[Fact]
		public void EveryFifthAreaIsABossPlayedToFivePoints()
		{
			using var boss = Match.StartSingle("AreaButton5");
			// Area 5 plays to 5 points.
			Assert.Equal(5, GameSaveData.GetMainGamePointSetting());
		}
	}
}
