/*
 * Fires a hitscan shot from a controller-held gun. The trigger event only sets a flag; the next
 * Update spends a round, plays the sound and raycasts along the barrel. A zombie that is hit is
 * killed, restores player health if it is a succubus, is dropped from the Spawner's list, is
 * destroyed after ten seconds and scores 100. Gripping reloads to MaxAmmo and also tells the
 * GameManager, which uses the grip to advance the welcome and retry screens.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{

	public Vector3 PipeRotation;

	public int MaxAmmo = 12;
	public int Ammo = 12;
	public bool WaitNewGame=false;

	public AudioClip GunSound;
	AudioSource GunAudioSource;

	GameManager_WELRARIO pGameManager;
	PlayerHealth pPlayerHealth;

	GameObject pickup;
	Transform parent_bu;
	Spawner pSpawner;
	Score pScore;
	PlayerHealth pHalth;
	SteamVR_TrackedController controller;
	bool TriggerPressed;

	// Use this for initialization
	void Start ()
	{
		controller = GetComponentInParent<SteamVR_TrackedController>();
		controller.TriggerClicked += new ClickedEventHandler(TriggerClicked);
		controller.Gripped += new ClickedEventHandler(Gripped);

		pSpawner = GameObject.FindGameObjectWithTag("Spawner").GetComponent<Spawner> ();
		pScore = GameObject.FindGameObjectWithTag("Score").GetComponent<Score> ();

		GunAudioSource = GetComponent<AudioSource> ();
		if (GunSound != null) {
			GunAudioSource.clip = GunSound;
		}
		pGameManager = GameObject.Find ("GameManager").GetComponent < GameManager_WELRARIO> ();
		pGameManager.SetGun (this);
		pPlayerHealth=  GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>();
		}

	// Update is called once per frame
	void Update ()
	{
		// The barrel direction is the forward axis turned by PipeRotation in the gun's local
		// space. It is converted to local space, rotated by the Euler offset and converted back to
		// world space. The same vector aims the raycast below.
		Vector3 fwd = transform.TransformDirection (Vector3.forward) * 100; 
		fwd = transform.worldToLocalMatrix * fwd;  
		fwd = Quaternion.Euler (PipeRotation) * fwd; 
		fwd = transform.localToWorldMatrix * fwd; 
		Debug.DrawRay (transform.position, fwd, Color.red);

		if (TriggerPressed == true) {
			TriggerPressed = false;
			if (Ammo > 0) {
				Ammo--;
				if (GunAudioSource != null) {
					GunAudioSource.Play ();
				} 
				pScore.UpdateAmmo (Ammo);

				RaycastHit hit;
				if (Physics.Raycast (transform.position, fwd, out hit, 1000)) {
					if (hit.collider.gameObject.tag == "Zombie") {
						Debug.Log ("Hit to zombie");
						Zombie_AI ZombieScript = hit.collider.gameObject.GetComponent<Zombie_AI>();
						ZombieScript.Killed();
						if (ZombieScript.Succubus == true) {
							pPlayerHealth.RestoreHealth (ZombieScript.SuccubusHealth);
						}
						pSpawner.RemoveZombie (hit.collider.gameObject);
						Destroy (hit.collider.gameObject, 10);
						pScore.AddScore (100);
					}
				}
			}
		}
	}

	private void TriggerClicked (object sender, ClickedEventArgs e)
	{
		TriggerPressed = true;
	}

	private void Gripped (object sender, ClickedEventArgs e)
	{
		Ammo = MaxAmmo;
		pScore.UpdateAmmo (Ammo);
		pGameManager.GunGripped ();
	}

}
