/*
 * Runs a controller-mounted flashlight whose battery drains only while the light is on. The
 * touchpad toggles the light. Once the battery has sat empty for longer than TimeToChangeBattery
 * seconds, a grip refills it. The GameManager receives this instance at start so it can call
 * Restart between rounds.
 */
using UnityEngine;

public class FlashLight : MonoBehaviour
{
	public float Battery = 100;
	public float OutOfBattery=0;
	public float BatteryConsumption=1;
	public float MaxBattery=100;
	public bool AllowBatteryChange = true;
	public float TimeToChangeBattery=20;

	int lastBattery = 1000;

	SteamVR_TrackedController controller;
	Light SpotLight;
	bool PadClicked = false;
	bool LightOn = false;

	Score pScore;
	AudioSource FlashlightClickAudio;
	GameManager_WELRARIO pGameManager;

	// Use this for initialization
	void Start ()
	{
	
		controller = GetComponentInParent<SteamVR_TrackedController> ();
		controller.PadClicked += new ClickedEventHandler (PadClicked_event);
		controller.Gripped += new ClickedEventHandler (Gripped_event);
		SpotLight = GetComponentInChildren<Light> ();
		SpotLight.enabled = false;

		Battery = MaxBattery;
		lastBattery = (int)MaxBattery;
		pScore = GameObject.FindGameObjectWithTag ("Score").GetComponent<Score> ();
		FlashlightClickAudio = GetComponent<AudioSource> ();

		pGameManager = GameObject.Find ("GameManager").GetComponent < GameManager_WELRARIO> ();
		pGameManager.SetFlashLight (this);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (SpotLight.enabled == true) {
			Battery -= Time.deltaTime * BatteryConsumption;	

			// lastBattery holds the last whole value sent, so Score is pushed once per unit
			// drained. Falling from 100 to 99.98 truncates to 99 and sends one update; nothing
			// more goes out until the battery drops below 99.
			if (lastBattery>(int)Battery){
				lastBattery = (int)Battery;
				pScore.UpdateBattery(Battery);
			}

		}

		//If battery flashlight is empty
		if (Battery <= 0) {
			// The light is forced off every frame while empty, even if the pad turns it back on.
			// OutOfBattery is the timer that Gripped_event compares.
			SpotLight.enabled=false;
			OutOfBattery+=Time.deltaTime;
		}

	}

	public void ReplaceBattery(){
		Battery = MaxBattery;
		lastBattery = (int)MaxBattery;
		pScore.UpdateBattery(Battery);

	}
	
	private void PadClicked_event (object sender, ClickedEventArgs e)
	{
		if (FlashlightClickAudio != null) {
			FlashlightClickAudio.Play ();
		}
		PadClicked = true;
		if (SpotLight.enabled == true) {
			SpotLight.enabled = false;
		} else {
			SpotLight.enabled = true;
		}
	}
	
	private void Gripped_event (object sender, ClickedEventArgs e)
	{
		if (AllowBatteryChange == true && OutOfBattery>TimeToChangeBattery) {
			ReplaceBattery ();
			OutOfBattery=0;
		}
	}

	public void Restart(){
		if (SpotLight)
			SpotLight.enabled = false;
		Battery = MaxBattery;
		lastBattery = (int)MaxBattery;
		OutOfBattery=0;
	}
}
