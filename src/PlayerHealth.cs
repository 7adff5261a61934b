using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
	public float health = 100;
	public float maxhealth = 100;
	public bool dead;

	Score pScore;
	GameManager_WELRARIO pGameManager;

	// Use this for initialization
	void Start ()
	{
		dead = false;
		health = 100;

		pScore = GameObject.FindGameObjectWithTag ("Score").GetComponent <Score>();

		pGameManager = GameObject.Find ("GameManager").GetComponent < GameManager_WELRARIO > ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void TakeDamage (float Damage)
	{
		health -= Damage;
		// Health never goes below 0. Reaching 0 sets dead, which only RestartGame clears.
		if(health <= 0)
		{
			health = 0;
			dead = true;
		}
		pScore.UpdateHealt (health);

		//If player is dead then the GameManager must be notified
		if (dead) {
			pGameManager.PlayerKilled();

		}
		
	}

	public void RestoreHealth (float Amount)
	{
		// Health is capped at maxhealth, so 95 + 20 gives 100.
		health += Amount;
		if(health > maxhealth)
			health = maxhealth;

		pScore.UpdateHealt (health);
	}
}
