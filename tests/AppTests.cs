using UnityEngine;
using Xunit;

public class AppTests : GameTest
{
	[Fact]
	public void BootRegistersTheStoreTriesSignInAndLoadsTheMainMenu()
	{
		Boot();

		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotNull(Game.GABridge);
		Assert.Equal(1, Game.PlayerConnectionAttemps);
		Assert.Contains("product added: com.alletro.stunttruck.crateofnuts", log.ToString());
		Assert.Contains("analytics session started", log.ToString());
	}
}
