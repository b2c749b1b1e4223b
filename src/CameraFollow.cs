using UnityEngine;

public class CameraFollow : MonoBehaviour {
	private Transform thisTF;
	private Transform playerTF;
	// Use this for initialization
	void Start () {
		thisTF = GetComponent<Transform>();
		playerTF = GameObject.Find("Player").GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
		// Moves 9% of the remaining distance each frame, so the lag depends on frame rate.
		thisTF.position = Vector3.Lerp(thisTF.position, playerTF.position, 9f/100f);
	}
}
