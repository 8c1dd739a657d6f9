/*
 * Scales each vector component by the curve's value at t; a value of 0.5 halves the vector.
 */
using UnityEngine;

public static class AnimationCurveExt
{
  public static Vector3 Evaluate(this AnimationCurve curve, float t, Vector3 other)
  {
    float x = curve.Evaluate(t) * other.x;
    float y = curve.Evaluate(t) * other.y;
    float z = curve.Evaluate(t) * other.z;
    return new Vector3(x, y, z);
  }
}
