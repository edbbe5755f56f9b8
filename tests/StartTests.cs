using System.Linq;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstStartShowsTwoRowsOfBlocksAndOneBall()
	{
		Boot();
		Assert.Equal(6f, gs.blockRowCol.x);
		Assert.Equal(8f, gs.blockRowCol.y);
		BlockWidget[] blocks = Blocks();
		Assert.Contains(blocks, b => b.mColRow.y == 0f);
		Assert.Contains(blocks, b => b.mColRow.y == 1f);
		// Row 1 is spawned first (rollNumber 1, strength 1), row 0 second (strength 2); a strong
		// block may reach strength * maxNumberRate (2.055 for 8 rows).
		Assert.All(blocks, b => Assert.InRange(b.number, 1L, (long)((b.mColRow.y == 1f ? 1 : 2) * 2.055f)));
		Assert.Single(gs.topWidget.dotsDownList);
		Assert.True(Shows("touch to start") && Shows("daily") && Shows("cheat"));
	}
}
