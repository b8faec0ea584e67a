// The game scene as the host builds it: a new shop starts (Manager.Start and LoadProgress) and the HUD shows it.
using Xunit;
using static TestKit;

public class GameStartTests
{
	[Fact]
	public void NewShopStartsWithItsCashOnTheHud()
	{
		Manager mng = EnterGame("Bean There");
		Cmd("wait 0.1");
		Assert.Equal(40000f, mng.money);
		Assert.Equal("$Bucks 40K", Screen("MainUI/Top/Cash"));
		Assert.Equal("Mr. Danger", Screen("Dialog/Content/Name"));
	}
}
