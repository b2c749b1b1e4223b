using UnityEngine;

public class Inventory : MonoBehaviour {
	/// <summary>
	/// Block count held by the player; pickups add to it and placement subtracts costs.
	/// </summary>
	public int inventory;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
