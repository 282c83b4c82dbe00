/*
 * Tests the effect components that sit on or around enemies: a corpse that plays its death, sinks
 * and fades, objects that turn toward the player or camera, a projectile trap and its trigger, and
 * the grow-and-fade hit effects with ground snapping and following. Each test builds only the
 * objects a component works with, such as a "Player", "Camera" or renderer. It then steps the
 * player loop in fixed frames and checks transforms, material alpha, counts of tagged shots and
 * which objects were destroyed.
 */
using UnityEngine;
using Xunit;

public class EnemiesTests : Host
{
	[Fact]
	public void EnemyCorpsePlaysItsDeathSinksFadesThenGoes()
	{
		// The corpse is given an Animation on its own object plus a mesh renderer parented under
		// it and a separate blob shadow. The materials are kept so the test can later see that
		// they were destroyed.
		EnemyCorpseScript corpse = Add<EnemyCorpseScript>("Hog Corpse");
		corpse.theAnimation = (Animation)corpse.gameObject.AddComponent(typeof(Animation));
		corpse.animationDie = "die";
		corpse.theMeshRenderer = Add<Renderer>("Hog Mesh");
		corpse.theMesh = corpse.theMeshRenderer.transform;
		corpse.theMesh.parent = corpse.transform;
		corpse.theShadow = Add<Renderer>("Blob Shadow");
		Material body = corpse.theMeshRenderer.material, shadow = corpse.theShadow.material;
		PlayerLoop.Frame(0.25f);
		// After 0.25 s the die clip is at full weight and the animation is set to play once.
		Assert.Equal(1f, corpse.theAnimation["die"].weight);
		Assert.Equal(WrapMode.Once, corpse.theAnimation.wrapMode);
		// At 1.5 s in total the mesh has sunk to y −0.375. The body alpha is 0.94 and the shadow
		// alpha 0.91, so the shadow is the fainter of the two. The corpse object still exists.
		PlayerLoop.Run(1.25f, 0.25f);
		Assert.Equal(-0.375f, corpse.theMesh.position.y, 4);
		Assert.Equal(0.94f, body.color.a, 4);
		Assert.Equal(0.91f, shadow.color.a, 4);
		Assert.NotNull(GameObject.Find("Hog Corpse"));
		// By 3 s the corpse is gone. Both materials taken from its renderers are destroyed with
		// it, which Unity's overloaded == reports as equal to null.
		PlayerLoop.Run(1.5f, 0.25f);
		Assert.Null(GameObject.Find("Hog Corpse"));
		Assert.True(body == null && shadow == null);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void FacePlayerTurnsTowardsThePlayer()
	{
		// Forward points straight at the player. It is first along x with the player at (10,0,0),
		// then along z once the player moves to (0,0,5), so the facing is worked out again each
		// frame.
		Transform player = new GameObject("Player").transform;
		player.position = new Vector3(10, 0, 0);
		FacePlayer face = Add<FacePlayer>("Archer");
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Vector3(1, 0, 0), face.transform.forward);
		player.position = new Vector3(0, 0, 5);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Vector3(0, 0, 1), face.transform.forward);
	}

	[Fact]
	public void FacePlayerOverridesTheLockedRotationParts()
	{
		// With the player above and ahead, the free object tilts and its rotation has a non-zero
		// x. The locked one takes the fixed Euler angles 0, 90 and 10 instead; x, with no value
		// given here, comes out 0.
		new GameObject("Player").transform.position = new Vector3(0, 10, 10);
		FacePlayer free = Add<FacePlayer>("Free");
		FacePlayer locked = Add<FacePlayer>("Locked");
		locked.lockX = locked.lockY = locked.lockZ = true;
		locked.lockY_Rotate = 90;
		locked.lockZ_Rotate = 10;
		PlayerLoop.Frame(0.1f);
		Assert.NotEqual(0f, free.transform.rotation.x);
		Assert.Equal(new Vector3(0, 90, 10), locked.transform.eulerAngles);
	}

	[Fact]
	public void SpriteFacesTheCameraAndCanRideOnThePlayer()
	{
		// Both sprites end with forward along −z, the direction away from the camera behind them
		// at z −10. The marker with alsoFollowPlayer also sits exactly on the player's position.
		new GameObject("Camera").transform.position = new Vector3(0, 0, -10);
		Transform player = new GameObject("Player").transform;
		player.position = new Vector3(0, 0, 5);
		SpriteFaceCamera tree = Add<SpriteFaceCamera>("Tree Sprite");
		SpriteFaceCamera mark = Add<SpriteFaceCamera>("Player Marker");
		mark.alsoFollowPlayer = true;
		PlayerLoop.Run(1.5f, 0.25f);
		Assert.Equal(new Vector3(0, 0, -1), tree.transform.forward);
		Assert.Equal(player.position, mark.transform.position);
		Assert.Equal(new Vector3(0, 0, -1), mark.transform.forward);
		Assert.Empty(PlayerLoop.errors);
	}

	/// <summary>
	/// The tag lets Shot count the shots in the scene. The prefab itself is not counted, as the
	/// first-frame count of one shows.
	/// </summary>
	static GameObject Shuriken()
	{
		GameObject prefab = PlayerLoop.Prefab("Shuriken");
		prefab.tag = "Projectile";
		return prefab;
	}

	static int Shot() { return GameObject.FindGameObjectsWithTag("Projectile").Length; }

	[Fact]
	public void ShootProjectilesFiresAtOnceThenEveryFewSeconds()
	{
		// The first shot appears on the first frame at the trap's position. It heads along the aim
		// object's forward, where a yaw of 90 gives +x.
		ShootProjectiles trap = Add<ShootProjectiles>("Shuriken Trap");
		trap.projectilePrefab = Shuriken();
		trap.transform.position = new Vector3(1, 2, 3);
		trap.useThisDirectionForProjectile = new GameObject("Aim").transform;
		trap.useThisDirectionForProjectile.eulerAngles = new Vector3(0, 90, 0);
		PlayerLoop.Frame(0.25f);
		GameObject first = GameObject.FindGameObjectsWithTag("Projectile")[0];
		Assert.Equal(new Vector3(1, 2, 3), first.transform.position);
		Assert.Equal(new Vector3(1, 0, 0), first.transform.forward);
		// There is still only one shot at 1 s in total. By 1.5 s there are two, so the next shot
		// falls between those times.
		PlayerLoop.Run(0.75f, 0.25f);
		Assert.Equal(1, Shot());
		PlayerLoop.Run(0.5f, 0.25f);
		Assert.Equal(2, Shot());
	}

	[Fact]
	public void TriggerShootProjectilesHoldsTheTrapsUntilTriggered()
	{
		ShootProjectiles trap = Add<ShootProjectiles>("Shuriken Trap");
		trap.projectilePrefab = Shuriken();
		// The null entry in the trigger's list must be passed over without errors.
		// deActivateAtStart keeps the trap silent for the first second. Trigger with triggerValue
		// true lets it fire within a frame, and Trigger with false keeps it from firing again for
		// the next 2 s.
		TriggerShootProjectiles trigger = Add<TriggerShootProjectiles>("Trap Trigger");
		trigger.triggerShootProjectiles = new[] { trap, null };
		trigger.deActivateAtStart = true;
		trigger.triggerValue = true;
		PlayerLoop.Run(1f, 0.25f);
		Assert.Equal(0, Shot());
		trigger.Trigger();
		PlayerLoop.Frame(0.25f);
		Assert.Equal(1, Shot());
		trigger.triggerValue = false;
		trigger.Trigger();
		PlayerLoop.Run(2f, 0.25f);
		Assert.Equal(1, Shot());
		Assert.Empty(PlayerLoop.errors);
	}

	/// <summary>
	/// Gives the effect object a Renderer before adding the effect, because the tests read the fade
	/// from renderer.material.
	/// </summary>
	static T Effect<T>(string name) where T : Component
	{
		Renderer r = Add<Renderer>(name);
		return (T)r.gameObject.AddComponent(typeof(T));
	}

	[Fact]
	public void HitGrowFadeGrowsAndFadesThenGoesOnceInvisible()
	{
		// Over 0.5 s with both speeds at 1, the scale grows from 1 to 1 + 0.5 = 1.5 and the alpha
		// falls from 1 to 0.5. The object outlives timeLeft 0.5 and is gone only after another 0.5
		// s, when the alpha has reached 0.
		HitGrowFade hit = Effect<HitGrowFade>("Hit Flash");
		hit.timeLeft = 0.5f;
		hit.growSpeed = 1;
		hit.opacitySpeed = 1;
		PlayerLoop.Run(0.5f, 0.25f);
		Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), hit.transform.localScale);
		Assert.Equal(0.5f, hit.renderer.material.color.a, 4);
		Assert.NotNull(GameObject.Find("Hit Flash"));
		PlayerLoop.Run(0.5f, 0.25f);
		Assert.Null(GameObject.Find("Hit Flash"));
	}

	[Fact]
	public void HitGrowFadeCanShrinkFadeInAndGoOnTime()
	{
		HitGrowFade hit = Effect<HitGrowFade>("Charge Glow");
		// Inverted, the scale shrinks from growStartScale 2 and the alpha rises from 0, giving
		// 1.75 and 0.25 after 0.25 s. With waitForOpacityToHitZero off, the object is gone at 0.5
		// s, when timeLeft runs out, even though it is still faint.
		hit.growStartScale = 2;
		hit.invertGrow = hit.invertOpacity = true;
		hit.waitForOpacityToHitZero = false;
		hit.timeLeft = 0.5f;
		hit.growSpeed = 1;
		hit.opacitySpeed = 1;
		PlayerLoop.Frame(0.25f);
		Assert.Equal(new Vector3(1.75f, 1.75f, 1.75f), hit.transform.localScale);
		Assert.Equal(0.25f, hit.renderer.material.color.a, 4);
		PlayerLoop.Frame(0.25f);
		Assert.Null(GameObject.Find("Charge Glow"));
	}

	[Fact]
	public void HitGrowFadeFollowsItsTarget()
	{
		// The flash is placed at the target's position plus targetOffsetY, so it follows the
		// enemy's move from x 3 to x 5 frame by frame.
		Transform enemy = new GameObject("Spawned Enemy").transform;
		HitGrowFade spawn = Effect<HitGrowFade>("Spawn Flash");
		spawn.target = enemy;
		spawn.targetOffsetY = 1;
		enemy.position = new Vector3(3, 0, 4);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Vector3(3, 1, 4), spawn.transform.position);
		enemy.position = new Vector3(5, 0, 4);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Vector3(5, 1, 4), spawn.transform.position);
	}

	[Fact]
	public void HitGrowFadeProportionateGrowsEachAxisByItsShareAndFades()
	{
		new GameObject("Player");
		// proportionalScale weights growth per axis. After 0.5 s at speed 1, the added 0.5 becomes
		// 0.5, 0 and 1 on x, y and z, turning a scale of 1 into (1.5, 1, 2).
		HitGrowFadeProportionate ring = Effect<HitGrowFadeProportionate>("Shock Ring");
		ring.proportionalScale = new Vector3(1, 0, 2);
		ring.growSpeed = 1;
		ring.opacitySpeed = 1;
		ring.timeLeft = 0.5f;
		PlayerLoop.Run(0.5f, 0.25f);
		Assert.Equal(new Vector3(1.5f, 1, 2), ring.transform.localScale);
		Assert.Equal(0.5f, ring.renderer.material.color.a, 4);
		PlayerLoop.Run(0.5f, 0.25f);
		Assert.Null(GameObject.Find("Shock Ring"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void HitGrowFadeProportionateDropsOntoGroundInItsMask()
	{
		new GameObject("Player");
		// The water collider at y 2 is on layer 4, which is outside physicsMask 1 (layer 0 only).
		// The drop from y 5 passes it and settles on the ground collider at about y 0.545.
		GameObject ground = new GameObject("Ground");
		ground.AddComponent(typeof(Collider));
		ground.transform.localScale = new Vector3(20, 1, 20);
		GameObject water = new GameObject("Water");
		water.AddComponent(typeof(Collider));
		water.layer = 4;
		water.transform.position = new Vector3(0, 2, 0);
		HitGrowFadeProportionate dust = Effect<HitGrowFadeProportionate>("Landing Dust");
		dust.transform.position = new Vector3(0, 5, 0);
		dust.physicsMoveToGround = true;
		dust.physicsMask = 1;
		PlayerLoop.Frame(0.1f);
		Assert.Equal(0.545f, dust.transform.position.y, 3);
	}

	[Fact]
	public void HitGrowFadeProportionateFollowsTheTargetAndThePlayer()
	{
		// The aura takes the boss's position plus its y offset of 2. The trail with followPlayer
		// takes the player's x and z but keeps its own height of 3.
		Transform player = new GameObject("Player").transform;
		Transform boss = new GameObject("Boss").transform;
		HitGrowFadeProportionate aura = Effect<HitGrowFadeProportionate>("Boss Aura");
		aura.target = boss;
		aura.targetOffsetY = 2;
		boss.position = new Vector3(1, 0, 1);
		HitGrowFadeProportionate trail = Effect<HitGrowFadeProportionate>("Player Trail");
		trail.transform.position = new Vector3(0, 3, 0);
		trail.followPlayer = true;
		player.position = new Vector3(4, 0, 6);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Vector3(1, 2, 1), aura.transform.position);
		Assert.Equal(new Vector3(4, 3, 6), trail.transform.position);
	}
}
