using UnityEngine;

public class InventoryVisuals : MonoBehaviour {
	private Transform thisTF;
	private GameObject player;
	private Inventory inv;
	public int inventory;
	// Use this for initialization
	void Start () {
		thisTF = GetComponent<Transform>();
		player = GameObject.Find("Player");
		inv = player.GetComponent<Inventory>();
	}
	
	// Update is called once per frame
	void Update () {
		inventory = inv.inventory;
		// Shows the first inventory children and hides the rest, so counts above the child count
		// show every child.
		for(var i = 0; i < thisTF.childCount; i++) {
			thisTF.GetChild(i).gameObject.SetActive(i < inventory);
		}
	}
}
