/*
 * Checks the drink catalogue that AssetManager loads and the marketing tiers and logos a new game
 * starts with. The first test loads the catalogue right after TestKit.Init, without a shop; the
 * second enters a game and reads the lists the Manager has filled.
 */
using System.Linq;
using Xunit;

public class CatalogueTests
{
	[Fact]
	public void DrinksLoadSortedByLevelWithTypesAndSeasons()
	{
		TestKit.Init();
		AssetManager.LoadCatalogue();
		var drinks = AssetManager.GetCoffeeCatalogue();

		// OrderBy is stable, so this only holds if the loaded list is already in level order, with
		// equal levels kept as loaded.
		Assert.Equal(drinks.OrderBy(d => d.level).Select(d => d.assetId), drinks.Select(d => d.assetId));
		Assert.Equal(0, drinks.Find(d => d.assetId == "RegularCoffee").level);
		Assert.Equal(Enumerators.DrinkType.Brewed, drinks[0].type);
		Assert.Equal(Enumerators.Seasons.None, drinks[0].seasonality);
		Assert.Equal(Enumerators.Seasons.Autumn, AssetManager.GetDrink("PumpkinLatte").seasonality);
		Assert.Equal(Enumerators.DrinkType.Frappe, AssetManager.GetDrink("MochaFrappe").type);
		Assert.Equal(6, drinks.Select(d => d.type).Distinct().Count());
	}

	[Fact]
	public void StartFillsTheThreeCampaignTiersAndLogos()
	{
		Manager mng = TestKit.EnterGame();

		Assert.Equal(new[] { "Flyers", "Social Media" }, mng.basicMarketing.Select(c => c.name));
		Assert.Equal("Radio Spot", mng.intermediateMarketing.Single().name);
		Assert.Equal(20000f, mng.advancedMarketing.Single().cost);
		Assert.Equal(2, mng.logosTextures.Count);
	}
}
