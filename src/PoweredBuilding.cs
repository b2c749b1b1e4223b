using UnityEngine;

public class PoweredBuilding : MonoBehaviour {
	private Transform thisTF;
	public bool source;
	public bool conductor;
	public bool beingPowered;
	private bool powered;
	public int current;
	private int fed;
	Vector3[] directions;
	// Use this for initialization
	void Start () {
		thisTF = GetComponent<Transform>();
		directions = new Vector3[6];
		directions[0] =  Vector3.up;
		directions[1] =  Vector3.down;
		directions[2] =  Vector3.right;
		directions[3] =  Vector3.left;
		directions[4] =  Vector3.forward;
		directions[5] =  Vector3.back;
	}
	
	// Update is called once per frame
	void Update () {
		// Sources always emit 8; conductors pass one less to each neighbour, so power reaches 7
		// conductor steps.
		if(source == true) {
			powered = true;
			current = 8;
		}
		// Current is cleared when no neighbour fed this building last frame, so a cut line drains
		// instead of holding its value.
		if(!powered) {
			current = 0;
		}
		// && binds tighter than ||, so sources always spread and conductors only when current
		// exceeds 1.
		if(conductor == true && current > 1 || source == true) {
			foreach (Vector3 direction in directions) {
				RaycastHit hit;
				if (Physics.BoxCast(thisTF.position, Vector3.one * 0.45f, direction, out hit, thisTF.rotation, 1)) {
					PoweredBuilding hitPower = hit.transform.gameObject.GetComponent<PoweredBuilding>();
					if(hitPower) {
						hitPower.beingPowered = true;
						// Only raises a neighbour's feed, so the strongest feeder wins whatever
						// the update order.
						if(hitPower.fed < current - 1) {
							hitPower.fed = current - 1;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs after all Update calls, turning this frame's feed into powered and current for the next
	/// frame, then clearing it for a new pass.
	/// </summary>
	void LateUpdate() {
		if(!source) {
			current = fed;
		}
		fed = 0;
		if(beingPowered == true) {
			powered = true;
			CustomDebug.Draw3DCross(thisTF.position, 3f, Color.cyan);
		} else {
			powered = false;
		}
		beingPowered = false;
	}
}
