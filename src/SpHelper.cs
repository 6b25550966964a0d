/*
 * Float division that returns zero, not infinity or NaN, when the divisor is zero.
 */
using UnityEngine;

public static class SpHelper {


	public static float Divide(float a, float b) {
		if(b == 0) return 0;
		return a / b;
	}


}
