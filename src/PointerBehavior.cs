/*
 * Toggles build mode from keyboard or controller buttons, switching the Placement script, mesh
 * renderer and first child on or off together, and places this object 3 units in front of its
 * parent camera at a screen point. Mode 1 follows the mouse; mode 2 moves a stored point by the
 * alt axes.
 */
using UnityEngine;

public class PointerBehavior : MonoBehaviour {

	private Transform thisTF;
	private Transform cameraTF;
	public bool building;
	public int buildMode;
	private Placement buildScript;
	private MeshRenderer mr;
	private GameObject ps;

	private Vector2 pointerPosition;
	// Use this for initialization
	void Start () {
		thisTF = GetComponent<Transform>();
		cameraTF = thisTF.parent;
		mr = GetComponent<MeshRenderer>();
		ps = thisTF.GetChild(0).gameObject;
		buildScript = GetComponent<Placement>();
		buildScript.enabled = building;
		mr.enabled = building;
		ps.SetActive(building);
	}
	
	// Update is called once per frame
	void Update () {
		bool toggled = false;
		if(Input.GetButtonDown("Build Keyboard")) {
			building = !building;
			buildMode = 1;
			toggled = true;
		} else if(Input.GetButtonDown("Build Controller")) {
			building = !building;
			buildMode = 2;
			toggled = true;
		}
		if(toggled) {
			buildScript.enabled = building;
			mr.enabled = building;
			ps.SetActive(building);
			// Recentres the controller pointer on every toggle.
			pointerPosition = new Vector2(Screen.width/2, Screen.height/2);
		}
		// buildMode is kept when building is toggled off, so the pointer keeps tracking while
		// hidden.
		if (buildMode == 1) {
			Vector3 mousePosition = Input.mousePosition;
			thisTF.position = cameraTF.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 3));
		}
		if (buildMode == 2) {
			float altHorizInput =  Input.GetAxis("Alt Horizontal") * 4;
			float altVertInput = -Input.GetAxis("Alt Vertical") * 4;
			pointerPosition += new Vector2(altHorizInput, altVertInput);
			thisTF.position = cameraTF.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(pointerPosition.x, pointerPosition.y, 3));
		}
		

	}
}
