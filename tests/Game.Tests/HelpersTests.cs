/*
 * Unit checks of CommonHelpers formatting and child search, and of how Manager.CoffeeBatch and
 * Manager.FoodCrate give up stock. Each test builds its inputs itself, without entering a game.
 */
using UnityEngine;
using Xunit;

public class HelpersTests
{
	[Fact]
	public void FreshnessThresholdsAreInclusive()
	{
		// 60 and 30 are the lowest values of FRESH and OK, and anything below 30 is OLD.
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

	[Fact]
	public void FirstChildByNameIsTheFirstDepthFirstMatch()
	{
		Transform root = SceneKit.N(null, "Root").transform;
		Transform nested = SceneKit.N(root, "Arm/bind_r_index01").transform;
		// A direct child of the same name, added after the nested one, must not be the one
		// returned.
		SceneKit.N(root, "bind_r_index01");
		Assert.Same(nested, CommonHelpers.GetFirstChildByNameRecursive(root, "bind_r_index01"));
	}

	[Fact]
	public void UsingCupsKeepsTheBagsThatStillHoldCoffee()
	{
		var batch = new Manager.CoffeeBatch(3, new Manager.Bean("B", "B", "", 1, "Dark", null, 50, 20), 100);
		// Taking 40 cups leaves one bag of the three; a further 21 is more than the batch still
		// holds, so RemoveCups returns false.
		Assert.True(batch.RemoveCups(40));
		Assert.Equal(1, batch.quantity);
		Assert.False(batch.RemoveCups(21));
		var crate = new Manager.FoodCrate("C", "C", "", 1, null, 50, 10, 2, 100, 20, true);
		Assert.True(crate.RemoveFood(9));
		Assert.Equal(2, crate.quantity);
	}
}
