/*
 * Spawns one pickup as a child 0.6 units above this object after about a second of charging while
 * its PoweredBuilding has current above zero, then waits until that pickup is gone.
 */
using UnityEngine;

public class BlockFarm: MonoBehaviour {
	private Transform thisTF;
	private PoweredBuilding building;
	public GameObject pickup;
	private GameObject currentPickup;
	private float charge;
	private float blocksPerSecond = 1;
	// Use this for initialization
	void Start () {
		thisTF = GetComponent<Transform>();
		building = GetComponent<PoweredBuilding>();
	}
	
	// Update is called once per frame
	void Update () {
		if(building.current > 0 && !currentPickup) {
			charge += Time.deltaTime * blocksPerSecond;
			if(charge >= 1) {
				currentPickup = Instantiate(pickup, thisTF.position + Vector3.up * 0.6f, thisTF.rotation, thisTF);
				charge = 0;
			}
		}
	}
}
