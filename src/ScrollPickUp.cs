/*
 * When the player touches it, removes its BoxCollider, raises buildMax on the Pointer's Placement
 * by one and selects that newest type, then rises and spins faster and faster until it destroys
 * itself.
 */
using UnityEngine;

public class ScrollPickUp : MonoBehaviour {
	private Transform thisTF;
	private GameObject player;
	private bool gotten;
	public float changeAmount = 1f/25f;
	// Use this for initialization
	void Start () {
		thisTF = GetComponent<Transform>();
		player = GameObject.Find("Player");
	}
	private void OnTriggerEnter(Collider col) {
		 if(col.gameObject == player) {
			 gotten = true;
			 Destroy(GetComponent<BoxCollider>());
			 GameObject.Find("Pointer").GetComponent<Placement>().buildMax += 1;
			 GameObject.Find("Pointer").GetComponent<Placement>().buildType = GameObject.Find("Pointer").GetComponent<Placement>().buildMax;
		 }
	}
	// Update is called once per frame
	void Update () {
		if(gotten == true) {
			thisTF.Translate(Vector3.up * changeAmount);
			thisTF.RotateAround(thisTF.position, Vector3.up, changeAmount * 50);
			// Grows 3% per frame from 0.04, so passing 1 takes about 109 frames.
			changeAmount *= 1.03f;
			if(changeAmount > 1) {
				Destroy(gameObject);
			}
		}
	}
}
