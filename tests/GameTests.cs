/*
 * Plays the example's scene through typed lines and checks the printed views and the scene's
 * objects. Started grips twice to get past both welcome screens. Dead builds on it with one kill,
 * then steps frames until the player dies. Shoot and Until are the shared steps: Until advances
 * single frames and fails after 60 seconds of game time. Every test builds a new Game, whose
 * constructor resets the engine's static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test plays the example's own scene through typed lines, as a player would.
public class GameTests
{
	static Game Started ()
	{
		Game game = new Game ();
		game.Play ("grip");
		game.Play ("grip");
		return game;
	}

	static Game Dead ()
	{
		Game game = Started ();
		game.Play ("wait 1");
		// The one kill gives a score of 100, which the game-over screen later shows.
		Shoot (game, g => g.Nearest ());
		Until (game, () => game.Health.dead);
		return game;
	}

	static GameObject Succubus (Game game)
	{
		return game.Spawner.AliveZombies.First (z => z.GetComponent<Zombie_AI> ().Succubus);
	}

	// Aims at the body of the chosen target and pulls the trigger.
	static string Shoot (Game game, Func<Game, GameObject> target)
	{
		// A frame runs first, so the target is picked from the scene as it stands just before
		// aiming. The aim line runs one more frame before the trigger fires.
		game.Play ("");
		Vector3 body = Game.Body (target (game));
		game.Play (FormattableString.Invariant ($"aim {body.x} {body.y} {body.z}"));
		return game.Play ("trigger");
	}

	static float Until (Game game, Func<bool> done)
	{
		float waited = 0;
		for (; !done (); waited += Game.Frame) {
			Assert.True (waited < 60);
			game.Play ("");
		}
		// Game time spent, at 0.02 s per frame: 45 frames gives 0.9.
		return waited;
	}

	[Fact]
	public void FirstGripShowsSecondScreenAndSecondStartsGame ()
	{
		Game game = new Game ();
		Assert.StartsWith ("screen: Welcome!", game.Show ());
		string second = game.Play ("grip");
		Assert.StartsWith ("screen: Trigger shoots", second);
		Assert.DoesNotContain ("Welcome!", second);
		Assert.False (game.Spawner.enabled);
		string started = game.Play ("grip");
		Assert.StartsWith ("Ammo: 12, Score: 0 | health 100 | battery 100\n", started);
		Assert.True (game.Spawner.enabled);
	}

	[Fact]
	public void SpawnerFillsToCapAtSpawnPointsAndKillsBringSuccubi ()
	{
		Game game = Started ();
		Vector3[] points = game.Spawner.ZombieSpawn.Select (point => point.position).ToArray ();
		// One enemy appears per frame, so after frame n there are n alive, each at one of the
		// three spawn points, up to 15.
		for (int count = 1; count <= 15; count++) {
			Assert.Equal (count, game.Spawner.AliveZombies.Count);
			Assert.Contains (game.Spawner.AliveZombies.Last ().transform.position, points);
			game.Play ("");
		}
		Assert.Equal (15, game.Spawner.AliveZombies.Count);
		Shoot (game, g => g.Nearest ());
		Assert.Equal (14, game.Spawner.AliveZombies.Count);
		// Five frames after the kill, the count is above the earlier 15.
		game.Play ("wait 0.1");
		Assert.Equal (16, game.Spawner.AliveZombies.Count);
		Func<string, bool> has = name => game.Spawner.AliveZombies.Any (z => z.name == name + "(Clone)");
		Assert.False (has ("SuccubusA"));
		Shoot (game, g => g.Nearest ());
		Assert.True (has ("SuccubusA"));
		Shoot (game, g => g.Nearest ());
		Assert.False (has ("SuccubusB"));
		Shoot (game, g => g.Nearest ());
		Assert.True (has ("SuccubusB"));
	}

	[Fact]
	public void ZombieStopsAtAttackRangeAndSwingsAfterTheFirstDealDamage ()
	{
		Game game = Started ();
		GameObject zombie = game.Spawner.AliveZombies [0];
		Until (game, () => zombie.transform.position.magnitude <= 1);
		Vector3 stop = zombie.transform.position;
		game.Play ("");
		Assert.True (zombie.GetComponent<Animator> ().GetBool ("Attack"));
		Assert.Equal (100, game.Health.health);
		// The first hit comes at least 0.9 s after the attack begins and takes 10 health. The
		// enemy has not moved since it stopped.
		Assert.True (Until (game, () => game.Health.health < 100) >= 0.9f);
		Assert.Equal (90, game.Health.health);
		Assert.Equal (stop, zombie.transform.position);
	}

	[Fact]
	public void TriggerKillsAimedZombieSuccubusGivesHealthBackAndNoAmmoDoesNothing ()
	{
		Game game = Started ();
		game.Play ("wait 2");
		List<GameObject> before = game.Spawner.AliveZombies.ToList ();
		Assert.StartsWith ("Ammo: 11, Score: 100 |", Shoot (game, g => g.Nearest ()));
		GameObject dead = before.Except (game.Spawner.AliveZombies).Single ();
		Assert.False (dead.GetComponent<Collider> ().enabled);

		Shoot (game, g => g.Nearest ());
		// Health drops to 70 and a succubus kill shows 90, so each succubus gives 20. The second
		// one would reach 110, yet 100 is expected.
		game.Health.TakeDamage (30);
		Assert.Contains ("| health 90 |", Shoot (game, Succubus));
		Shoot (game, g => g.Nearest ());
		Shoot (game, Succubus);
		Assert.Equal (100, game.Health.health);

		// Five hits left 7 rounds, and seven shots into the sky empty the gun. The score stays
		// 500, and a trigger with no ammo kills nothing.
		game.Play ("aim 0 100 0");
		for (int shot = 0; shot < 7; shot++)
			game.Play ("trigger");
		int alive = game.Spawner.AliveZombies.Count;
		Assert.StartsWith ("Ammo: 0, Score: 500 |", Shoot (game, g => g.Nearest ()));
		Assert.Equal (alive, game.Spawner.AliveZombies.Count);

		// The killed enemy's object still exists nine seconds later and is gone after one more.
		game.Play ("wait 9");
		Assert.True (dead);
		game.Play ("wait 1");
		Assert.False (dead);
	}

	[Fact]
	public void GunGripDuringGameReloadsAndStartsNothingNew ()
	{
		Game game = Started ();
		game.Play ("wait 1");
		Shoot (game, g => g.Nearest ());
		game.Play ("aim 0 100 0");
		Assert.StartsWith ("Ammo: 10, Score: 100 |", game.Play ("trigger"));
		Assert.StartsWith ("Ammo: 12, Score: 100 |", game.Play ("grip"));
		Assert.False (game.Manager.GameInReset);
	}

	[Fact]
	public void FlashLightDrainsByWholeUnitsGoesOutAndRefillsAfterWaitingEmpty ()
	{
		Game game = Started ();
		Slider battery = game.Score.GUI_Battery;
		Assert.Contains ("flashlight on", game.Play ("pad"));
		float shown = battery.value;
		// The drain is a whole unit per second: unchanged after 0.9 s, one lower after 1.1 s.
		game.Play ("wait 0.9");
		Assert.Equal (shown, battery.value);
		game.Play ("wait 0.2");
		Assert.InRange (battery.value, shown - 1.01f, shown - 0.99f);
		Assert.Contains ("flashlight off", game.Play ("pad"));

		game.Play ("pad");
		// 100 s drains the battery, the light goes out and the pad cannot relight it. A grip after
		// 15 s leaves it nearly empty, while one after 6 s more refills it to 100.
		game.Play ("wait 100");
		Assert.Contains ("flashlight off", game.Show ());
		Assert.Contains ("flashlight off", game.Play ("pad"));
		game.Play ("wait 15");
		game.Play ("lightgrip");
		Assert.True (battery.value < 1);
		game.Play ("wait 6");
		game.Play ("lightgrip");
		Assert.Equal (100, battery.value);
		game.Play ("pad");
		game.Play ("wait 1.1");
		Assert.InRange (battery.value, 98.5f, 99);
	}

	[Fact]
	public void DeathClearsZombiesStopsSpawnerAndShowsScore ()
	{
		Game game = Dead ();
		string view = game.Play ("wait 1");
		Assert.StartsWith ("screen: Score: 100, Grip gun to retry\n", view);
		Assert.Contains ("| zombies 0", view);
		Assert.False (game.Spawner.enabled);
		Assert.Null (GameObject.FindGameObjectWithTag ("Zombie"));
	}

	[Fact]
	public void GripAfterDeathStartsNewGameWithEverythingReset ()
	{
		Game game = Dead ();
		game.Play ("pad");
		game.Play ("wait 2");
		string view = game.Play ("grip");
		Assert.StartsWith ("Ammo: 12, Score: 0 | health 100 | battery 100\nflashlight off |", view);
		Assert.Contains ("| zombies 1 |", view);
		Assert.False (game.Health.dead);
	}

	[Fact]
	public void BreathingFadesInAsNearestZombieComesCloser ()
	{
		Game game = Started ();
		AudioSource breath = game.Breathing.GetComponent<AudioSource> ();
		game.Play ("wait 2");
		// Silent while enemies are far off, louder as they approach, and at full volume by 12 s.
		Assert.Equal (0, breath.volume);
		game.Play ("wait 4");
		float far = breath.volume;
		Assert.InRange (far, 0.2f, 0.5f);
		game.Play ("wait 2");
		Assert.InRange (breath.volume, far + 0.1f, 0.9f);
		game.Play ("wait 4");
		Assert.Equal (1, breath.volume);
	}

	[Fact]
	public void SpaceTogglesSceneLight ()
	{
		Game game = new Game ();
		Assert.Contains ("scene light off", game.Play ("space"));
		Assert.Contains ("scene light on", game.Play ("space"));
	}

	[Fact]
	public void EscapeEndsTheProgram ()
	{
		StringWriter output = new StringWriter ();
		Console.SetIn (new StringReader ("escape\nspace\n"));
		Console.SetOut (output);
		Game.Main ();
		// The escape frame ends the loop before "space" is read, so only the first view and the
		// escape line's view are printed, both with the light on.
		Assert.Equal (2, output.ToString ().Split ("scene light on").Length - 1);
		Assert.DoesNotContain ("scene light off", output.ToString ());
	}
}
