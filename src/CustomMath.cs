using UnityEngine;

public class CustomMath {
	/// <summary>
	/// Floors toward negative infinity, since the % operator keeps the sign of the dividend. For
	/// example 2.7 gives 2, -2.3 gives -3 and -2.0 gives -2.
	/// </summary>
	public static float RoundCustom(float i) {
		if (i >= 0 || i % 1 == 0) {
			return i - i % 1;
		} else {
			return i - i % 1 - 1;
		}
	}
	public static Vector3 RoundCustom(Vector3 i) {
		return new Vector3(RoundCustom(i.x), RoundCustom(i.y), RoundCustom(i.z));
	}

}
