/*
 * Checks the kunai thrower and the thrown kunai's hit effect without a level: where a kunai spawns
 * and points, the throw cooldown, and where the hit prefab appears.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Host
{
	[Fact]
	public void KunaiThrowsFromThePlayerWithACooldown()
	{
		Kunai player = Add<Kunai>("Player");
		player.kunaiPrefab = PlayerLoop.Prefab("Kunai");
		player.kunaiPrefab.tag = "Projectile";
		player.transform.position = new Vector3(2, 1, 0);
		player.transform.eulerAngles = new Vector3(0, 90, 0);
		player.gameObject.SendMessage("ThrowKunai", null);
		GameObject kunai = GameObject.Find("Kunai(Clone)");
		Assert.True(player.isThrowingKunai);
		Assert.Equal(new Vector3(2, 1, 0), kunai.transform.position);
		Assert.Equal(new Vector3(1, 0, 0), kunai.transform.forward);
		// After 0.25 s a second throw adds no projectile, but after 0.5 s one does, so the
		// cooldown ends somewhere between those times.
		PlayerLoop.Run(0.25f, 0.25f);
		player.ThrowKunai();
		Assert.Single(GameObject.FindGameObjectsWithTag("Projectile"));
		PlayerLoop.Run(0.25f, 0.25f);
		player.ThrowKunai();
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Projectile").Length);
	}

	[Fact]
	public void KunaiHitLaunchesItsEffectAndFliesOn()
	{
		Add<Kunai>("Player");
		TimeToDie kunai = Add<TimeToDie>("Kunai");
		kunai.destroyPrefab = PlayerLoop.Prefab("Hit Sparks");
		kunai.prefabOffset = new Vector3(0, 0.5f, 0);
		kunai.transform.position = new Vector3(3, 1, 0);
		// The effect appears at the kunai's position plus prefabOffset: (3,1,0) + (0,0.5,0) =
		// (3,1.5,0).
		kunai.LaunchPrefab();
		Assert.Equal(new Vector3(3, 1.5f, 0), GameObject.Find("Hit Sparks(Clone)").transform.position);
		PlayerLoop.Frame(0.1f);
		Assert.NotNull(GameObject.Find("Kunai"));
	}
}
