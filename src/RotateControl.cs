using UnityEngine;

public class RotateControl : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetButtonDown("Rotate")) { 
				// Rotates 90 degrees about the world origin, not about the object itself.
				GetComponent<Transform>().RotateAround(Vector3.zero, Vector3.up, 90);
		}
	}
}
