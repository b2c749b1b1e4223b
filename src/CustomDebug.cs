/*
 * Draws three debug lines along the world x, y and z axes through a point, making a 3D cross;
 * overloads add a size, a color or both, and those without a size use 0.5.
 */
using UnityEngine;

public class CustomDebug {

	/// <summary>
	/// Each line runs from half a unit before the point to half a unit past it, so it spans one
	/// unit.
	/// </summary>
	public static void Draw3DCross(Vector3 point) {
		Debug.DrawLine(point - Vector3.right * 0.5f, point + Vector3.right * 0.5f);
		Debug.DrawLine(point - Vector3.up * 0.5f, point + Vector3.up * 0.5f);
		Debug.DrawLine(point - Vector3.forward * 0.5f, point + Vector3.forward * 0.5f);
	}

	public static void Draw3DCross(Vector3 point, float size) {
		Debug.DrawLine(point - Vector3.right * size, point + Vector3.right * size);
		Debug.DrawLine(point - Vector3.up * size, point + Vector3.up * size);
		Debug.DrawLine(point - Vector3.forward * size, point + Vector3.forward * size);
	}

	public static void Draw3DCross(Vector3 point, Color color) {
		Debug.DrawLine(point - Vector3.right * 0.5f, point + Vector3.right * 0.5f, color);
		Debug.DrawLine(point - Vector3.up * 0.5f, point + Vector3.up * 0.5f, color);
		Debug.DrawLine(point - Vector3.forward * 0.5f, point + Vector3.forward * 0.5f, color);
	}

	public static void Draw3DCross(Vector3 point, float size, Color color) {
		Debug.DrawLine(point - Vector3.right * size, point + Vector3.right * size, color);
		Debug.DrawLine(point - Vector3.up * size, point + Vector3.up * size, color);
		Debug.DrawLine(point - Vector3.forward * size, point + Vector3.forward * size, color);
	}
}
