using UnityEngine;

public class SceneLight : MonoBehaviour {
	public Light pSceneLight;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		//If space down the spot light will turn on or off
		if (Input.GetKeyDown (KeyCode.Space)) {
			// The Space key toggles the light. pSceneLight must be assigned in the inspector.
			if (pSceneLight.enabled == true) {
				pSceneLight.enabled = false;
			} else {
				pSceneLight.enabled = true;
			}
		
		}
	}
}
