/*
 * Expects the splash to load the main menu after 1.4 seconds and by 1.6.
 */
using UnityEngine;
using Xunit;

public class SplashTests : HostTest
{
	[Fact]
	public void SplashLoadsTheMainMenuAfterOneAndAHalfSeconds()
	{
		Make("Splash").AddComponent<SplashScript>();
		EngineHost.Run(1.4f);
		Assert.Empty(EngineHost.loads);
		EngineHost.Run(0.2f);
		Assert.Equal(new[] { "MainMenuScene" }, EngineHost.loads);
	}
}
