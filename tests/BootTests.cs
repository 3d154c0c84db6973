/*
 * Boots a first launch and a later one: each launch adds one to the saved start and play counters,
 * the first opens the sign-in panel with no money, and the later keeps the saved gold.
 */
using Xunit;

public class BootTests : Play
{
	[Fact]
	public void FirstLaunchCreatesTheSaveAndOpensTheSignIn()
	{
		Boot();
		Assert.Equal(1, Save.startGameTime);
		Assert.Equal(1, Save.playTime);
		Assert.True(Enabled("SignUpPanel/Bg/Viewport/Content/Day1"));
		Assert.Equal("0", TextOf("SignUpPanel/MoneyBar/MoneyArea/MoneyLb"));
		NoExceptions();
	}

	[Fact]
	public void ALaterLaunchCountsOnTheLoadedSave()
	{
		PlayerInfo p = Returning(50);
		p.startGameTime = 4;
		p.playTime = 7;
		Boot(p);
		Assert.Equal(5, Save.startGameTime);
		Assert.Equal(8, Save.playTime);
		Assert.Equal(50, Save.gold);
		NoExceptions();
	}
}
