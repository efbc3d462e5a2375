/*
 * Compares floats with a 0.0001 tolerance instead of exact equality.
 */
using UnityEngine;

public class GARLARIA_Math
{
	public static bool IsEqual_Float(float a, float b)
	{
		return Mathf.Abs(a - b) < 0.0001;
	}
}
