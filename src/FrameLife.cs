using UnityEngine;

public class FrameLife : MonoBehaviour {
	private bool firstFrame = true;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Lives for exactly two Update calls, then destroys itself.
		if(firstFrame == true){
			firstFrame = false;
		} else {
			Destroy(gameObject);
		}
	}
}
