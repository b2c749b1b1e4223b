using UnityEngine;

public class FrameLife : MonoBehaviour {
	private bool lifeFrame = true;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Lives for exactly two Update calls, then destroys itself.
		if(lifeFrame == true){
			lifeFrame = false;
		} else {
			Destroy(gameObject);
		}
	}
}
