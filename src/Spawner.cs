using UnityEngine;
using System.Collections.Generic;

public class Spawner : MonoBehaviour
{
	public Transform[] ZombieSpawn;
	public List<GameObject> AliveZombies;
	public GameObject ZombiePrefab;
	public GameObject SuccubusAPrefab;
	public GameObject SuccubusBPrefab;

	public Transform Player_Transform;


	public int MaxNumerOfZombies = 15;
	public int MaxNumerOfZombies_boot = 15;

	public int KillCount=0;

	public int SuccubusASpawnKills = 1;
	public int SuccubusBSpawnKills = 3;

	public int KillCountToSpawnA=0;
	public int KillCountToSpawnB=0;




	// Use this for initialization
	void Start ()
	{
		// add all spawns to the spawn list
		List<Transform> children = new List<Transform> (gameObject.GetComponentsInChildren<Transform> ());
		// GetComponentsInChildren includes the spawner itself. It is removed so the spawner's own
		// position is never a spawn point.
		children.Remove(transform);
		ZombieSpawn = children.ToArray (); 

		//Init list of zombies
		AliveZombies = new List<GameObject> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		//Generates a new zombie if the number of zombies are not the maximum possible number
		if (AliveZombies.Count < MaxNumerOfZombies) {
			// At most one enemy spawns per frame until the cap is reached.
			SpawnEnemy(ZombiePrefab);
		}
	}

	void SpawnEnemy (GameObject EnemyPrefab) {

		int SpawnPoint_index = Random.Range(0, ZombieSpawn.Length);
		Transform TransSpawnPoint = ZombieSpawn[SpawnPoint_index];
		GameObject ZombieSpawned = (GameObject)Instantiate(EnemyPrefab, TransSpawnPoint.position, TransSpawnPoint.rotation);
		AliveZombies.Add (ZombieSpawned);
		ZombieSpawned.transform.parent = this.transform;
		ZombieSpawned.tag = "Zombie";

		//Set the player target
		ZombieSpawned.GetComponent<Zombie_AI>().SetTarget(Player_Transform);
	}

	//This function is called when one zombie is killed
	public void RemoveZombie(GameObject DeadZombie){
		AliveZombies.Remove(DeadZombie);
		KillCount++;
		KillCountToSpawnA++;
		KillCountToSpawnB++;
		ScheckSuccubusSpawn();
		// Each kill raises the cap by one, so the horde grows. Restart returns it to
		// MaxNumerOfZombies_boot.
		MaxNumerOfZombies++;
	}

	void ScheckSuccubusSpawn(){
		// The comparison is strictly greater, so with 1 an A spawns every 2nd kill, and with 3 a B
		// spawns every 4th kill. Succubi join AliveZombies and use up cap room.
		if (KillCountToSpawnA > SuccubusASpawnKills) {
			KillCountToSpawnA=0;
			SpawnEnemy(SuccubusAPrefab);
		}
		if (KillCountToSpawnB > SuccubusBSpawnKills) {
			KillCountToSpawnB=0;
			SpawnEnemy(SuccubusBPrefab);
		}
	}

	public void IncreaseNumberOfZombies (int Number)
	{
		MaxNumerOfZombies += Number;
	}

	public float GetClosestDistanceToPlayer(){
		float DistanceToClosestZombie = 100000;
		
		foreach(GameObject pZombie in AliveZombies)
		{
			// Look for the shortest distance
			NavMeshAgent pZombieAgent = pZombie.GetComponent<NavMeshAgent>();

			// Agents still computing a path are skipped, as are distances of 0.1 or less.
			// Distances are along the path, not straight-line.
			if (!pZombieAgent.pathPending) {
				float pRemainingDistance = pZombieAgent.remainingDistance;
				
				if (pRemainingDistance > .1f && DistanceToClosestZombie > pRemainingDistance) {
					DistanceToClosestZombie = pRemainingDistance;
					
				}
				
			}
		}
		return DistanceToClosestZombie;
	}

	public void Restart ()
	{
		// Destroy takes effect at the end of the frame, and the list is cleared right away.
		foreach (GameObject zombie in AliveZombies) {
			GameObject.Destroy (zombie);
		}

		AliveZombies.Clear ();
		MaxNumerOfZombies = MaxNumerOfZombies_boot;

	}
}
