using UnityEngine;
using Xunit;

public class LevelTests : Host
{
	[Fact]
	public void GarbageCollectManagerCollectsEveryThirtiethFrame()
	{
		new GameObject("GC").AddComponent(System.Type.GetType("GarbageCollectManager, Assembly-CSharp"));
		int before = System.GC.CollectionCount(2);
		PlayerLoop.Run(29 / 30f);
		int at29 = System.GC.CollectionCount(2);
		PlayerLoop.Frame(1 / 30f);
		Assert.Equal(at29 + 1, System.GC.CollectionCount(2));
		Assert.True(at29 - before <= 0);
	}

	[Fact]
	public void SplashSceneLoadsTheMenuAfterItsDelay()
	{
		SplashScene splash = Add<SplashScene>("Splash");
		PlayerLoop.Run(1.9f);
		Assert.Equal("", PlayerLoop.loadedLevel);
		PlayerLoop.Run(0.2f);
		Assert.Equal("Main Menu", PlayerLoop.loadedLevel);
		Assert.Null(GameObject.Find("Splash"));
	}

	[Fact]
	public void SplashSceneWaitsLongerWhenTapJoyIsThere()
	{
		new GameObject("TapJoy");
		Add<SplashScene>("Splash");
		PlayerLoop.Run(5.5f);
		Assert.Equal("", PlayerLoop.loadedLevel);
		PlayerLoop.Run(0.6f);
		Assert.Equal("Main Menu", PlayerLoop.loadedLevel);
	}

	[Fact]
	public void SplashSequencerShowsEachPrefabInTurnThenLoadsTheLevel()
	{
		SplashSequencer seq = Add<SplashSequencer>("Sequencer");
		seq.thePrefabs = new[] { PlayerLoop.Prefab("Logo"), PlayerLoop.Prefab("Studio") };
		seq.levelToLoadOnEnd = "Menu";
		PlayerLoop.Run(2.1f);
		GameObject logo = GameObject.Find("Logo(Clone)");
		Assert.NotNull(logo);
		Object.Destroy(logo);
		PlayerLoop.Run(0.1f);
		Assert.NotNull(GameObject.Find("Studio(Clone)"));
		Assert.Equal(1, PlayerLoop.unloadedAssets);
		Object.Destroy(GameObject.Find("Studio(Clone)"));
		PlayerLoop.Run(0.1f);
		Assert.Equal("Menu", PlayerLoop.loadedLevel);
	}

	[Fact]
	public void ThrownKunaiFliesForwardThenDiesAndFreesThePlayersThrow()
	{
		Kunai playerKunai = Add<Kunai>("Player");
		playerKunai.isThrowingKunai = true;
		TimeToDie kunai = Add<TimeToDie>("Kunai");
		kunai.destroyPrefab = PlayerLoop.Prefab("Poof");
		kunai.prefabOffset = new Vector3(0, 1, 0);
		PlayerLoop.Run(1f);
		Assert.InRange(kunai.transform.position.z, 14.5f, 15.5f);
		Assert.True(playerKunai.isThrowingKunai);
		PlayerLoop.Run(1.1f);
		Assert.Null(GameObject.Find("Kunai"));
		Assert.False(playerKunai.isThrowingKunai);
		GameObject poof = GameObject.Find("Poof(Clone)");
		Assert.Equal(1f, poof.transform.position.y, 3);
	}
}
