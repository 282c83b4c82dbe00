/*
 * Tests for the listener's target following, named and direct object moving, and saved-preference
 * arrays. Each test builds its scene from new GameObjects, advances it with PlayerLoop, then
 * asserts positions, saved values or an empty PlayerLoop.errors.
 */
using UnityEngine;
using Xunit;

public class EngineTests : Host
{
	static AudioListenerManager Listener()
	{
		// The listener sits on a child "Audio" under an "Engine" object; its world position is
		// what the tests compare.
		GameObject engine = new GameObject("Engine"), audio = new GameObject("Audio");
		audio.transform.parent = engine.transform;
		return (AudioListenerManager)audio.AddComponent(typeof(AudioListenerManager));
	}

	[Fact]
	public void AudioListenerFollowsThePlayerOrTheSpeakerInFocus()
	{
		GameObject player = new GameObject("Player");
		player.transform.position = new Vector3(1, 0, 2);
		AudioListenerManager listener = Listener();
		// With no target set, one frame moves the listener onto the object named "Player" and
		// records its transform in the static currentlyFollowing.
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Vector3(1, 0, 2), listener.transform.position);
		Assert.Same(player.transform, AudioListenerManager.currentlyFollowing);

		Transform sensei = new GameObject("Sensei").transform;
		sensei.position = new Vector3(5, 1, 5);
		// A set theTarget takes precedence over the player, so the listener jumps to (5, 1, 5).
		listener.theTarget = sensei;
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Vector3(5, 1, 5), listener.transform.position);
		Assert.Same(sensei, AudioListenerManager.currentlyFollowing);

		// Clearing the target while moving the player shows the listener falls back to tracking
		// the player's current position, (3, 0, 3).
		listener.theTarget = null;
		player.transform.position = new Vector3(3, 0, 3);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Vector3(3, 0, 3), listener.transform.position);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void MoveObjectPutsOneNamedObjectOnAnotherThenGoes()
	{
		GameObject player = new GameObject("Player");
		new GameObject("Checkpoint 2").transform.position = new Vector3(4, 1, 9);
		MoveObject mover = Add<MoveObject>("Start At Checkpoint");
		mover.moveFind = "Player";
		mover.toFind = "Checkpoint 2";
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Vector3(4, 1, 9), player.transform.position);
		// Left at its default, the mover removes its own object once the move is done, so the name
		// lookup finds nothing.
		Assert.Null(GameObject.Find("Start At Checkpoint"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void MoveObjectKeepsFollowingOrFollowsOnce()
	{
		Transform boat = new GameObject("Boat").transform, rider = new GameObject("Rider").transform, crate = new GameObject("Crate").transform;
		MoveObject ride = Add<MoveObject>("Ride");
		// Both movers are kept alive so they can keep acting on later frames.
		ride.destroyThisObjectOnStart = false;
		ride.move = rider;
		ride.to = boat;
		ride.followInUpdate = true;
		MoveObject once = Add<MoveObject>("Drop Crate");
		once.destroyThisObjectOnStart = false;
		once.move = crate;
		once.to = boat;
		once.followInUpdate = once.followInUpdateOnce = true;
		// During the first frame the boat is still at the origin. After it moves to (7, 0, 0),
		// only the continuous follower catches up; the follow-once crate stays at zero.
		PlayerLoop.Frame(0.1f);
		boat.position = new Vector3(7, 0, 0);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Vector3(7, 0, 0), rider.position);
		Assert.Equal(Vector3.zero, crate.position);
	}

	[Fact]
	public void MoveObjectFollowsWhatTheAudioListenerFollows()
	{
		GameObject player = new GameObject("Player");
		Listener();
		Transform sound = new GameObject("Ambience").transform;
		MoveObject follow = Add<MoveObject>("Ambience Follow");
		follow.destroyThisObjectOnStart = false;
		follow.move = sound;
		// No target is given: the sound is moved to whatever the listener follows, here the
		// player.
		follow.followAudio = true;
		player.transform.position = new Vector3(2, 0, 8);
		PlayerLoop.Run(0.2f, 0.1f);
		Assert.Equal(new Vector3(2, 0, 8), sound.position);
	}

	[Fact]
	public void PlayerPrefsXKeepsArraysAndVectors()
	{
		Assert.True(PlayerPrefsX.SetVector3("SPAWN", new Vector3(1.5f, -2, 3)));
		Assert.True(PlayerPrefsX.SetIntArray("STARS", new[] { 3, 0, 2 }));
		Assert.True(PlayerPrefsX.SetFloatArray("TIMES", new[] { 12.25f, 40 }));
		Assert.True(PlayerPrefsX.SetStringArray("NAMES", new[] { "Hog King", "Sumo" }));
		Assert.True(PlayerPrefsX.SetStringArray("TAGS", new[] { "a", "b" }, ','));
		Assert.Equal(new Vector3(1.5f, -2, 3), PlayerPrefsX.GetVector3("SPAWN"));
		Assert.Equal(new[] { 3, 0, 2 }, PlayerPrefsX.GetIntArray("STARS"));
		Assert.Equal(new[] { 12.25f, 40 }, PlayerPrefsX.GetFloatArray("TIMES"));
		Assert.Equal(new[] { "Hog King", "Sumo" }, PlayerPrefsX.GetStringArray("NAMES"));
		Assert.Equal(new[] { "a", "b" }, PlayerPrefsX.GetStringArray("TAGS", ','));
	}

	[Fact]
	public void PlayerPrefsXGivesDefaultsForMissingKeysAndRefusesEmptyArrays()
	{
		// Empty arrays are refused with false, and no key is written.
		Assert.False(PlayerPrefsX.SetIntArray("STARS", new int[0]));
		Assert.False(PlayerPrefsX.SetStringArray("NAMES", new string[0]));
		Assert.False(PlayerPrefs.HasKey("STARS") || PlayerPrefs.HasKey("NAMES"));
		Assert.Equal(Vector3.zero, PlayerPrefsX.GetVector3("SPAWN"));
		Assert.Empty(PlayerPrefsX.GetIntArray("STARS"));
		// A missing key yields the given default repeated the given number of times, for example 7
		// twice gives {7, 7}.
		Assert.Equal(new[] { 7, 7 }, PlayerPrefsX.GetIntArray("STARS", 7, 2));
		Assert.Equal(new[] { 0.5f, 0.5f, 0.5f }, PlayerPrefsX.GetFloatArray("TIMES", 0.5f, 3));
		Assert.Equal(new[] { "?" }, PlayerPrefsX.GetStringArray("NAMES", "?", 1));
	}
}
