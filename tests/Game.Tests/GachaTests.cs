/*
 * Opens the gacha from the title with extra points added to the save data, then checks the
 * balance, the unlocked racket and the result screen's text. ToGacha seeds Random with 3 before
 * anything else, so the tosses and prizes repeat between runs.
 */
using Xunit;

namespace Game.Tests
{
	public class GachaTests
	{
		static Play ToGacha(int extraPoints)
		{
			var play = new Play();
			UnityEngine.Random.InitState(3);
			play.Do("wait 4", "tap RoginBonusCloseButton", "wait 1");
			// The balance here starts at 300, as TooFewPointsOfferThePointsInstead shows, so 700
			// extra makes 1000.
			GameSaveData.AddHavePoint(extraPoints);
			play.Do("tap GachaButton", "wait 2");
			return play;
		}

		[Fact]
		public void APaidDrawIsHitIntoACapsuleWhoseRacketIsUnlockedAndShown()
		{
			using var play = ToGacha(700);
			// The racket held aside misses the tossed balls; held in their path, it returns one into a capsule.
			play.Do("tap GachaStartButton", "wait 2", "touch 100 300", "wait 8");
			// With the racket held aside, no capsule has been hit yet and no retry is offered.
			Assert.DoesNotContain("GachaRetryButton", play.Game.Show());
			play.Do("move 360 300");
			// The capsule the ball hits carries the hit's effect.
			UnityEngine.GameObject effect = null;
			// Polls every 0.016 s, up to 600 times, for the hit effect's clone.
			for (int i = 0; i < 600 && effect == null; i++)
			{
				play.Do("wait 0.016");
				effect = UnityEngine.GameObject.Find("CapsuleHitEffect(Clone)");
			}
			Assert.NotNull(effect.transform.parent.GetComponent<GachaCapsule>());
			play.Do("wait 12");
			var gacha = SingletonCustom<Scene_Gacha>.Instance;
			int prize = gacha.GetRacketDataNum;
			// Each draw costs 500: 1000 before this draw, 500 after it, and 0 after the retry.
			Assert.Equal(500, GameSaveData.GetHavePoint());
			Assert.True(GameSaveData.IsUnlockRacket(prize, gacha.GetRacketDataColor));
			Assert.DoesNotContain(prize, GameDataParams.RACKET_UNLOCK_NEED_NUM.Keys);
			var screen = play.Game.Show();
			Assert.Contains("GachaRacketName=" + GameDataParams.GetRacketData(prize).name, screen);
			Assert.Contains("GachaRetryButton", screen);
			// The colour panel slides in only for a derived colour.
			Assert.Equal(gacha.GetRacketDataColor == GameSaveData.RACKET_COLOR_TYPE.COLOR_0 ? 800f : 187f,
				Host.Build.Get<UnityEngine.GameObject>(SingletonCustom<GachaResult>.Instance, "color").transform.localPosition.x);

			play.Do("release", "tap GachaRetryButton", "wait 2", "touch 360 300", "wait 12");
			Assert.Equal(0, GameSaveData.GetHavePoint());
			Assert.Contains("GachaRetryButton", play.Game.Show());
		}

		[Fact]
		public void TooFewPointsOfferThePointsInstead()
		{
			using var play = ToGacha(0);
			play.Do("tap GachaStartButton");
			Assert.Contains("dialog: 点数不足", play.Game.Show());
			// 300 is too few for a draw, and nothing is taken.
			Assert.Equal(300, GameSaveData.GetHavePoint());
			play.Do("tap DialogButton0");
			Assert.Contains("VideoAdButton", play.Game.Show());
		}
	}
}
