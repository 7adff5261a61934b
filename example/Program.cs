// The start: plays Unity's part for the scripts in src/. It builds the scene they expect in code, with
// the values a scene file would hold, runs its frames, turns typed lines into controller and key
// input, and prints what the player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Holds the scene's main parts so that Play, Show and the tests can reach them without searching
/// the scene.
/// </summary>
public class Game
{
	/// <summary>
	/// Seconds of game time per frame. A typed "wait 1" runs round(1 / 0.02) = 50 frames.
	/// </summary>
	public const float Frame = 0.02f;

	public GameManager_WELRARIO Manager;
	public Score Score;
	public PlayerHealth Health;
	public Breathing Breathing;
	public Spawner Spawner;
	public SteamVR_TrackedController GunHand;
	public SteamVR_TrackedController LightHand;
	public Light SpotLight;
	public SceneLight SceneLight;

	public Game ()
	{
		// The engine's object list, pending destroys, keys, clock and quit flag are all static, so
		// they are cleared first; otherwise a second Game would share objects with the first.
		Engine.Reset ();
		Manager = Add<GameManager_WELRARIO> ("GameManager");
		Manager.WelcomeScreen = Screen ("WelcomeScreen", "Welcome! Grip the gun to go on", true);
		Manager.WelcomeScreen2 = Screen ("WelcomeScreen2", "Trigger shoots, grip reloads, the pad lights the flashlight. Grip the gun to start", false);
		Manager.GameOver = Screen ("GameOver", "", false);

		Manager.ScoreScript = Score = Add<Score> ("Score", "Score");
		// The HUD parts start inactive, so Show leaves them out until a script turns them on.
		Score.GUI_LeftUpper = Add<Text> ("GUI_LeftUpper", "Untagged", Score.transform, false);
		Score.GUI_Health = Add<Slider> ("GUI_Health", "Untagged", Score.transform, false);
		Score.GUI_Battery = Add<Slider> ("GUI_Battery", "Untagged", Score.transform, false);

		Manager.HealthScript = Health = Add<PlayerHealth> ("Player", "Player");
		Health.gameObject.AddComponent<AudioSource> ();
		Breathing = Health.gameObject.AddComponent<Breathing> ();

		Manager.SpawnerScript = Spawner = Add<Spawner> ("Spawner", "Spawner");
		// Each point becomes a child transform of the Spawner, in this order.
		foreach (Vector3 point in new[] { new Vector3 (0, 0, 50), new Vector3 (30, 0, 40), new Vector3 (-30, 0, 40) }) {
			Transform spawn = new GameObject ("SpawnPoint").transform;
			spawn.position = point;
			spawn.parent = Spawner.transform;
		}
		Spawner.Player_Transform = Health.transform;
		Spawner.AliveZombies = new List<GameObject> ();
		Transform prefabs = new GameObject ("Prefabs").transform;
		// The templates hang under an inactive parent, so none of them is active in the hierarchy.
		// Their scripts never Start, Find skips them, and Raycast cannot hit them. Copies made
		// from them get no parent and run normally.
		prefabs.gameObject.SetActive (false);
		Spawner.ZombiePrefab = Enemy ("Zombie", false, prefabs);
		Spawner.SuccubusAPrefab = Enemy ("SuccubusA", true, prefabs);
		Spawner.SuccubusBPrefab = Enemy ("SuccubusB", true, prefabs);

		GunHand = Add<SteamVR_TrackedController> ("GunHand");
		GunHand.transform.position = new Vector3 (0.2f, 1.2f, 0.3f);
		GunHand.gameObject.AddComponent<Gun> ();
		GunHand.gameObject.AddComponent<AudioSource> ();
		LightHand = Add<SteamVR_TrackedController> ("FlashLightHand");
		LightHand.gameObject.AddComponent<FlashLight> ();
		LightHand.gameObject.AddComponent<AudioSource> ();
		SpotLight = Add<Light> ("SpotLight", "Untagged", LightHand.transform);
		SceneLight = Add<SceneLight> ("SceneLight");
		SceneLight.pSceneLight = SceneLight.gameObject.AddComponent<Light> ();
		// One frame runs Start on every active behaviour before the first Show or input.
		Engine.RunFrame (Frame);
	}

	/// <summary>
	/// The parent is set before the active flag, and the object is registered in the scene as it is
	/// made.
	/// </summary>
	static T Add<T> (string name, string tag = "Untagged", Transform parent = null, bool active = true) where T : Component, new()
	{
		GameObject thing = new GameObject (name) { tag = tag };
		thing.transform.parent = parent;
		thing.SetActive (active);
		return thing.AddComponent<T> ();
	}

	static Text Screen (string name, string text, bool shown)
	{
		Text screen = Add<Text> (name, "Untagged", null, shown);
		screen.text = text;
		return screen;
	}

