/*
 * Drives the round cycle. A grip on the gun moves from the first welcome screen to the second, and
 * the next grip starts play. A player death stops spawning, hides the HUD and shows the score with
 * a retry prompt. Gun and FlashLight register themselves through SetGun and SetFlashLight in their
 * Start. RestartGame needs both of them, plus the inspector references.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager_WELRARIO : MonoBehaviour
{
	public float test=10;
	public Score ScoreScript;
	public Text GameOver;
	public Text WelcomeScreen;
	public Text WelcomeScreen2;
	public PlayerHealth HealthScript;
	public Spawner SpawnerScript;
	public FlashLight FlashLightScript;
	public Gun GunScript;

	public bool GameInReset = true;
	public bool Welcome_1 = true;
	public bool Welcome_2 = false;

	// Use this for initialization
	void Start ()
	{
		SpawnerScript.enabled = false;
		GameInReset = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	public void SetGun(Gun GunScript){
		this.GunScript = GunScript;
	}

	public void SetFlashLight (FlashLight FlashLightScript){
		this.FlashLightScript = FlashLightScript;
	}

	public void ShowWecomeScreen(){
		ScoreScript.TurnEnabled (false);
		WelcomeScreen.enabled = true;
		GameInReset = true;
	}

	public void GunGripped(){

		if (GameInReset == true) {


		// Welcome_2 is checked before Welcome_1, so the grip that leaves the first screen only
		// shows the second, and play starts on the next grip. Welcome_2 is never cleared, so after
		// a death a single grip restarts.
		if (Welcome_2 == true) {
				WelcomeScreen2.gameObject.SetActive(false);
				
			RestartGame();

				GameInReset=false;

			}

		
			
			if (Welcome_1 == true) {
				WelcomeScreen.gameObject.SetActive(false);
					WelcomeScreen2.gameObject.SetActive(true);
				
				Welcome_1 = false;
				Welcome_2 = true;
				
				
			} 
		}

	}

	public void RestartGame(){
		HealthScript.health = 100;
		HealthScript.dead = false;
		GunScript.Ammo = 12;
		ScoreScript.Ammo=12;
		ScoreScript.score=0;
		ScoreScript.PlayerHealth = 100;
		ScoreScript.PlayerBattery=100;
		ScoreScript.TurnEnabled(true);
		ScoreScript.UpdateValues();
		GameOver.gameObject.SetActive (false);
		FlashLightScript.Restart ();
		SpawnerScript.enabled = true;
		SpawnerScript.Restart ();
	}

	public void PlayerKilled(){
		SpawnerScript.Restart ();
		SpawnerScript.enabled = false;
		ScoreScript.TurnEnabled (false);
		GameOver.gameObject.SetActive (true);
		GameOver.GetComponentInChildren<Text> ().text = "Score: " + ScoreScript.score.ToString() + "\nGrip gun to retry";

		GunScript.WaitNewGame = true;
		GameInReset = true;
	}
}
