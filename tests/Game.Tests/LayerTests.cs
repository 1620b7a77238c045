/*
 * Checks from the title that back opens the quit dialog and that a dialog takes every tap until
 * answered. It also checks that back closes only the topmost layer. Application.Quitting records
 * the quit.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>SceneManager's stack of layer-close callbacks, the back key and DM's dialog, in the host's scene.</summary>
	public class LayerTests
	{
		static Play AtTitle()
		{
			var play = new Play();
			play.Do("wait 4", "tap RoginBonusCloseButton", "wait 1");
			Assert.Contains("screen: TITLE", play.Game.Show());
			return play;
		}

		[Fact]
		public void BackOpensTheQuitDialogWhichBlocksTheTitleUntilAnsweredAndYesQuits()
		{
			using var play = AtTitle();
			play.Do("back");
			Assert.Contains("dialog: 要结束游戏吗？ [DialogButton0=是 DialogButton1=否]", play.Game.Show());

			play.Do("tap HelpButton");
			// The help tap is swallowed by the dialog, so no help page opens.
			Assert.DoesNotContain("HelpNextButton", play.Game.Show());

			play.Do("tap DialogButton1");
			Assert.DoesNotContain("dialog:", play.Game.Show());
			Assert.False(Application.Quitting);

			play.Do("back", "tap DialogButton0");
			Assert.True(Application.Quitting);
		}

		[Fact]
		public void BackClosesTheTopLayerOnlyAndTheTitleTakesInputAgain()
		{
			using var play = AtTitle();
			play.Do("tap HelpButton");
			Assert.Contains("HelpNextButton", play.Game.Show());

			play.Do("back");
			Assert.DoesNotContain("HelpNextButton", play.Game.Show());
			Assert.DoesNotContain("dialog:", play.Game.Show());

			play.Do("back");
			// With no layer left, back opens the quit dialog again.
			Assert.Contains("dialog:", play.Game.Show());
		}
	}
}
