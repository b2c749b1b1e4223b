/*
 * Moves a Rigidbody player at 5 units per second from raw axis input, turned relative to the main
 * camera's flattened axes, and keeps its vertical velocity so gravity still acts. The facing
 * marker's local position eases toward the move direction and the Poncho child looks at it. Jump
 * sets upward speed 8 only when a thin box cast down from above the model hits within 1 unit, and
 * falling below -40 returns the player to the start position.
 */
using UnityEngine;

public class PlayerCotrol : MonoBehaviour {
	private Transform thisTF;
	private Rigidbody thisRB;
	private Transform mainCameraTF;
	private Transform facingTF;
	private Transform modelTF;
	public Vector3 planarMoveVect;
	private Vector3 startPosition;

	// Use this for initialization
	void Start () {
		thisTF = GetComponent<Transform>();
		thisRB = GetComponent<Rigidbody>();
		mainCameraTF = GameObject.Find("Main Camera").GetComponent<Transform>();
		facingTF = GameObject.Find("Facing Object").GetComponent<Transform>();
		modelTF = thisTF.FindChild("Poncho");

		startPosition = thisTF.position;
	}
	
	// Update is called once per frame
	void Update () {
		float horizInput = Input.GetAxisRaw("Horizontal");
		float vertInput = Input.GetAxisRaw("Vertical");

		planarMoveVect = new Vector3(horizInput, 0, vertInput);

		// Caps diagonal input: (1, 0, 1) has length about 1.41 and is normalized, so diagonal
		// moves are no faster.
		if (planarMoveVect.magnitude > 1) {
			planarMoveVect = Vector3.Normalize(planarMoveVect);
		}

		planarMoveVect = TransferVector(planarMoveVect, mainCameraTF);

		if(!(planarMoveVect == Vector3.zero)) {
			facingTF.localPosition = Vector3.Lerp(facingTF.localPosition, planarMoveVect, 1f/10f);
		}

		modelTF.LookAt(facingTF);

		Debug.DrawLine(thisTF.position, thisTF.position + planarMoveVect, Color.red);

		thisRB.velocity = new Vector3(planarMoveVect.x * 5, thisRB.velocity.y, planarMoveVect.z * 5);

		RaycastHit hitInfo;

		if(Input.GetButtonDown("Jump") && Physics.BoxCast(modelTF.position + Vector3.up * 0.5f, new Vector3(0.49f,0.01f,0.49f), Vector3.down, out hitInfo, thisTF.rotation, 1)) {
			thisRB.velocity = new Vector3(thisRB.velocity.x, 8f, thisRB.velocity.z);
		}

		if (thisTF.position.y < -40){
			thisTF.position = startPosition;
		}
	}

	/// <summary>
	/// Zeroing y and renormalizing keeps camera tilt from shrinking movement.
	/// </summary>
	Vector3 FlatPlaneVector(Vector3 input) {
		return Vector3.Normalize(Vector3.Scale(input, new Vector3(1, 0, 1)));
	}

	Vector3 TransferVector(Vector3 input, Transform relative) {
		Vector3 flatForward = FlatPlaneVector(relative.forward);
		Debug.DrawLine(thisTF.position, thisTF.position + flatForward, Color.black);
		Vector3 flatRight = FlatPlaneVector(relative.right);

		return flatRight * input.x + flatForward * input.z;
	}
}
