/*
 * Scrolls the three lists on the school series screen with one long drag and reads the item
 * numbers its rows show. The infinite list keeps advancing, the limited list stops at its last
 * item and the loop list wraps back to its start.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	public class ScrollListTests
	{
		static int[] Rows(string screen, string list)
		{
			// Every "<list>Item=n" on the screen gives n, and the numbers are sorted, so the order
			// on screen does not matter.
			return Regex.Matches(screen, list + "Item=(\\d+)").Select(m => int.Parse(m.Groups[1].Value)).OrderBy(n => n).ToArray();
		}

		[Fact]
		public void RowsTakeTheirItemNumbersAsTheListsScroll()
		{
			using var play = new Play();
			play.Do("wait 4", "tap RoginBonusCloseButton", "tap SchoolSeriesButton", "wait 1");
			var screen = play.Game.Show();
			Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, Rows(screen, "InfiniteList"));
			Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, Rows(screen, "LoopList"));

			play.Do("touch 360 100");
			// This drag runs from y 100 to y 4100 in forty moves of 100 points each.
			for (int y = 200; y <= 4100; y += 100) play.Do("move 360 " + y);
			play.Do("release");
			screen = play.Game.Show();
			Assert.True(Rows(screen, "InfiniteList").Min() >= 30);
			// The limited list ends at item 29 however far the drag goes.
			Assert.Equal(29, Rows(screen, "LimitedList").Max());
			Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, Rows(screen, "LoopList"));
		}
	}
}
