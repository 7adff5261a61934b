/*
 * Fades a breathing sound in as the nearest zombie approaches, using the distance the tagged
 * Spawner reports on each physics step; beyond MinVolDistance it is silent, inside MaxVolDistance
 * it is at full volume.
 */
using UnityEngine;

public class Breathing : MonoBehaviour
{
	AudioSource BreatingAudio;
	int ZombieIndex;
	Spawner pSpawner;
	public float MinVolDistance = 40;
	public float MaxVolDistance = 10;

	// Use this for initialization
	void Start ()
	{
		BreatingAudio = GetComponent<AudioSource> ();
		BreatingAudio.volume = 0;

		pSpawner = GameObject.FindGameObjectWithTag ("Spawner").GetComponent<Spawner> ();
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		float DistanceToClosestZombies = pSpawner.GetClosestDistanceToPlayer ();

		if (DistanceToClosestZombies > MinVolDistance) {
			BreatingAudio.volume = 0;
		} else {
			if (DistanceToClosestZombies < MaxVolDistance) {
				BreatingAudio.volume = 1;
			} else {
				// Between the two thresholds the volume ramps linearly. With 40 and 10, a distance
				// of 25 gives (40-25)/(40-10) = 0.5.
				float volum = (MinVolDistance - DistanceToClosestZombies) / (MinVolDistance - MaxVolDistance);
				if (volum > 1)
					volum = 1;
				BreatingAudio.volume = volum;
			}
		}
	}
}
