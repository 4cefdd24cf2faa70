using Xunit;

public class SmokeTests
{
	[Fact]
	public void NewGameStarts()
	{
		Play.NewGame();
		Assert.True(Play.Printed("1 ships captained"));
		Play.NoErrors();
	}
}
