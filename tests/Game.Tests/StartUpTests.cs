/*
 * Starts the game and follows the splash as its fade sprite goes from opaque to clear, then checks
 * that the table tennis scene loads with its sounds and shows the title.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartUpTests
	{
		[Fact]
		public void SplashFadesOutThenTheTableTennisSceneLoads()
		{
			using var play = new Play();
			play.Do("wait 0.05");
			Assert.Equal("Scene_Main", Engine.ActiveScene);
			var fade = Build.Get<tk2dSprite>(Object.FindObjectOfType<Scene_Blank>(), "spFade");
			play.Do("wait 0.3");
			// The alpha range shows the fade is partway through at this point, not finished.
			Assert.InRange(fade.color.a, 0.1f, 0.9f);
			Assert.Equal("Scene_Main", Engine.ActiveScene);

			play.Do("wait 1");
			Assert.Equal("Scene_TableTennis", Engine.ActiveScene);
			// The fade counts as done at an alpha of 0.025 or below.
			Assert.True(fade.color.a <= 0.025f);
			Assert.True(SingletonCustom<AudioManager>.Instance.IsLoadResource);
			Assert.Contains("Scene loaded: Scene_TableTennis", play.Log.ToString());

			var screen = play.Game.Show();
			Assert.Contains("screen: TITLE", screen);
			Assert.Contains("HavePoint=300P", screen);
			Assert.Contains("SingleButton", screen);
		}

	}
}
