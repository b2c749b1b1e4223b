using UnityEngine;

public class StripParent : MonoBehaviour {
	private PoweredBuilding building;
	// Use this for initialization
	void Start () {
		// Removes itself unless some parent has a PoweredBuilding, and is disabled at once as the
		// removal waits for the frame's end, so Update can always read building.
		if(!GetComponentInParent<PoweredBuilding>()) {
			Destroy(gameObject);
			enabled = false;
		} else {
			building = GetComponentInParent<PoweredBuilding>();
		}
	}
	
	void Update () {
		Object[] childMeshRenderers = GetComponentsInChildren(typeof(MeshRenderer));

		foreach(MeshRenderer childMeshRenderer in childMeshRenderers) {
			// Alpha is 0.2 per unit of current; current 5 or more gives full opacity.
			childMeshRenderer.material.SetColor("_Color", new Color(66f/255, 225f/255, 1, 0.2f * building.current));
		}
	}
}
