/*
 * When the Player object enters this trigger, adds one to its Inventory count and destroys this
 * pickup.
 */
using UnityEngine;

public class PickUp : MonoBehaviour {
	private GameObject player;
	// Use this for initialization
	void Start () {
		player = GameObject.Find("Player");
	}
	private void OnTriggerEnter(Collider col) {
		 if(col.gameObject == player) {
			 Inventory inv = player.GetComponent<Inventory>();
			 inv.inventory += 1;
			 Destroy(gameObject);
		 }
	}
}
