/*
 * Plays online battles against a server held in a temp JSON file. The constructor puts the file's
 * path in ONLINE_SERVER_FILE, and Dispose clears it. xUnit makes a new instance for each test, so
 * each test gets its own file.
 */
using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	public class OnlineTests : IDisposable
	{
		readonly string server = Path.Combine(Path.GetTempPath(), "server-" + Guid.NewGuid() + ".json");

		public OnlineTests() { Environment.SetEnvironmentVariable("ONLINE_SERVER_FILE", server); }
		public void Dispose() { Environment.SetEnvironmentVariable("ONLINE_SERVER_FILE", null); }

		[Fact]
		public void ARivalFromTheServerIsPlayedAndTheWinIsCountedRewardedAndTitled()
		{
			// The rival's kindPen and color become the CPU's racket 7 and colour 1, and its record
			// and tactics give EXPERT and OFFENSIVE below.
			OnlineServer.Save(new OnlineServer.PlayerRecord { id = "rival", name = "对手A", battleWin = 45, battleLose = 15, kindPen = 7, color = 1, tactics = 1, achieve = 1 });
			using var play = new Play();
			// With 9 wins already, this win makes 10.
			OnlineUserData.SetAchieveInt(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 9);
			UnityEngine.Random.InitState(3);
			play.Do("wait 4", "tap RoginBonusCloseButton", "tap NetworkButton", "wait 1", "tap OnlineBattleButton", "wait 3");
			// The player's own record, with battleWin 9, is written to the server file.
			Assert.Contains("\"name\":\"\\u73A9\\u5BB6\",\"battleWin\":9", File.ReadAllText(server));
			Assert.Contains("opponentPlayerName=对手A", play.Game.Show());
			var cpu = Match.Manager.ArrayRacket[1];
			Assert.Equal(7, cpu.SelectNo);
			Assert.Equal(1, cpu.ColorNo);
			var ai = Host.Build.Get<CpuArtificialIntelligence>(cpu, "cpuAi");
			Assert.Equal(CpuArtificialIntelligence.AiStrength.EXPERT, Host.Build.Get<CpuArtificialIntelligence.AiStrength>(ai, "aiStrength"));
			Assert.Equal(CpuArtificialIntelligence.AiTacticsType.OFFENSIVE, Host.Build.Get<CpuArtificialIntelligence.AiTacticsType>(ai, "aiTacticsType"));

			var result = Host.Build.Get<Result>(SingletonCustom<LayoutManager>.Instance, "result");
			Match.PlayUntil(play, () => result.IsShow(), true);
			// The network result holds the winning racket's number.
			Assert.Equal(MainGameManager.MAIN_PLAYER_RACKET_NO, GameSaveData.GetNetworkResult());
			play.Do("wait 2", "tap NetworkCloseButton", "wait 2");
			Assert.Equal(10, OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN));
			Assert.True(OnlineUserData.CheckOpenAchieve(OnlineUserData.CheckDefaultAchieveWinNum(10)));
			Assert.Contains("RewardHeading=3胜奖励！", play.Game.Show());
			// The reward unlocks racket 45.
			Assert.True(GameSaveData.IsUnlockRacket(45));
		}

		[Fact]
		public void WithNoOtherPlayerOnTheServerNoRivalIsFound()
		{
			// An empty file holds no records, so no rival can be picked.
			File.WriteAllText(server, "");
			using var play = new Play();
			play.Do("wait 4", "tap RoginBonusCloseButton", "tap NetworkButton", "wait 1", "tap OnlineBattleButton", "wait 3");
			Assert.Contains("dialog: 没有找到对手", play.Game.Show());
			// The scene stays on the online battle screen.
			Assert.Equal(SceneManager.SceneType.ONLINE_BATTLE, SingletonCustom<SceneManager>.Instance.GetNowScene());
		}
	}
}