	static GameObject Enemy (string name, bool succubus, Transform prefabs)
	{
		Zombie_AI enemy = Add<Zombie_AI> (name, "Untagged", prefabs);
		enemy.Succubus = succubus;
		enemy.gameObject.AddComponent<NavMeshAgent> ();
		enemy.gameObject.AddComponent<ThirdPersonCharacter> ();
		enemy.gameObject.AddComponent<Animator> ();
		CapsuleCollider body = enemy.gameObject.AddComponent<CapsuleCollider> ();
		// The capsule's center is 0.9 above the feet with radius 0.4, and Body aims at that
		// center.
		body.center = new Vector3 (0, 0.9f, 0);
		body.radius = 0.4f;
		enemy.gameObject.AddComponent<Rigidbody> ();
		return enemy.gameObject;
	}

	public string Play (string line)
	{
		// The first word picks the action, and an empty or unknown line only advances time.
		// Controller buttons fire their handlers at once, before the frame runs. A key stays down
		// for just the next frame, because RunFrame clears the keys at its end. "aim" and "wait"
		// read their numbers from the following words.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		switch (words.FirstOrDefault ()) {
		case "trigger":
			GunHand.ClickTrigger ();
			break;
		case "grip":
			GunHand.Grip ();
			break;
		case "pad":
			LightHand.ClickPad ();
			break;
		case "lightgrip":
			LightHand.Grip ();
			break;
		case "space":
			Engine.Press (KeyCode.Space);
			break;
		case "escape":
			Engine.Press (KeyCode.Escape);
			break;
		case "aim":
			GunHand.transform.LookAt (new Vector3 (Number (words [1]), Number (words [2]), Number (words [3])), Vector3.up);
			break;
		case "wait":
			// For example, "wait 0.9" gives round(0.9 / 0.02) = 45 frames in place of the usual
			// one.
			frames = (int)Math.Round (Number (words [1]) / Frame);
			break;
		}
		for (int i = 0; i < frames; i++)
			Engine.RunFrame (Frame);
		return Show ();
	}

	static float Number (string word)
	{
		// The invariant culture lets "0.5" parse the same under any system locale.
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The first line lists visible screens (prefixed "screen: "), then the HUD text and the bars.
	/// A screen counts only when it is active in the hierarchy and enabled. Newlines become ", " so
	/// each view stays on two lines.
	/// </summary>
	public string Show ()
	{
		List<string> seen = new List<string> ();
		foreach (Text screen in new[] { Manager.WelcomeScreen, Manager.WelcomeScreen2, Manager.GameOver, Score.GUI_LeftUpper })
			if (screen.gameObject.activeInHierarchy && screen.enabled)
				seen.Add ((screen == Score.GUI_LeftUpper ? "" : "screen: ") + screen.text.Replace ("\n", ", "));
		foreach (Slider bar in new[] { Score.GUI_Health, Score.GUI_Battery })
			if (bar.gameObject.activeInHierarchy)
				seen.Add (bar.gameObject.name.Substring (4).ToLower () + " " + Format (bar.value));
		List<string> state = new List<string> {
			"flashlight " + (SpotLight.enabled ? "on" : "off"),
			"scene light " + (SceneLight.pSceneLight.enabled ? "on" : "off"),
			"breathing " + Format (Breathing.GetComponent<AudioSource> ().volume),
			"zombies " + Spawner.AliveZombies.Count
		};
		if (Spawner.AliveZombies.Count > 0) {
			Vector3 body = Body (Nearest ());
			state.Add ("nearest body at " + Format (body.x) + " " + Format (body.y) + " " + Format (body.z));
		}
		return string.Join (" | ", seen) + "\n" + string.Join (" | ", state);
	}

	public GameObject Nearest ()
	{
		// First throws on an empty list, which is why Show checks the count before calling this.
		return Spawner.AliveZombies.OrderBy (z => (z.transform.position - Health.transform.position).magnitude).First ();
	}

	// The middle of an enemy's body, where the gun is aimed to hit it.
	public static Vector3 Body (GameObject enemy)
	{
		return enemy.transform.position + enemy.GetComponent<CapsuleCollider> ().center;
	}

	static string Format (float number)
	{
		// Prints at most two decimals and drops trailing zeros, so 0.5 gives "0.5" and 100.0 gives
		// "100".
		return number.ToString ("0.##", CultureInfo.InvariantCulture);
	}

	public static void Main ()
	{
		Game game = new Game ();
		Console.WriteLine (game.Show ());
		string line;
		// The quit flag is checked before each read, so after a line that quits, no further input
		// is read.
		while (!Application.isQuitting && (line = Console.ReadLine ()) != null)
			Console.WriteLine (game.Play (line));
	}
}
