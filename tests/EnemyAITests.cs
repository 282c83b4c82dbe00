/*
 * Runs the enemy, boss and companion AI through whole encounters in a simulated level. Level sets
 * ImmunityEngine's shared statics and builds the player, spawn manager and boss-bar UI. Helpers
 * such as Ghoul, Billy and HogKing assemble prefabs the way the inspector would, and Spawn clones
 * them. Each test then runs the player loop in fixed steps and applies damage through
 * DamageReciever.transferDamage or the player's flags. It checks positions, health, clips, UI
 * bars, created and destroyed objects and the error log. ImmunityEngine's fields outlive a test,
 * so Level sets them all again, and tests that switch usingOlderDevice on switch it back.
 */
using UnityEngine;
using Xunit;

// The enemies of a level and what they do to the player: the scene holds the "Player" (PlayerController, hit
// through its DamageReciever), the "SpawnManager" and "The UI" (the boss bars); enemies come from prefabs.
public class EnemyAITests : Host
{
	// A level on a phone, the player standing at the origin with half its focus. SpawnTests builds the same level.
	internal static PlayerController Level()
	{
		// These statics carry over from earlier tests, so each is set here: unpaused, not an older
		// device and not a desktop build.
		ImmunityEngine.pauseGame = false;
		ImmunityEngine.usingOlderDevice = false;
		ImmunityEngine.buildForDesktops = false;
		ImmunityEngine.currentiPhoneGeneration = "Unknown";
		ImmunityEngine.count = 1;
		ImmunityEngine.timenow = 5;
		// The player is both named and tagged "Player". It carries Animation and DamageReciever
		// beside PlayerController so that enemy hits, daze and death clips can land on it.
		GameObject go = new GameObject("Player") { tag = "Player" };
		go.AddComponent(typeof(Animation));
		PlayerController player = (PlayerController)go.AddComponent(typeof(PlayerController));
		go.AddComponent(typeof(DamageReciever));
		// Starting focus is 50, so the focus a kill grants shows up as 53 in the death tests.
		player.playerStats.focus = 50;
		// Other tests find these two objects by name, to read the bars or to switch them off.
		new GameObject("SpawnManager").AddComponent(typeof(SpawnManager));
		new GameObject("The UI").AddComponent(typeof(Extra_UI_Controller));
		return player;
	}

	// The ghoul prefab as the inspector fills it: animation, skinned mesh, blob shadow, materials and corpse.
	internal static AI_Controller_Simple Ghoul()
	{
		GameObject prefab = PlayerLoop.Prefab("Ghoul");
		// The "Enemy" tag is what the no-player test counts once the ghoul has been taken away.
		prefab.tag = "Enemy";
		prefab.AddComponent(typeof(CharacterController));
		prefab.AddComponent(typeof(DamageReciever));
		AI_Controller_Simple ghoul = (AI_Controller_Simple)prefab.AddComponent(typeof(AI_Controller_Simple));
		ghoul.theAnimation = (Animation)prefab.AddComponent(typeof(Animation));
		// The mesh and shadow hang as children under the prefab with their own renderers, which
		// the death test reads on the clone.
		ghoul.theMeshRenderer = (Renderer)Under(prefab, PlayerLoop.Prefab("Ghoul Mesh")).AddComponent(typeof(SkinnedMeshRenderer));
		ghoul.theMesh = ghoul.theMeshRenderer.transform;
		ghoul.theShadow = (Renderer)Under(prefab, PlayerLoop.Prefab("Ghoul Shadow")).AddComponent(typeof(Renderer));
		// The two materials are told apart only by texture name. That is how the death test sees
		// the mesh switch to "Ghoul Ghost".
		ghoul.standardMaterial = new Material { mainTexture = new Texture2D { name = "Ghoul Skin" } };
		ghoul.deathMaterial = new Material { mainTexture = new Texture2D { name = "Ghoul Ghost" } };
		ghoul.theCorpse = PlayerLoop.Prefab("Ghoul Corpse");
		// With one attack clip and an AttackPower of 10, the walking test expects the player to
		// lose 20 to 60 health during its first strikes.
		ghoul.animationAttacks = new[] { "Attack 1" };
		ghoul.AttackPower = 10;
		return ghoul;
	}

