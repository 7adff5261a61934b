/*
 * Holds the HUD values and mirrors them onto a text label and two sliders. Each public update
 * stores its value and redraws only the element it affects. UpdateValues redraws all three after
 * the fields have been set directly, as GameManager does on restart.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
	public Text GUI_LeftUpper;
	public Slider GUI_Health;
	public Slider GUI_Battery;

	public int score;
	public int Ammo=12;
	public float PlayerHealth=100;
	public float PlayerBattery=100;

	// Use this for initialization
	void Start ()
	{
		Update_GUI_Text ();

		// Both sliders run up to 100, matching the starting health and battery. Larger values are
		// clamped by the slider.
		GUI_Health.maxValue = 100;
		GUI_Battery.maxValue = 100;
	}

	public void AddScore (int AddScore)
	{
		score += AddScore;
		Update_GUI_Text ();
	}

	public void UpdateAmmo (int newAmmo)
	{
		Ammo = newAmmo;
		Update_GUI_Text ();
	}

	public void UpdateHealt (float Health)
	{
		PlayerHealth = Health;
		Update_GUI_Health ();
	}

	public void UpdateBattery (float Battery)
	{
		PlayerBattery = Battery;
		Update_GUI_Battery ();
	}

	public void TurnEnabled(bool enabled){
		GUI_LeftUpper.gameObject.SetActive (enabled);
		GUI_Health.gameObject.SetActive (enabled);
		GUI_Battery.gameObject.SetActive (enabled);
	}

	public void UpdateValues(){
		Update_GUI_Text ();
		Update_GUI_Health ();
		Update_GUI_Battery ();
	}

	private void Update_GUI_Text ()
	{
		GUI_LeftUpper.text = "Ammo: " + Ammo.ToString() + "\nScore: " + score.ToString();
	}

	private void Update_GUI_Health ()
	{
		GUI_Health.value = PlayerHealth;
	}

	private void Update_GUI_Battery ()
	{
		GUI_Battery.value = PlayerBattery;
	}
}
