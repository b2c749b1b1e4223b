using UnityEngine;

public class CameraControl : MonoBehaviour {

	private Transform thisTF;
	private GameObject pointer;
	// Use this for initialization
	void Start () {
		thisTF = GetComponent<Transform>();
		pointer = GameObject.Find("Pointer");
	}
	
	// Update is called once per frame
	void Update () {
		// Rotates the camera rig about its own vertical axis at up to 72 degrees per second, but
		// not while build mode uses the same axis to move the pointer.
		float altHorizInput =  Input.GetAxis("Alt Horizontal");
		if(pointer.GetComponent<PointerBehavior>().building == false) {
			thisTF.RotateAround(thisTF.position, Vector3.up, 72 * Time.deltaTime * altHorizInput);
		}
	}
}
