using Xunit;

public class HelpersTests
{
	[Fact]
	public void FreshnessThresholdsAreInclusive()
	{
		Assert.Equal("FRESH", CommonHelpers.FreshQualifier(60));
		Assert.Equal("OK", CommonHelpers.FreshQualifier(30));
		Assert.Equal("OLD", CommonHelpers.FreshQualifier(29.9f));
	}

	[Fact]
	public void SalaryIsInThousands()
	{
		Assert.Equal("$500", CommonHelpers.FormatSalary(0.5f));
		Assert.Equal("$2K", CommonHelpers.FormatSalary(2));
	}
}
