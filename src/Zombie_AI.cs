/*
 * Steers a spawned zombie toward the target the Spawner gives it. It walks with the NavMeshAgent's
 * desired velocity through a ThirdPersonCharacter and attacks once within AttackDistance. Killed
 * freezes the body, disables the collider and agent, and clears the target, so afterwards Update
 * only resets the attack flag.
 */
using UnityEngine;

public class Zombie_AI : MonoBehaviour
{
	public Transform target;
	
	public UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter character { get; private set; } // the character we are controlling

	public float Damage = 10;
	public float AttackDistance = 1;
	public bool Succubus = false;
	public float SuccubusHealth = 20;

	Animator AnimZombie;
	PlayerHealth pPlayerHealth;
	CapsuleCollider Collider;

	public NavMeshAgent agent { get; private set; } // the navmesh agent required for the path finding

	bool InitialAtack = true;

	void Start ()
	{
		agent = GetComponentInChildren<NavMeshAgent>();
		character = GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>();

		// The agent moves the position but not the rotation; facing is set by LookAt when an
		// attack begins.
		agent.updateRotation = false;
		agent.updatePosition = true;
		agent.stoppingDistance = AttackDistance;

		AnimZombie = GetComponent<Animator> ();
		pPlayerHealth = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerHealth> ();
		Collider = GetComponent<CapsuleCollider> ();

		InitialAtack = true;
	}
	
	
	// Update is called once per frame
	void Update()
	{
		if (target != null) {

			agent.SetDestination (target.position);

			if (agent.enabled == true) {
			if (!agent.pathPending) {
								if (agent.remainingDistance > agent.stoppingDistance) {
										character.Move (agent.desiredVelocity, false, false);
										AnimZombie.SetBool ("Attack", false);
										if (Succubus == true) {
												Collider.center = new Vector3 (0, 1.6f, 0);
										}
										InitialAtack = true;
								} else {
										character.Move (Vector3.zero, false, false);
										if (AnimZombie.GetBool ("Attack") == false) {
												AnimZombie.SetTrigger ("Attack");

												Vector3 targetPos = target.transform.position;
												targetPos.y = this.transform.position.y;
												this.transform.LookAt (targetPos, this.transform.up);
												// InitialAtack makes the first swing after reaching
												// the player deal no damage. Later swings while
												// still in range deal Damage, and moving out of
												// range re-arms the free first swing.
												if (InitialAtack == false)
										pPlayerHealth.TakeDamage (Damage);
										InitialAtack = false;

										}
										if (Succubus == true) {
												Collider.center = new Vector3 (0, 0.9f, 0);
										}
								}
						}
				}
		} else {
			AnimZombie.SetBool("Attack", false);
		}
	}

	public void SetTarget (Transform target)
	{
		this.target = target;
	}

	public void Killed(){
		character.Move (Vector3.zero, false, false);
		AnimZombie.SetBool ("Die", true);
		AnimZombie.SetBool ("Attack", false);
		//Stop movement and cancel colliders
		GetComponent<Rigidbody>().isKinematic = true;
		// Disabling the collider stops further raycasts from hitting the corpse during the ten
		// seconds before Gun destroys it.
		GetComponent<Collider>().enabled = false;
		agent.enabled = false;
		target = null;
	}

}
