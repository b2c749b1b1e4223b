/*
 * Casts a ray along this object's forward axis each frame; on a layer-9 hit the player can afford,
 * it shows the selected type's preview at the adjacent grid cell, and on Fire1 places the building
 * there if a rotated box finds no objects and the cell lies within 5 units of the player. The
 * per-type arrays are indexed by buildType, which Change cycles from 0 to buildMax.
 */
using UnityEngine;

public class Placement : MonoBehaviour {
	private Transform thisTF;
	private Transform playerTF;
	private Inventory inv;
	private Transform placingHelper;
	public LayerMask objects;

	public GameObject[] buildings;
	public GameObject[] previews;
	public float[] zCheckOffsets;
	public float[] yCheckOffsets;
	public Vector3[] checkBoxes;
	public int[] costs;

	public int buildType;
	public int buildMax;
	private GameObject preview;
	
	// Use this for initialization
	void Start () {
		thisTF = GetComponent<Transform>();
		playerTF = GameObject.Find("Player").transform;
		inv = playerTF.gameObject.GetComponent<Inventory>();
		placingHelper = GameObject.Find("Placement Helper").GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetButtonDown("Change")) {
			buildType += 1;
			if(buildType > buildMax) {
				buildType = 0;
			}
		}


		if(preview) {
			Destroy(preview);
		}

		RaycastHit hit;

		if (Physics.Raycast(thisTF.position, thisTF.forward, out hit) && inv.inventory >= costs[buildType] && hit.transform.gameObject.layer == 9) {
			// Half a unit along the normal steps into the neighbouring cell; e.g. a top-face hit
			// at (2.2, 1, 3.4) gives (2.2, 1.5, 3.4), floors to (2, 1, 3), and centers at (2.5,
			// 1.5, 3.5).
			Vector3 buildSpot = CustomMath.RoundCustom(hit.point + hit.normal * 0.5f) + Vector3.one * 0.5f;
			preview = Instantiate(previews[buildType], buildSpot, placingHelper.rotation);
		}
		
		

		if(Input.GetButtonDown("Fire1") && Physics.Raycast(thisTF.position, thisTF.forward, out hit) && inv.inventory >= costs[buildType] && hit.transform.gameObject.layer == 9){
			Vector3 buildSpot = CustomMath.RoundCustom(hit.point + hit.normal * 0.5f) + Vector3.one * 0.5f;

			CustomDebug.Draw3DCross(buildSpot, 1f, Color.green);

			if (!Physics.CheckBox(buildSpot + placingHelper.forward * zCheckOffsets[buildType] + Vector3.up * yCheckOffsets[buildType], checkBoxes[buildType], placingHelper.rotation, objects) && Vector3.Distance(playerTF.position, buildSpot) < 5) {
				Instantiate(buildings[buildType], buildSpot, placingHelper.rotation);
				inv.inventory -= costs[buildType];
			}
		}

	}
}