	/// <summary>
	/// Parents the child under the parent and returns the child, so calls can nest to build a path
	/// such as Engine/Audio/Enemy Speech.
	/// </summary>
	internal static GameObject Under(GameObject parent, GameObject child)
	{
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>
	/// Clones the prefab's object at a position with the prefab's rotation and returns the clone's
	/// matching component. The prefab itself stays as it was set up and can be spawned again.
	/// </summary>
	internal static T Spawn<T>(T prefab, Vector3 at) where T : Component
	{
		return (T)Object.Instantiate(prefab, at, prefab.transform.rotation);
	}

	static DamageReciever Reciever(Component of) { return (DamageReciever)of.GetComponent(typeof(DamageReciever)); }

	[Fact]
	public void GhoulWalksUpToThePlayerAndStrikesAgainAndAgain()
	{
		PlayerController player = Level();
		// Spawned 12 ahead of the player at the origin, the ghoul walks straight in. After 1 s it
		// is between z 7.4 and 9.1 on the line x 0 and has not struck yet.
		AI_Controller_Simple ghoul = Spawn(Ghoul(), new Vector3(0, 0, 12));
		PlayerLoop.Run(1f, 0.1f);
		Assert.Equal("Walk Ghoul 01", ghoul.currentAnimation);
		Assert.InRange(ghoul.transform.position.z, 7.4f, 9.1f);
		Assert.Equal(0, ghoul.transform.position.x, 3);
		Assert.Equal(100, player.playerStats.health);
		// After 5 more seconds it has stopped 2 to 2.5 away, inside attack range. It has taken the
		// player from 100 to between 40 and 80 and set isHit, and 2 more seconds take more.
		PlayerLoop.Run(5f, 0.1f);
		Assert.InRange(ghoul.transform.position.z, 2f, 2.5f);
		Assert.True(ghoul.targetInAttackProximity);
		Assert.InRange(player.playerStats.health, 40, 80);
		Assert.True(player.flags.isHit);
		int health = player.playerStats.health;
		PlayerLoop.Run(2f, 0.1f);
		Assert.True(player.playerStats.health < health);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void GhoulCutByThePlayerTakesTheHitThenDiesLeavingItsCorpseAndFocus()
	{
		PlayerController player = Level();
		AI_Controller_Simple prefab = Ghoul();
		// With 15 health and attacks off, the ghoul stands 1.5 from the player. Its BAR_A choice
		// with a title makes "The UI" show bar A once it is running.
		prefab.health = 15;
		prefab.canAttack = false;
		prefab.UI.use = UI_Bar_Choice.BAR_A;
		prefab.UI.title = "Ghoul";
		AI_Controller_Simple ghoul = Spawn(prefab, new Vector3(0, 0, 1.5f));
		Extra_UI_Controller ui = (Extra_UI_Controller)GameObject.Find("The UI").GetComponent(typeof(Extra_UI_Controller));
		PlayerLoop.Run(0.5f, 0.1f);
		Assert.True(ui.barA.isActive);
		Assert.Equal(15, ui.barA.currentValue);

		// One frame with attacking set lands a melee hit of 10, taking health from 15 to 5. The
		// bar then shows 5 of 15 with the ghoul's title as its subtitle.
		player.flags.attacking = true;
		PlayerLoop.Frame(0.1f);
		Assert.Equal(5, ghoul.health);
		Assert.True(ghoul.isHit);
		Assert.Equal("Ghoul", ui.barA.subtitle);
		Assert.Equal(5, ui.barA.currentValue);
		Assert.Equal(15, ui.barA.maxValue);
		// The hit knocks the ghoul back past z 1.5 and plays "Hit 01". 1.2 s later it has
		// recovered to "Idle" and can be hit again.
		PlayerLoop.Run(0.2f, 0.1f);
		Assert.True(ghoul.transform.position.z > 1.5f);
		Assert.Equal("Hit 01", ghoul.currentAnimation);
		PlayerLoop.Run(1.2f, 0.1f);
		Assert.False(ghoul.isHit);
		Assert.Equal("Idle", ghoul.currentAnimation);

		// The second hit kills it, and in the same frame the player's focus goes from 50 to 53. A
		// corpse clone appears with the ghoul's position and scale. Death mode 1 switches the mesh
		// to the death material with a transparent vertex-color shader, both damage kinds are
		// ignored and bar A is off.
		player.flags.attacking = true;
		PlayerLoop.Frame(0.1f);
		Assert.True(ghoul.health <= 0);
		Assert.Equal(53, player.playerStats.focus);
		GameObject corpse = GameObject.Find("Ghoul Corpse(Clone)");
		Assert.Equal(ghoul.transform.position, corpse.transform.position);
		Assert.Equal(ghoul.transform.localScale, corpse.transform.localScale);
		Assert.Equal(1, ghoul.deathMode);
		Assert.Equal("Ghoul Ghost", ghoul.theMeshRenderer.material.mainTexture.name);
		Assert.Equal("iPhone/Transparent/Vertex Color", ghoul.theMeshRenderer.material.shader.name);
		Assert.True(Reciever(ghoul).ignoreMeleeDamage && Reciever(ghoul).ignoreProjectiles);
		Assert.False(ui.barA.isActive);
		// A second later the Death clip is at full weight and the mesh alpha is between 0.9 and
		// 0.95, with no further focus. 2.5 s after that the ghoul clone is gone.
		PlayerLoop.Run(1f, 0.1f);
		Assert.Equal(1, ghoul.theAnimation["Death"].weight);
		Assert.InRange(ghoul.theMeshRenderer.material.color.a, 0.9f, 0.95f);
		Assert.Equal(53, player.playerStats.focus);
		PlayerLoop.Run(2.5f, 0.1f);
		Assert.Null(GameObject.Find("Ghoul(Clone)"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void GhoulGrowlsAsItRisesAndGroansWhenHitThroughEnemySpeechWithAPauseBetween()
	{
		PlayerController player = Level();
		// EnemySpeech sits at Engine/Audio/Enemy Speech. The three "ES Channel" sources give it
		// channels to play on, and the clips are registered as resources under the paths that the
		// sound entries name.
		Under(Under(new GameObject("Engine"), new GameObject("Audio")), new GameObject("Enemy Speech")).AddComponent(typeof(EnemySpeech));
		AudioSource one = Add<AudioSource>("ES Channel 1"), two = Add<AudioSource>("ES Channel 2");
		Add<AudioSource>("ES Channel 3");
		AudioClip growl = new AudioClip(), ow = new AudioClip();
		PlayerLoop.Resource("Audio/Ghoul/Growl", growl);
		PlayerLoop.Resource("Audio/Ghoul/Ow", ow);
		// The voice template holds the sound sets: a growl with a delay of 1 for spawning and a
		// groan at volume 0.8 for being hit. The ghoul prefab points at it through
		// useAudioTemplate.
		AudioSetup voice = (AudioSetup)PlayerLoop.Prefab("Ghoul Voice").AddComponent(typeof(AudioSetup));
		voice.audioSetup.isActive = true;
		voice.audioSetup.spawned = new[] { new AI_Controller_Simple_EnemyAudio_Sound { soundPath = "Audio/Ghoul/Growl", delay = 1 } };
		voice.audioSetup.gettingHit = new[] { new AI_Controller_Simple_EnemyAudio_Sound { soundPath = "Audio/Ghoul/Ow", volume = 0.8f } };
		AI_Controller_Simple prefab = Ghoul();
		prefab.audioSetup.useAudioTemplate = voice.gameObject;
		prefab.health = 25;
		prefab.canAttack = false;
		PlayerLoop.Run(2.1f, 0.1f);
		AI_Controller_Simple ghoul = Spawn(prefab, new Vector3(0, 0, 2));
		// One frame after the spawn, the growl is playing on channel 1 and no clone of the voice
		// template is left in the scene.
		PlayerLoop.Frame(0.1f);
		Assert.Null(GameObject.Find("Ghoul Voice(Clone)"));
		Assert.Same(growl, one.clip);
		Assert.True(one.isPlaying);
		PlayerLoop.Run(0.3f, 0.1f);
		// A hit 0.3 s later takes health from 25 to 15, yet channel 2 stays silent. After 0.8 s
		// more, a second hit does play the groan there at its 0.8 volume, the pause the test name
		// refers to.
		Reciever(ghoul).transferDamage(10, player.transform, false, 0, 0);
		Assert.Equal(15, ghoul.health);
		Assert.False(two.isPlaying);
		PlayerLoop.Run(0.8f, 0.1f);
		Reciever(ghoul).transferDamage(10, player.transform, false, 0, 0);
		Assert.Same(ow, two.clip);
		Assert.Equal(0.8f, two.volume);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void GhoulsWalkingSideBySideBumpApartEvenBeforeTheSpawnManagerListsThem()
	{
		Level();
		// timenow 0 and a null enemies list set up the moment before the spawn manager has listed
		// any enemy. The two ghouls start 0.8 apart, side by side on z 10.
		ImmunityEngine.timenow = 0;
		SpawnManager.enemies = null;
		AI_Controller_Simple prefab = Ghoul();
		prefab.collideWithEnemies = true;
		AI_Controller_Simple one = Spawn(prefab, new Vector3(-0.4f, 0, 10));
		Spawn(prefab, new Vector3(0.4f, 0, 10));
		int turned = 0;
		// Counts the frames in which the left ghoul's rotation has a negative y. Between 1 and 44
		// of the 45 frames means the bump turned it at some point but not for the whole walk.
		for (int i = 0; i < 45; i++)
		{
			PlayerLoop.Frame(0.1f);
			if (one.transform.rotation.y < 0) turned++;
		}
		Assert.InRange(turned, 1, 44);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void GhoulOutOfReachWaitsAndOneLeftFarBehindOrUnderTheLevelGoes()
	{
		Level();
		// The ghoul at z 27 stays exactly where it was and does not see the player. The one at z
		// 31, and the one at z 26 but 3 below ground, are both destroyed within a second.
		AI_Controller_Simple waiting = Spawn(Ghoul(), new Vector3(0, 0, 27));
		AI_Controller_Simple prefab = Ghoul();
		// This second prefab has no death material, and its clones are still removed without
		// errors.
		prefab.deathMaterial = null;
		AI_Controller_Simple left = Spawn(prefab, new Vector3(0, 0, 31));
		AI_Controller_Simple fallen = Spawn(prefab, new Vector3(0, -3, 26));
		PlayerLoop.Run(1f, 0.1f);
		Assert.Equal(new Vector3(0, 0, 27), waiting.transform.position);
		Assert.False(waiting.targetInProximity);
		Assert.True(waiting != null);
		Assert.True(left == null && fallen == null);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void GhoulWhirlsThroughThePlayerThenStandsDazed()
	{
		PlayerController player = Level();
		AI_Controller_Simple prefab = Ghoul();
		// With canAttack off, the only damage comes from the whirlwind, at AttackPower 2.
		// countdown 1 sets when the special starts.
		prefab.canAttack = false;
		prefab.AttackPower = 2;
		AI_Controller_Simple_SpecialAbilities special = prefab.special;
		special.isActive = true;
		special.countdown = 1;
		special.whirlwind.isUsable = true;
		special.whirlwind.duration = 2;
		special.whirlwind.whirlwindAnimation = "Whirlwind";
		special.whirlwind.getDazedAfter = true;
		special.whirlwind.dazeCount = 1.5f;
		special.whirlwind.whirlwindSFX = Under(prefab.gameObject, PlayerLoop.Prefab("Whirl"));
		special.whirlwind.whirlwindAudio = (AudioSource)prefab.gameObject.AddComponent(typeof(AudioSource));
		special.whirlwind.whirlwindAudio.clip = new AudioClip();
		special.dazed.isUsable = true;
		special.dazed.dazeAnimation = "Dazed";
		special.dazed.dazedSFX = Under(prefab.gameObject, PlayerLoop.Prefab("Stars"));
		AI_Controller_Simple ghoul = Spawn(prefab, new Vector3(0, 0, 2));
		special = ghoul.special;
		// For the first 0.9 s nothing happens. Both effect objects are off and the player keeps
		// 100 health.
		PlayerLoop.Run(0.9f, 0.1f);
		Assert.False(special.whirlwind.whirlwindSFX.active || special.dazed.dazedSFX.active);
		Assert.Equal(100, player.playerStats.health);

		// By 1.2 s the whirl has begun: its effect is shown, its audio is playing and the
		// Whirlwind clip is at full weight. The ghoul, standing 2 away, already hurts the player.
		PlayerLoop.Run(0.3f, 0.1f);
		Assert.True(special.whirlwind.whirlwindSFX.active);
		Assert.True(special.whirlwind.whirlwindAudio.isPlaying);
		Assert.Equal(1, ghoul.theAnimation["Whirlwind"].weight);
		Assert.True(player.playerStats.health < 100);
		// After the 2 s whirl the player's health is between 80 and 94. The whirl effect and audio
		// are off, the stars are shown and the Dazed clip is at full weight.
		PlayerLoop.Run(2.1f, 0.1f);
		Assert.InRange(player.playerStats.health, 80, 94);
		Assert.False(special.whirlwind.whirlwindSFX.active || special.whirlwind.whirlwindAudio.isPlaying);
		Assert.True(special.dazed.dazedSFX.active);
		Assert.Equal(1, ghoul.theAnimation["Dazed"].weight);
		// For the next 1.2 s of the 1.5 s daze, the ghoul neither moves nor deals damage.
		Vector3 standing = ghoul.transform.position;
		int health = player.playerStats.health;
		PlayerLoop.Run(1.2f, 0.1f);
		Assert.Equal(standing, ghoul.transform.position);
		Assert.Equal(health, player.playerStats.health);

		// Soon after, the daze is over, the stars are off, the special is no longer active and its
		// countdown reads between 9 and 10.
		PlayerLoop.Run(0.5f, 0.1f);
		Assert.False(special.dazed.dazedSFX.active || special.currentlyActive);
		Assert.InRange(special.countdown, 9f, 10f);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void GhoulWithNoDazedStarsStillStandsDazedAfterItsWhirl()
	{
		Level();
		AI_Controller_Simple prefab = Ghoul();
		prefab.canAttack = false;
		AI_Controller_Simple_SpecialAbilities special = prefab.special;
		// No dazedSFX, whirlwindSFX or whirlwindAudio is set here. The 0.5 s whirl still leads
		// into a 1 s daze, with the ghoul 10 away and no errors.
		special.isActive = special.whirlwind.isUsable = special.whirlwind.getDazedAfter = special.dazed.isUsable = true;
		special.whirlwind.duration = 0.5f;
		special.whirlwind.dazeCount = 1;
		special.dazed.dazeAnimation = "Dazed";
		special = Spawn(prefab, new Vector3(0, 0, 10)).special;
		PlayerLoop.Run(1f, 0.1f);
		// At 1 s the daze and the special are both active; by 2 s both are over.
		Assert.True(special.dazed.isActive && special.currentlyActive);
		PlayerLoop.Run(1f, 0.1f);
		Assert.False(special.dazed.isActive || special.currentlyActive);
		Assert.Empty(PlayerLoop.errors);
	}

	/// <summary>
	/// Each Billy clip gets speed 1, and its name is what currentAnimation reports.
	/// </summary>
	static AI_Controller_Follow_Animation_Setup Clip(string name)
	{
		return new AI_Controller_Follow_Animation_Setup { name = name, speed = 1 };
	}

	// Billy, the friend who follows the player; his inspector links his controller, animation, renderer and camera.
	internal static AI_Controller_Follow Billy(Vector3 at)
	{
		GameObject go = new GameObject("Billy ( Follow AI )");
		go.transform.position = at;
		AI_Controller_Follow billy = (AI_Controller_Follow)go.AddComponent(typeof(AI_Controller_Follow));
		billy.references.theController = (CharacterController)go.GetComponent(typeof(CharacterController));
		billy.references.theAnimation = (Animation)go.AddComponent(typeof(Animation));
		billy.references.theRenderer = (Renderer)go.AddComponent(typeof(Renderer));
		// The follow camera lives on its own object. The tests check whether Billy switches it on,
		// which he does only when scared.
		billy.references.theFollowCamera = (Camera)new GameObject("Billy Camera").AddComponent(typeof(Camera));
		billy.animations.idle = Clip("Idle");
		billy.animations.walk = Clip("Walk");
		billy.animations.hit = new[] { Clip("Hurt") };
		billy.animations.death = new[] { Clip("Faint") };
		billy.animations.scared = new[] { Clip("Cower") };
		return billy;
	}

	[Fact]
	public void BillyFollowsThePlayerStopsCloseByAndGetsHisHealthBack()
	{
		Level();
		// Billy starts 20 away with 50 health on bar C. After 1 s he is in the Follow state and
		// walking, 4.4 to 5 units closer. His camera is off and his renderer has the
		// vertex-colored shader.
		AI_Controller_Follow billy = Billy(new Vector3(0, 0, 20));
		billy.stats.health = 50;
		billy.UI.use = UI_Bar_Choice.BAR_C;
		billy.UI.title = "Billy";
		Extra_UI_Controller ui = (Extra_UI_Controller)GameObject.Find("The UI").GetComponent(typeof(Extra_UI_Controller));
		PlayerLoop.Run(1f, 0.1f);
		Assert.Equal("Follow", billy.state);
		Assert.Equal("Walk", billy.animations.currentAnimation);
		Assert.InRange(billy.transform.position.z, 15f, 15.6f);
		Assert.False(billy.references.theFollowCamera.enabled);
		Assert.Equal("iPhone/Vertex Colored", billy.references.theRenderer.sharedMaterial.shader.name);
		// 2 s later he stands idle 6.5 to 7 from the player and has regained 2 health, shown as 52
		// of 100 on bar C.
		PlayerLoop.Run(2f, 0.1f);
		Assert.InRange(billy.transform.position.z, 6.5f, 7f);
		Assert.Equal("Idle", billy.animations.currentAnimation);
		Assert.Equal(52, billy.stats.health);
		Assert.True(ui.barC.isActive);
		Assert.Equal("Billy", ui.barC.subtitle);
		Assert.Equal(52, ui.barC.currentValue);
		Assert.Equal(100, ui.barC.maxValue);
		// From 99.5, 1.1 s of regaining ends at exactly 100, so health stops at the maximum.
		billy.stats.health = 99.5f;
		PlayerLoop.Run(1.1f, 0.1f);
		Assert.Equal(100, billy.stats.health);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void BillyBouncesOffWhatHeWalksIntoButNotOffIgnoredLayers()
	{
		Level();
		AI_Controller_Follow billy = Billy(new Vector3(0, 0, 20));
		// The hedge on layer 11 stands in his path at z 18 yet never sets bounce, so that layer is
		// passed through. The rock on the default layer at z 14 does set it, and 1.1 s later the
		// bounce is over with its counter back at 0.
		Collider hedge = (Collider)new GameObject("Hedge") { layer = 11 }.AddComponent(typeof(Collider));
		hedge.transform.position = new Vector3(0, 0, 18);
		hedge.transform.localScale = new Vector3(4, 4, 1);
		PlayerLoop.Run(1f, 0.1f);
		Assert.False(billy.movement.bounce);
		Collider rock = (Collider)new GameObject("Rock").AddComponent(typeof(Collider));
		rock.transform.position = new Vector3(0, 0, 14);
		rock.transform.localScale = new Vector3(4, 4, 1);
		PlayerLoop.Run(0.5f, 0.1f);
		Assert.True(billy.movement.bounce);
		PlayerLoop.Run(1.1f, 0.1f);
		Assert.False(billy.movement.bounce);
		Assert.Equal(0, billy.movement.bounceCounter);
	}

	[Fact]
	public void BillyHurtTakesAMomentToRecoverAndFaintsDroppingWhatHeCarries()
	{
		Level();
		AI_Controller_Follow billy = Billy(new Vector3(0, 0, 5));
		billy.end.createTheseObjectsOnDestroy = new[] { new DS_ObjectCreation { createObject = PlayerLoop.Prefab("Billy's Hat") } };
		// A plain "Ghoul" transform is passed as the attacker.
		Transform ghoul = new GameObject("Ghoul").transform;
		PlayerLoop.Run(0.3f, 0.1f);
		// 30 damage takes Billy from 100 to 70 and sets isHit. The next frame he is in the Hit
		// state playing "Hurt". A second 30 while he is still hit is ignored, and 1.1 s later he
		// is following again.
		Reciever(billy).transferDamage(30, ghoul, false, 0, 0);
		Assert.Equal(70, billy.stats.health);
		Assert.True(billy.stats.isHit);
		PlayerLoop.Frame(0.1f);
		Assert.Equal("Hit", billy.state);
		Assert.Equal("Hurt", billy.animations.currentAnimation);
		Reciever(billy).transferDamage(30, ghoul, false, 0, 0);
		Assert.Equal(70, billy.stats.health);
		PlayerLoop.Run(1.1f, 0.1f);
		Assert.False(billy.stats.isHit);
		Assert.Equal("Follow", billy.state);

		// 80 damage kills him. Moving the player 20 behind shows that the dead Billy stays where
		// he fell, fainting, and drops exactly one hat clone at that spot.
		Reciever(billy).transferDamage(80, ghoul, false, 0, 0);
		GameObject.Find("Player").transform.position = new Vector3(0, 0, -20);
		PlayerLoop.Run(1f, 0.1f);
		Assert.Equal("Dead", billy.state);
		Assert.True(billy.stats.isDead);
		Assert.Equal("Faint", billy.animations.currentAnimation);
		Assert.Equal(new Vector3(0, 0, 5), billy.transform.position);
		Assert.Equal(new Vector3(0, 0, 5), GameObject.Find("Billy's Hat(Clone)").transform.position);
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "Billy's Hat(Clone)");
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void BillyWithNoHitOrFaintAnimationsAndNoBarsShakesOffHitsAndStillDropsWhatHeCarries()
	{
		// This scene has only a bare "Player", with no bars or spawn manager, and Billy has empty
		// hit and death clip lists. The 30 hit does not set isHit, yet 80 more still leaves him
		// Dead and drops the hat, all without errors.
		new GameObject("Player");
		AI_Controller_Follow billy = Billy(new Vector3(0, 0, 5));
		billy.animations.hit = billy.animations.death = new AI_Controller_Follow_Animation_Setup[0];
		billy.end.createTheseObjectsOnDestroy = new[] { new DS_ObjectCreation { createObject = PlayerLoop.Prefab("Billy's Hat") } };
		PlayerLoop.Run(0.3f, 0.1f);
		Assert.Empty(PlayerLoop.errors);
		Reciever(billy).transferDamage(30, billy.transform, false, 0, 0);
		Assert.False(billy.stats.isHit);
		Reciever(billy).transferDamage(80, billy.transform, false, 0, 0);
		PlayerLoop.Frame(0.1f);
		Assert.Equal("Dead", billy.state);
		Assert.NotNull(GameObject.Find("Billy's Hat(Clone)"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ScarePointSendsBillyRunningToItOnceItIsSwitchedOn()
	{
		Level();
		AI_Controller_Follow billy = Billy(new Vector3(0, 0, 5));
		billy.scared.canGetScared = true;
		SetFollowScaredPoint scare = Add<SetFollowScaredPoint>("Hiding Place");
		scare.transform.position = new Vector3(20, 0, 5);
		scare.objectsToFindAndSet = new[] { "Billy ( Follow AI )", "Nobody" };
		// After 1 s the hiding place's object is inactive and Billy keeps following. "Nobody"
		// matches no object and must be passed over.
		PlayerLoop.Run(1f, 0.1f);
		Assert.False(scare.gameObject.active);
		Assert.Equal("Follow", billy.state);

		// Switching it on hands its transform to Billy as scarePoint and removes the component
		// within a frame. Billy then runs toward it in the Scared state with his camera on. He
		// reaches x 4 to 5.6 after 1 s and x 13 to 13.6 two seconds later, where he cowers.
		scare.gameObject.active = true;
		PlayerLoop.Frame(0.1f);
		Assert.Same(scare.transform, billy.scared.scarePoint);
		Assert.Null(scare.gameObject.GetComponent(typeof(SetFollowScaredPoint)));
		PlayerLoop.Run(1f, 0.1f);
		Assert.Equal("Scared", billy.state);
		Assert.True(billy.references.theFollowCamera.enabled);
		Assert.Equal("Walk", billy.animations.currentAnimation);
		Assert.InRange(billy.transform.position.x, 4f, 5.6f);
		PlayerLoop.Run(2f, 0.1f);
		Assert.InRange(billy.transform.position.x, 13f, 13.6f);
		Assert.Equal("Cower", billy.animations.currentAnimation);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void SetBillyToFullHealthHealsBillyWhereverHeIsAndGoes()
	{
		Level();
		AI_Controller_Follow billy = Billy(new Vector3(0, 0, 5));
		billy.stats.health = 20;
		// One frame heals Billy from 20 to 100 and removes the heal object. With Billy inactive,
		// the second heal object still removes itself without errors.
		Add<SetBillyToFullHealth>("Heal Billy");
		PlayerLoop.Frame(0.1f);
		Assert.Equal(100, billy.stats.health);
		Assert.Null(GameObject.Find("Heal Billy"));
		billy.gameObject.active = false;
		Add<SetBillyToFullHealth>("Heal Billy");
		PlayerLoop.Frame(0.1f);
		Assert.Null(GameObject.Find("Heal Billy"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void MinotaurChargesGoresThePlayerAndDiesLeavingItsCorpseAndFocus()
	{
		PlayerController player = Level();
		// The minotaur prefab is built like the ghoul, but it walks with "Charge" and strikes with
		// "Gore".
		GameObject prefab = PlayerLoop.Prefab("Minotaur");
		prefab.tag = "Enemy";
		prefab.AddComponent(typeof(CharacterController));
		prefab.AddComponent(typeof(DamageReciever));
		AI_Controller_Minotaur minotaur = (AI_Controller_Minotaur)prefab.AddComponent(typeof(AI_Controller_Minotaur));
		minotaur.theAnimation = (Animation)prefab.AddComponent(typeof(Animation));
		minotaur.theMeshRenderer = (Renderer)Under(prefab, PlayerLoop.Prefab("Minotaur Mesh")).AddComponent(typeof(SkinnedMeshRenderer));
		minotaur.theShadow = (Renderer)Under(prefab, PlayerLoop.Prefab("Minotaur Shadow")).AddComponent(typeof(Renderer));
		minotaur.deathMaterial = new Material { mainTexture = new Texture2D { name = "Minotaur Ghost" } };
		minotaur.theCorpse = PlayerLoop.Prefab("Minotaur Corpse");
		minotaur.animationWalk = "Charge";
		minotaur.animationAttacks = new[] { "Gore" };
		minotaur.AttackPower = 10;
		minotaur.health = 15;
		minotaur = Spawn(minotaur, new Vector3(0, 0, 10));
		// After 1 s it is 2.9 to 4.6 closer. After 3 more it stands 2 to 2.5 away and has taken
		// the player to between 60 and 90.
		PlayerLoop.Run(1f, 0.1f);
		Assert.Equal("Charge", minotaur.currentAnimation);
		Assert.InRange(minotaur.transform.position.z, 5.4f, 7.1f);
		PlayerLoop.Run(3f, 0.1f);
		Assert.InRange(minotaur.transform.position.z, 2f, 2.5f);
		Assert.InRange(player.playerStats.health, 60, 90);

		// Two hits in the same instant count once, taking health from 15 to 5, because the second
		// lands while isHit is set.
		Reciever(minotaur).transferDamage(10, player.transform, false, 0, 0);
		Reciever(minotaur).transferDamage(10, player.transform, false, 0, 0);
		Assert.Equal(5, minotaur.health);
		Assert.True(minotaur.isHit);
		PlayerLoop.Run(0.3f, 0.1f);
		// The true argument marks a projectile, and this one, 0.3 s later, kills it. The player's
		// focus becomes 53 and a corpse appears at its scale. Its CharacterController is removed,
		// the death material goes on, both damage kinds are ignored and the Death clip plays.
		Reciever(minotaur).transferDamage(10, player.transform, true, 0, 0);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(53, player.playerStats.focus);
		Assert.Equal(minotaur.transform.localScale, GameObject.Find("Minotaur Corpse(Clone)").transform.localScale);
		Assert.Null(minotaur.GetComponent(typeof(CharacterController)));
		Assert.Equal("Minotaur Ghost", minotaur.theMeshRenderer.material.mainTexture.name);
		Assert.True(Reciever(minotaur).ignoreMeleeDamage && Reciever(minotaur).ignoreProjectiles);
		Assert.Equal(1, minotaur.theAnimation["Death"].weight);
		// For 3.5 s more the dying minotaur neither hurts the player nor grants more focus, and
		// then its clone is gone.
		int health = player.playerStats.health;
		PlayerLoop.Run(3.5f, 0.1f);
		Assert.Null(GameObject.Find("Minotaur(Clone)"));
		Assert.Equal(health, player.playerStats.health);
		Assert.Equal(53, player.playerStats.focus);
		Assert.Empty(PlayerLoop.errors);
	}

	// A level without its SpawnManager and "The UI": a ghoul and a minotaur still come on, and the minotaur, killed
	// with no spawn point of its own, rises again at its respawn point.
	[Fact]
	public void EnemiesComeOnWithoutSpawnManagerOrUIAndAMinotaurRisesAgainAtItsRespawnPoint()
	{
		Level();
		GameObject.Find("SpawnManager").active = false;
		GameObject.Find("The UI").active = false;
		AI_Controller_Simple ghoul = Spawn(Ghoul(), new Vector3(0, 0, 12));
		// This minotaur has no tag, DamageReciever, shadow or corpse, and no walk clip is set. The
		// test expects it, like the ghoul, to report "Walk Ghoul 01".
		GameObject prefab = PlayerLoop.Prefab("Minotaur");
		prefab.AddComponent(typeof(CharacterController));
		AI_Controller_Minotaur minotaur = (AI_Controller_Minotaur)prefab.AddComponent(typeof(AI_Controller_Minotaur));
		minotaur.theAnimation = (Animation)prefab.AddComponent(typeof(Animation));
		minotaur.theMeshRenderer = (Renderer)prefab.AddComponent(typeof(SkinnedMeshRenderer));
		minotaur.standardMaterial = new Material();
		minotaur.deathMaterial = new Material();
		minotaur.autoRespawnLocation = Point("Minotaur Pen", new Vector3(0, 0, -20));
		minotaur = Spawn(minotaur, new Vector3(0, 0, -12));
		PlayerLoop.Run(1f, 0.1f);
		Assert.Equal("Walk Ghoul 01", ghoul.currentAnimation);
		Assert.Equal("Walk Ghoul 01", minotaur.currentAnimation);
		Assert.True(ghoul.transform.position.z < 11 && minotaur.transform.position.z > -11);

		// InflictDamage is called directly. 3.5 s later the minotaur has 5 health and stands
		// between z −20 and −15, near the "Minotaur Pen" point.
		minotaur.InflictDamage(5);
		PlayerLoop.Run(3.5f, 0.1f);
		Assert.Equal(5, minotaur.health);
		Assert.InRange(minotaur.transform.position.z, -20f, -15f);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void GhoulInALevelWithoutThePlayerIsTakenAwayWithNoErrors()
	{
		// With the player's object inactive, the spawned ghoul is removed within 0.3 s. No
		// "Enemy"-tagged object is left, and there are no errors.
		Level().gameObject.active = false;
		Spawn(Ghoul(), new Vector3(0, 0, 12));
		PlayerLoop.Run(0.3f, 0.1f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		Assert.Empty(PlayerLoop.errors);
	}

	// The Hog King as the boss level holds him: his jumping mesh carries the animation, the dazed stars sit on him,
	// and two camera zones (on "Camera"'s ZoomCamera) frame the fight and the jump.
	static AI_Controller_HogKing HogKing(Vector3 at)
	{
		new GameObject("Camera").AddComponent(typeof(ZoomCamera));
		GameObject go = new GameObject("HogKing") { tag = "Enemy" };
		// The object is built inactive. Each test sets more fields and then activates it, so the
		// controller starts with them in place.
		go.active = false;
		go.transform.position = at;
		go.AddComponent(typeof(CharacterController));
		go.AddComponent(typeof(DamageReciever));
		go.AddComponent(typeof(AudioSource));
		AI_Controller_HogKing hog = (AI_Controller_HogKing)go.AddComponent(typeof(AI_Controller_HogKing));
		GameObject mesh = Under(go, new GameObject("Hog Mesh"));
		// The Animation and renderer sit on the child mesh, whose local y the leap test reads as
		// his height above the ground.
		hog.theAnimation = (Animation)mesh.AddComponent(typeof(Animation));
		hog.theMeshRenderer = (Renderer)mesh.AddComponent(typeof(Renderer));
		hog.theShadow = (Renderer)Under(go, new GameObject("Hog Shadow")).AddComponent(typeof(Renderer));
		hog.dazedObject = Under(go, new GameObject("Dazed Stars"));
		// The two zones differ in cameraZoomMaxDistance: 2 for the fight and 8 for the jump.
		// Zoom's reading therefore shows which zone is in force.
		hog.standardCameraZone = Add<AI_Pathfinder_Tracker>("Hog Arena Zone");
		hog.standardCameraZone.cameraZoomMaxDistance = 2;
		hog.jumpCameraZone = Add<AI_Pathfinder_Tracker>("Hog Jump Zone");
		hog.jumpCameraZone.cameraZoomMaxDistance = 8;
		// He has no attack clips and 30 health unless a test changes them; the charge test gives
		// him "Tusk".
		hog.animationAttacks = new string[0];
		hog.health = 30;
		hog.theAnimation.Play("Idle");
		return hog;
	}

	/// <summary>
	/// Reads zoomMax from the ZoomCamera on "Camera", which the Hog King's camera zones set.
	/// </summary>
	static float Zoom() { return ((ZoomCamera)GameObject.Find("Camera").GetComponent(typeof(ZoomCamera))).zoomMax; }

	[Fact]
	public void HogKingChargesThePlayerAndStrikesWithTheFightInFrame()
	{
		PlayerController player = Level();
		AI_Controller_HogKing hog = HogKing(new Vector3(0, 0, 10));
		hog.animationAttacks = new[] { "Tusk" };
		hog.AttackPower = 10;
		hog.gameObject.active = true;
		// After 1 s he walks 2.9 to 4.6 closer with the fight zone's zoom of 2. He has the
		// vertex-colored shader and the stars are hidden. After 4 s more he stands 2 to 2.5 away
		// and has taken the player to between 50 and 80.
		PlayerLoop.Run(1f, 0.1f);
		Assert.Equal("Walk", hog.currentAnimation);
		Assert.InRange(hog.transform.position.z, 5.4f, 7.1f);
		Assert.Equal(2, Zoom());
		Assert.Equal("iPhone/Vertex Colored", hog.theMeshRenderer.sharedMaterial.shader.name);
		Assert.False(hog.dazedObject.active);
		PlayerLoop.Run(4f, 0.1f);
		Assert.InRange(hog.transform.position.z, 2f, 2.5f);
		Assert.InRange(player.playerStats.health, 50, 80);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void HogKingTakesMoreFromBladesThanKunaiAndFallsLeavingCorpseAndLootWhileHisBarFollows()
	{
		PlayerController player = Level();
		AI_Controller_HogKing hog = HogKing(new Vector3(0, 0, 2));
		hog.theCorpse = PlayerLoop.Prefab("Hog Corpse");
		Transform chest = new GameObject("Chest Spot").transform;
		chest.position = new Vector3(5, 0, 5);
		// The key is created at the "Chest Spot" transform rather than where the Hog King falls.
		hog.createTheseObjectsOnDestroy = new[] { new DS_ObjectCreation { createObject = PlayerLoop.Prefab("Key"), createLocation = chest } };
		hog.gameObject.active = true;
		// HogKingEnemyBar puts his 30 of 30 health on bar B under the subtitle "Hog King".
		HogKingEnemyBar bar = Add<HogKingEnemyBar>("Hog Bar");
		bar.extraBarToUse = barLetter.B;
		bar.maxValue = 30;
		Extra_UI_Controller ui = (Extra_UI_Controller)GameObject.Find("The UI").GetComponent(typeof(Extra_UI_Controller));
		Transform kunai = new GameObject("Kunai").transform;
		PlayerLoop.Run(1.1f, 0.1f);
		Assert.True(ui.barB.isActive);
		Assert.Equal("Hog King", ui.barB.subtitle);
		Assert.Equal(30, ui.barB.currentValue);
		Assert.Equal(30, ui.barB.maxValue);

		// A blade hit of 10 takes 15, from 30 to 15. A 9-damage kunai hit while he is still hit
		// does nothing. After 0.7 s another removes only 3, leaving 12.
		Reciever(hog).transferDamage(10, player.transform, false, 0, 0);
		Assert.Equal(15, hog.health);
		Assert.True(hog.isHit);
		Reciever(hog).transferDamage(9, kunai, true, 0, 0);
		Assert.Equal(15, hog.health);
		PlayerLoop.Run(0.7f, 0.1f);
		Assert.Equal(15, ui.barB.currentValue);
		Reciever(hog).transferDamage(9, kunai, true, 0, 0);
		Assert.Equal(12, hog.health);
		PlayerLoop.Run(0.7f, 0.1f);
		// The next blade hit kills him. His object is gone, the corpse stands at his spot (0,0,2)
		// and the key at the chest spot. A frame later bar B is off and the bar's own object is
		// gone.
		Reciever(hog).transferDamage(10, player.transform, false, 0, 0);
		PlayerLoop.Frame(0.1f);
		Assert.Null(GameObject.Find("HogKing"));
		Assert.Equal(new Vector3(0, 0, 2), GameObject.Find("Hog Corpse(Clone)").transform.position);
		Assert.Equal(new Vector3(5, 0, 5), GameObject.Find("Key(Clone)").transform.position);
		PlayerLoop.Frame(0.1f);
		Assert.False(ui.barB.isActive);
		Assert.Null(GameObject.Find("Hog Bar"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void HogKingLeapsOutOfReachThenSlamsDownDazedAndOpenToHits()
	{
		Level();
		AI_Controller_HogKing hog = HogKing(new Vector3(0, 0, 2));
		hog.audioJump = new AudioClip();
		hog.audioFall = new AudioClip();
		hog.audioSlam = new AudioClip();
		hog.shockwavePrefab = PlayerLoop.Prefab("Shockwave");
		hog.gameObject.active = true;
		Transform mesh = hog.theAnimation.transform;
		AudioSource audio = (AudioSource)hog.GetComponent(typeof(AudioSource));
		// For the first 9.5 s no special move happens and the mesh stays on the ground.
		PlayerLoop.Run(9.5f, 0.1f);
		Assert.False(hog.specialMoveInProgress);
		Assert.Equal(0, mesh.localPosition.y);

		// Within the next second he leaps. The mesh rises 1 to 10 with the Jump clip and jump
		// sound, and the jump zone sets the zoom to 8. He ignores both damage kinds, so a blade
		// hit leaves all 30.
		PlayerLoop.Run(1f, 0.1f);
		Assert.True(hog.specialMoveInProgress);
		Assert.InRange(mesh.localPosition.y, 1f, 10f);
		Assert.Equal(1, hog.theAnimation["Jump"].weight);
		Assert.Same(hog.audioJump, audio.clip);
		Assert.Equal(8, Zoom());
		Assert.True(Reciever(hog).ignoreMeleeDamage && Reciever(hog).ignoreProjectiles);
		Reciever(hog).transferDamage(10, GameObject.Find("Player").transform, false, 0, 0);
		Assert.Equal(30, hog.health);
		PlayerLoop.Run(4f, 0.1f);
		Assert.True(mesh.localPosition.y >= 10);

		// 2.5 s later he has slammed down. The mesh is back at 0, with the slam clip and sound,
		// stars on and zoom back at 2. A shockwave clone stands half a unit below his position. He
		// can be hit again, so a blade hit halves 30 to 15 while the move is still in progress.
		PlayerLoop.Run(2.5f, 0.1f);
		Assert.Equal(0, mesh.localPosition.y);
		Assert.Equal(1, hog.theAnimation["Ground Slam"].weight);
		Assert.Same(hog.audioSlam, audio.clip);
		Assert.True(hog.dazedObject.active);
		Assert.Equal(2, Zoom());
		GameObject shockwave = GameObject.Find("Shockwave(Clone)");
		Assert.Equal(hog.transform.position.y - 0.5f, shockwave.transform.position.y);
		Reciever(hog).transferDamage(10, GameObject.Find("Player").transform, false, 0, 0);
		Assert.Equal(15, hog.health);
		Assert.True(hog.specialMoveInProgress);

		// After 5.5 s more, the special move and the dazed stars are both over.
		PlayerLoop.Run(5.5f, 0.1f);
		Assert.False(hog.specialMoveInProgress);
		Assert.False(hog.dazedObject.active);
		Assert.Empty(PlayerLoop.errors);
	}

	/// <summary>
	/// Makes a bare named transform at a position, used for respawn spots, explosion points, loot
	/// spots and attackers.
	/// </summary>
	static Transform Point(string name, Vector3 at)
	{
		Transform point = new GameObject(name).transform;
		point.position = at;
		return point;
	}

	static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

	[Fact]
	public void PumpkinHeadWakesWhenActivatedThrowsBombsAndBlowsUpWhenBeaten()
	{
		PlayerController player = Level();
		AI_Controller_PumpkinHead boss = Add<AI_Controller_PumpkinHead>("Pumpkin Head Boss");
		boss.gameObject.AddComponent(typeof(DamageReciever));
		boss.transform.position = new Vector3(0, 0, 10);
		boss.target = player.transform;
		boss.projectile = PlayerLoop.Prefab("Pumpkin Bomb");
		boss.projectile.tag = "Projectile";
		boss.UI.use = UI_Bar_Choice.BAR_A;
		boss.UI.title = "Pumpkin Head";
		// The boss is placed 10 ahead of the player with 20 health and maximum health. It has
		// objects to create, destroy and activate when it dies, plus two explosion points.
		boss.health = boss.maxHealth = 20;
		GameObject gate = new GameObject("Gate");
		GameObject exit = new GameObject("Exit");
		exit.active = false;
		boss.createTheseObjectsOnDestroy = new[] { new DS_ObjectCreation { createObject = PlayerLoop.Prefab("Pumpkin Seeds") } };
		boss.destroyTheseObjectsOnDestroy = new[] { gate };
		boss.activateThisObjectOnDestroy = new[] { exit };
		boss.explosianPrefab = PlayerLoop.Prefab("Boom");
		// Tagging the explosion prefab "Respawn" lets Count tell its clones apart from the
		// "Projectile" bombs.
		boss.explosianPrefab.tag = "Respawn";
		boss.explosianPoints = new[] { Point("Left Eye", new Vector3(-1, 2, 10)), Point("Right Eye", new Vector3(1, 2, 10)) };
		boss.destroyPrefab = PlayerLoop.Prefab("Pumpkin Shards");
		Extra_UI_Controller ui = (Extra_UI_Controller)GameObject.Find("The UI").GetComponent(typeof(Extra_UI_Controller));
		// For 3 s the boss faces the player, forward (0,0,−1) from z 10, but throws nothing and
		// shows no bar.
		PlayerLoop.Run(3f, 0.1f);
		Assert.Equal(new Vector3(0, 0, -1), boss.transform.forward);
		Assert.Equal(0, Count("Projectile"));
		Assert.False(ui.barA.isActive);

		// One frame after ActivatePumpkinHead is added, the boss is active and bar A shows 20
		// under its title.
		Add<ActivatePumpkinHead>("Boss Trigger");
		PlayerLoop.Frame(0.1f);
		Assert.True(boss.isActive);
		Assert.True(ui.barA.isActive);
		Assert.Equal("Pumpkin Head", ui.barA.subtitle);
		Assert.Equal(20, ui.barA.currentValue);
		// Within 2 s a bomb has been thrown from the boss's position toward the player. By 4.2 s
		// in total there are two.
		PlayerLoop.Run(2f, 0.1f);
		GameObject bomb = GameObject.FindGameObjectsWithTag("Projectile")[0];
		Assert.Equal(new Vector3(0, 0, 10), bomb.transform.position);
		Assert.Equal(new Vector3(0, 0, -1), bomb.transform.forward);
		PlayerLoop.Run(2.2f, 0.1f);
		Assert.Equal(2, Count("Projectile"));

		// Two hits in the same instant count once, taking 20 to 10, and the bar shows 10 after 0.6
		// s.
		Reciever(boss).transferDamage(10, player.transform, false, 0, 0);
		Reciever(boss).transferDamage(10, player.transform, false, 0, 0);
		Assert.Equal(10, boss.health);
		PlayerLoop.Run(0.6f, 0.1f);
		Assert.Equal(10, ui.barA.currentValue);
		// The killing hit marks the boss dead and hides the bar. In that frame the seeds appear at
		// its position, the gate is destroyed and the exit is active. The two explosions come over
		// the next 1.1 s, the second at the right eye, together with the shards. The boss object
		// is gone 0.3 s later, while the bombs already thrown remain.
		Reciever(boss).transferDamage(10, player.transform, false, 0, 0);
		PlayerLoop.Frame(0.1f);
		Assert.True(boss.isDead);
		Assert.False(ui.barA.isActive);
		Assert.Equal(new Vector3(0, 0, 10), GameObject.Find("Pumpkin Seeds(Clone)").transform.position);
		Assert.True(gate == null);
		Assert.True(exit.active);
		Assert.Equal(0, Count("Respawn"));
		PlayerLoop.Run(1.1f, 0.1f);
		Assert.Equal(2, Count("Respawn"));
		Assert.Equal(new Vector3(1, 2, 10), GameObject.FindGameObjectsWithTag("Respawn")[1].transform.position);
		Assert.NotNull(GameObject.Find("Pumpkin Shards(Clone)"));
		Assert.Equal(2, Count("Projectile"));
		PlayerLoop.Run(0.3f, 0.1f);
		Assert.True(boss == null);
		Assert.Equal(2, Count("Respawn"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void PlayerHitsBringSoundAndBloodButNotAtTheStartNorMidJumpNorTooSoonAfterTheLast()
	{
		PlayerController player = Level();
		DamageReciever reciever = Reciever(player);
		AudioSource audio = (AudioSource)player.gameObject.AddComponent(typeof(AudioSource));
		AudioClip ouch = new AudioClip();
		PlayerLoop.Resource("Audio/Ninja/Ouch", ouch);
		// The hit sound, its pitch, a blood prefab raised by y_offset 1 and a hitPause of 0.5 are
		// set on the player's DamageReciever.
		reciever.hitSounds = new[] { "Audio/Ninja/Ouch" };
		reciever.hitSoundPitch = 1.2f;
		reciever.hitPrefab.thePrefab = new[] { PlayerLoop.Prefab("Blood") };
		reciever.hitPrefab.y_offset = 1;
		reciever.hitPause = 0.5f;
		Transform ghoul = Point("Ghoul", new Vector3(0, 0, 2));
		PlayerLoop.Frame(0.1f);
		// A hit in the first 0.1 s of the level is ignored, so health stays 100.
		reciever.transferDamage(10, ghoul, false, 0, 0);
		Assert.Equal(100, player.playerStats.health);

		// At 0.3 s a hit lands, leaving 90, and sets isHit. The ouch clip plays at pitch 1.2 and
		// blood appears at (0,1,0), the player's origin plus the offset. Another hit right away is
		// ignored.
		PlayerLoop.Run(0.2f, 0.1f);
		reciever.transferDamage(10, ghoul, false, 0, 0);
		Assert.Equal(90, player.playerStats.health);
		Assert.True(player.flags.isHit);
		Assert.Same(ouch, audio.clip);
		Assert.True(audio.isPlaying);
		Assert.Equal(1.2f, audio.pitch);
		Assert.Equal(new Vector3(0, 1, 0), GameObject.Find("Blood(Clone)").transform.position);
		reciever.transferDamage(10, ghoul, false, 0, 0);
		Assert.Equal(90, player.playerStats.health);

		// 0.6 s later a hit while jumping is ignored, and so is a projectile hit with
		// ignoreProjectiles set. The plain melee hit after them lands, leaving 80.
		PlayerLoop.Run(0.6f, 0.1f);
		player.flags.jumping = true;
		reciever.transferDamage(10, ghoul, false, 0, 0);
		Assert.Equal(90, player.playerStats.health);
		player.flags.jumping = false;
		reciever.ignoreProjectiles = true;
		reciever.transferDamage(10, ghoul, true, 0, 0);
		Assert.Equal(90, player.playerStats.health);
		reciever.transferDamage(10, ghoul, false, 0, 0);
		Assert.Equal(80, player.playerStats.health);
		Assert.Empty(PlayerLoop.errors);
	}

	/// <summary>
	/// A named projectile with a sphere collider and rigidbody, set to useDistanceNotPhysics. The
	/// kunai test shows both physics parts are gone after its first frame.
	/// </summary>
	static Projectile Thrown(string name, Vector3 at)
	{
		Projectile thrown = Add<Projectile>(name);
		thrown.transform.position = at;
		thrown.gameObject.AddComponent(typeof(SphereCollider));
		thrown.gameObject.AddComponent(typeof(Rigidbody));
		thrown.useDistanceNotPhysics = true;
		return thrown;
	}

	static BreakableObjects Crate(Vector3 at)
	{
		BreakableObjects crate = (BreakableObjects)new GameObject("Crate") { tag = "Breakable" }.AddComponent(typeof(BreakableObjects));
		crate.transform.position = at;
		return crate;
	}

	[Fact]
	public void KunaiFlyingByAnEnemyOrACrateStrikesItAndIsGone()
	{
		Level();
		AI_Controller_Simple prefab = Ghoul();
		prefab.health = 15;
		// The ghoul starting at z 20 walks toward the player and into the kunai waiting at z 18.
		// move off keeps the kunai's TimeToDie from moving it.
		AI_Controller_Simple ghoul = Spawn(prefab, new Vector3(0, 0, 20));
		Crate(new Vector3(10, 0, 0));
		Projectile kunai = Thrown("Kunai", new Vector3(0, 0, 18));
		kunai.hitBreakables = true;
		TimeToDie flight = (TimeToDie)kunai.gameObject.AddComponent(typeof(TimeToDie));
		flight.move = false;
		flight.destroyPrefab = PlayerLoop.Prefab("Kunai Sparks");
		Projectile second = Thrown("Second Kunai", new Vector3(10, 0, 1));
		second.hitBreakables = true;
		Projectile wide = Thrown("Wide Kunai", new Vector3(-10, 0, 0));
		wide.hitBreakables = true;
		PlayerLoop.Frame(0.1f);
		Assert.Null(kunai.GetComponent(typeof(SphereCollider)));
		Assert.Null(kunai.GetComponent(typeof(Rigidbody)));
		// Within 0.3 s the ghoul takes 10, from 15 to 5, and the kunai is gone, leaving its
		// sparks. The second kunai, 1 from the crate, is gone too, and the crate a frame later.
		// The wide kunai, far from everything, stays, and the ghoul takes nothing more.
		PlayerLoop.Run(0.3f, 0.1f);
		Assert.Equal(5, ghoul.health);
		Assert.True(ghoul.isHit);
		Assert.Null(GameObject.Find("Kunai"));
		Assert.NotNull(GameObject.Find("Kunai Sparks(Clone)"));
		Assert.Null(GameObject.Find("Second Kunai"));
		PlayerLoop.Frame(0.1f);
		Assert.Null(GameObject.Find("Crate"));
		PlayerLoop.Run(1f, 0.1f);
		Assert.NotNull(GameObject.Find("Wide Kunai"));
		Assert.Equal(5, ghoul.health);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void DartHurtsAndDazesThePlayerItReaches()
	{
		PlayerController player = Level();
		// The dart 2 from the player hits him for 10 and dazes him with the "Dazed" clip, and is
		// gone within 0.4 s. The one 10 away does nothing in 1.4 s.
		Projectile dart = Thrown("Dart", new Vector3(0, 0, 2));
		dart.hitEnemies = false;
		dart.hitPlayer = true;
		dart.causeDaze = true;
		dart.dazeValue = 2;
		Projectile wide = Thrown("Wide Dart", new Vector3(0, 0, 10));
		wide.hitEnemies = false;
		wide.hitPlayer = true;
		PlayerLoop.Run(0.4f, 0.1f);
		Assert.Equal(90, player.playerStats.health);
		Assert.True(player.dazed.isDazed);
		Assert.Equal("Dazed", player.animationNames.currentAnimation);
		Assert.Null(GameObject.Find("Dart"));
		PlayerLoop.Run(1f, 0.1f);
		Assert.NotNull(GameObject.Find("Wide Dart"));
		Assert.Equal(90, player.playerStats.health);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void LingeringPoisonHurtsThePlayerOncePerHitDelay()
	{
		PlayerController player = Level();
		// The cloud 1 away stays after hitting and deals 5 per hit. The player has 95 at 0.4 s,
		// still 95 at 1.3 s and 90 at 1.7 s, and the cloud remains.
		Projectile cloud = Thrown("Poison Cloud", new Vector3(0, 0, 1));
		cloud.hitEnemies = false;
		cloud.hitPlayer = true;
		cloud.destroyProjectileOnHit = false;
		cloud.projectileDamage = 5;
		cloud.hitDelay = 1;
		PlayerLoop.Run(0.4f, 0.1f);
		Assert.Equal(95, player.playerStats.health);
		PlayerLoop.Run(0.9f, 0.1f);
		Assert.Equal(95, player.playerStats.health);
		PlayerLoop.Run(0.4f, 0.1f);
		Assert.Equal(90, player.playerStats.health);
		Assert.NotNull(GameObject.Find("Poison Cloud"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void DeadlyProjectileKillsThePlayerOnTheSpot()
	{
		PlayerController player = Level();
		NinjaSpeech speech = Add<NinjaSpeech>("Ninja Speech");
		speech.gameObject.AddComponent(typeof(AudioSource));
		// NinjaSpeech takes the name "Argh" from deathSounds and loads it from
		// Audio/Speech/NinjaGuy/Death/.
		speech.deathSounds = new[] { "Argh" };
		AudioClip argh = new AudioClip();
		PlayerLoop.Resource("Audio/Speech/NinjaGuy/Death/Argh", argh);
		// With health at 0, the player is expected to have lives 2 after 2.1 s.
		player.playerStats.health = 0;
		PlayerLoop.Run(2.1f, 0.1f);
		Assert.Equal(2, player.playerStats.lives);
		// The blade 1 away with autoKillPlayer kills outright: health 0, isDead, the Death clip at
		// full weight and the death line on NinjaSpeech's source. The next frame leaves lives at
		// 2.
		Projectile blade = Thrown("Swinging Blade", new Vector3(1, 0, 0));
		blade.hitEnemies = false;
		blade.hitPlayer = true;
		blade.autoKillPlayer = true;
		PlayerLoop.Run(0.4f, 0.1f);
		Assert.Equal(0, player.playerStats.health);
		Assert.True(player.flags.isDead);
		Assert.Equal(1, player.references.animationTarget["Death"].weight);
		Assert.Same(argh, speech.audio.clip);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(2, player.playerStats.lives);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void DazingDartThatHitsACrateBreaksItAndLeavesTheFarPlayerAlone()
	{
		PlayerController player = Level();
		// The dart starts 1 from the crate and 19 from the player. The crate breaks and the dart
		// goes, and the player is neither dazed nor hurt.
		Crate(new Vector3(0, 0, 20));
		Projectile dart = Thrown("Dart", new Vector3(0, 0, 19));
		dart.hitEnemies = false;
		dart.hitPlayer = true;
		dart.hitBreakables = true;
		dart.causeDaze = true;
		PlayerLoop.Run(0.5f, 0.1f);
		Assert.Null(GameObject.Find("Crate"));
		Assert.Null(GameObject.Find("Dart"));
		Assert.False(player.dazed.isDazed);
		Assert.Equal(100, player.playerStats.health);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void CrateBrokenByTheNinjaDropsItsLootAndTakesItsLidAlong()
	{
		PlayerController player = Level();
		BreakableObjects crate = Crate(new Vector3(0, 0, 1));
		new GameObject("Crate Lid");
		Transform spot = Point("Loot Spot", new Vector3(3, 0, 3));
		crate.destroyObjectsOnEnd = new[] { "Crate Lid", "Nothing" };
		crate.createObjectsAtEnd = new[] {
			new DS_ObjectCreation { createObject = PlayerLoop.Prefab("Splinters"), findGameObjectLocation = "" },
			new DS_ObjectCreation { createObject = PlayerLoop.Prefab("Coin"), findGameObjectLocation = "Loot Spot" } };
		// With the crate 1 from the player, one attacking frame breaks it. "Crate Lid" is
		// destroyed by name, and "Nothing", which matches no object, is passed over. The splinters
		// appear at the crate's own position and the coin at "Loot Spot".
		PlayerLoop.Run(0.3f, 0.1f);
		player.flags.attacking = true;
		PlayerLoop.Frame(0.1f);
		Assert.Null(GameObject.Find("Crate"));
		Assert.Null(GameObject.Find("Crate Lid"));
		Assert.Equal(new Vector3(0, 0, 1), GameObject.Find("Splinters(Clone)").transform.position);
		Assert.Equal(spot.position, GameObject.Find("Coin(Clone)").transform.position);

		// On an older device a new barrel's health of 50 is down to 1 within a frame. The flag is
		// then set back so later tests see a newer device.
		ImmunityEngine.usingOlderDevice = true;
		BreakableObjects barrel = Crate(new Vector3(0, 0, 1));
		barrel.health = 50;
		PlayerLoop.Frame(0.1f);
		Assert.Equal(1, barrel.health);
		ImmunityEngine.usingOlderDevice = false;
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void EnemySpeechVoicesEnemiesOnItsFreeChannelsAndTheBossOnHisOwn()
	{
		AudioSource one = Add<AudioSource>("ES Channel 1"), two = Add<AudioSource>("ES Channel 2"), three = Add<AudioSource>("ES Channel 3");
		AudioSource boss = Add<AudioSource>("ES Channel Boss");
		Add<EnemySpeech>("Enemy Speech");
		AudioClip growl = new AudioClip(), roar = new AudioClip();
		PlayerLoop.Resource("Audio/Ghoul/Growl", growl);
		PlayerLoop.Resource("Audio/Boss/Roar", roar);
		// Play puts each sound on the first of channels 1 to 3 that is not playing, with the given
		// volume and pitch. Three growls fill all three.
		PlayerLoop.Frame(0.1f);
		EnemySpeech.Play("Audio/Ghoul/Growl", 0.5f, 1.2f);
		Assert.Same(growl, one.clip);
		Assert.True(one.isPlaying);
		Assert.Equal(0.5f, one.volume);
		Assert.Equal(1.2f, one.pitch);
		EnemySpeech.Play("Audio/Ghoul/Growl", 1, 1);
		EnemySpeech.Play("Audio/Ghoul/Growl", 1, 1);
		Assert.True(two.isPlaying && three.isPlaying);
		// With channel 2 stopped, a path with no resource plays nothing and leaves it free. The
		// next growl takes it at volume 0.7, and BossPlay uses the separate boss channel.
		two.Stop();
		PlayerLoop.Frame(0.1f);
		EnemySpeech.Play("Audio/Ghoul/Missing", 1, 1);
		Assert.False(two.isPlaying);
		EnemySpeech.Play("Audio/Ghoul/Growl", 0.7f, 1);
		Assert.True(two.isPlaying);
		Assert.Equal(0.7f, two.volume);
		EnemySpeech.BossPlay("Audio/Boss/Roar", 1, 0.8f);
		Assert.Same(roar, boss.clip);
		Assert.True(boss.isPlaying);

		// After Reset, "ES Channel 3" has no AudioSource. The speech object removes itself and
		// Play then does nothing, without errors.
		PlayerLoop.Reset();
		one = Add<AudioSource>("ES Channel 1");
		Add<AudioSource>("ES Channel 2");
		new GameObject("ES Channel 3");
		Add<EnemySpeech>("Enemy Speech");
		PlayerLoop.Frame(0.1f);
		Assert.Null(GameObject.Find("Enemy Speech"));
		EnemySpeech.Play("Audio/Ghoul/Growl", 1, 1);
		Assert.False(one.isPlaying);
		Assert.Empty(PlayerLoop.errors);

		// With only two channel objects, the speech object also removes itself without errors.
		PlayerLoop.Reset();
		Add<AudioSource>("ES Channel 1");
		Add<AudioSource>("ES Channel 2");
		Add<EnemySpeech>("Enemy Speech");
		PlayerLoop.Frame(0.1f);
		Assert.Null(GameObject.Find("Enemy Speech"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void AnimationSetupSetsTheClipSpeedThenPlaysItsScriptOnTime()
	{
		AnimationSetup setup = Add<AnimationSetup>("Villager");
		Animation animation = (Animation)setup.GetComponent(typeof(Animation));
		AnimationState idle = animation["Idle"];
		// animationSpeed 0.5 is applied to Idle on the first frame.
		setup.animationSpeed = 0.5f;
		// Each entry fires once when its timer is reached. Wave is not yet triggered at 1.0 s of
		// frames but is by 1.6 s, with speed 2 and looping. Bow follows by 2.6 s and plays once,
		// and its deleteComponentOnThisTrigger removes AnimationSetup.
		setup.setup = new[] {
			new TimedAnimation_AnimationSetup { whenTimerReaches = 1, animationToPlay = "Wave", animationSpeed = 2, loopStyle = WrapMode.Loop },
			new TimedAnimation_AnimationSetup { whenTimerReaches = 2, animationToPlay = "Bow", loopStyle = WrapMode.Once, deleteComponentOnThisTrigger = true } };
		PlayerLoop.Frame(0.1f);
		Assert.Equal(0.5f, idle.speed);
		PlayerLoop.Run(0.9f, 0.1f);
		Assert.False(setup.setup[0].triggered);
		PlayerLoop.Run(0.6f, 0.1f);
		Assert.True(setup.setup[0].triggered);
		Assert.Equal(1, animation["Wave"].weight);
		Assert.Equal(2, animation["Wave"].speed);
		Assert.Equal(WrapMode.Loop, animation["Wave"].wrapMode);
		Assert.False(setup.setup[1].triggered);
		PlayerLoop.Run(1f, 0.1f);
		Assert.Equal(1, animation["Bow"].weight);
		Assert.Equal(WrapMode.Once, animation["Bow"].wrapMode);
		Assert.Null(animation.GetComponent(typeof(AnimationSetup)));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void RotationSpinsOnItsAxesUnlessItIsLeftOutOnOlderDevices()
	{
		// At 90 degrees per second the fan turns 45 in 0.5 s. The coin, with no speed set here,
		// reaches about 5 on both x and z. deleteComponentOnLegacy changes nothing while
		// usingOlderDevice is false.
		ImmunityEngine.usingOlderDevice = false;
		Rotation fan = Add<Rotation>("Fan");
		fan.rotateY = true;
		fan.rotateSpeed = 90;
		Rotation coin = Add<Rotation>("Coin");
		coin.rotateX = coin.rotateZ = true;
		coin.deleteComponentOnLegacy = true;
		PlayerLoop.Run(0.5f, 0.1f);
		Assert.Equal(new Vector3(0, 45, 0), fan.transform.eulerAngles);
		Assert.Equal(5, coin.transform.eulerAngles.z, 1);
		Assert.Equal(5, coin.transform.eulerAngles.x, 1);

		// On an older device the coin's Rotation removes itself, and its angles stay as they were
		// after the first frame. The flag is then set back for later tests.
		PlayerLoop.Reset();
		ImmunityEngine.usingOlderDevice = true;
		coin = Add<Rotation>("Coin");
		coin.rotateY = true;
		coin.deleteComponentOnLegacy = true;
		PlayerLoop.Frame(0.1f);
		Vector3 angles = coin.transform.eulerAngles;
		PlayerLoop.Run(1f, 0.1f);
		Assert.Null(coin.gameObject.GetComponent(typeof(Rotation)));
		Assert.Equal(angles, coin.transform.eulerAngles);
		ImmunityEngine.usingOlderDevice = false;
	}
}
