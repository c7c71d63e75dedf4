/*
 * Static float helpers for moving values toward targets over frame time, loose comparison, random
 * ints, clamping and rounding to a step.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
  public class Maths {

  [NonSerialized]
  static public float EPSILON = 1e-05f;
  [NonSerialized]
  static public float PI_ON_180 = 0.017453292f;
  [NonSerialized]
  static public float TWO_PI = 6.2831855f;
  [NonSerialized]
  static public float BigNumber = 16777214;
  
  /// <summary>
  /// Moves by a fixed fSpeed*fDeltaTime toward the target without passing it; e.g. 0 toward 1 at
  /// speed 2 with dt 0.1 gives 0.2.
  /// </summary>
  public static float InterpolateNumber(float fActualValue, float fTargetValue, float fSpeed, float fDeltaTime) {
    if (fTargetValue > fActualValue)      return Mathf.Min(fActualValue + fSpeed * fDeltaTime, fTargetValue);
    else if(fTargetValue < fActualValue)  return Mathf.Max(fActualValue - fSpeed * fDeltaTime, fTargetValue);
    else                                  return fTargetValue;
  }
  
  /// <summary>
  /// The step is proportional to the remaining distance, so motion slows near the target; e.g. 0
  /// toward 10 at speed 5 with dt 0.1 gives 5, and once speed*dt reaches 1 the step is clamped to
  /// the full distance.
  /// </summary>
  public static float DeltaInterpolateTo(float fActualValue, float fTargetValue, float fDeltaTime, float fInterpSpeed ) {
  	if (fDeltaTime == 0) return fActualValue;
  	if (Mathf.Abs(fTargetValue - fActualValue) < 0.0001f)	return fTargetValue;
  
  	var fDist				= fTargetValue - fActualValue;
  	var fDeltaMove	= fInterpSpeed * fDist;
  	var fClampedDeltaMove	=	fDeltaMove * fDeltaTime;
  	var MaxMove = fDist;
  	if (fClampedDeltaMove * fClampedDeltaMove > MaxMove * MaxMove) fClampedDeltaMove = MaxMove;
  	
  	return Mathf.Abs(fClampedDeltaMove) <= 0.0001f ? fTargetValue : (fActualValue + fClampedDeltaMove);
  }

  public static bool Approximately(float a, float b) {
    return Mathf.Abs(a - b) < 0.1f;
  }
  
  public static int RandomInt(int iRange) {
    return UnityEngine.Random.Range(0, iRange);
  }

  public static float Clamp (float fNumber, float fMin, float fMax) {
    return Mathf.Clamp(fNumber, fMin, fMax);
  }
  
  /// <summary>
  /// Snaps to multiples of fRoundPrecision; e.g. 3.14159 with 0.01 uses factor 100, rounds 314.159
  /// to 314 and returns 3.14.
  /// </summary>
  public static float Round(float fNumber, float fRoundPrecision) {
      float fFactor = 1 / fRoundPrecision;
      return Mathf.RoundToInt(fNumber * fFactor) / fFactor;
  }
}
