using UnityEngine;
using Xunit;

// The game keeps static state, so its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	[Fact]
	public void SplashLoadsTheLevelSceneAfterTwoSeconds()
	{
		Engine.Register(0, () => new GameObject("Splash").AddComponent<SplashScreen>());
		Engine.Register(1, () => new GameObject("Level"));
		Engine.Start(0);
		for (int frame = 0; frame < 119; frame++)
			Engine.Frame(1 / 60f);
		Assert.Equal(0, Engine.Scene);
		Engine.Frame(1 / 60f);
		Engine.Frame(1 / 60f);
		Assert.Equal(1, Engine.Scene);
	}
}
