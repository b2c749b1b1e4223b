using UnityEngine;

public class SmoothSpin : MonoBehaviour {
	private Transform thisTF;
	private float spinSpeed;
	public float target;
	// Use this for initialization
	void Start () {
		thisTF = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
		// Moves speed 1% toward target each frame; target is in turns per second.
		spinSpeed = Mathf.Lerp(spinSpeed, target, 1f/100);
		thisTF.RotateAround(thisTF.position, thisTF.right, spinSpeed * Time.deltaTime * 360);
	}
}
