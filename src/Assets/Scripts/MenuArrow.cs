/*
 * Places an arrow midway between two points and turns it around z to point along the line between
 * them.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuArrow : MonoBehaviour {
  public Vector3 m_Max;
  public Vector3 m_Min;

  public virtual void SetMaxPosition(Vector3 Position) {
    m_Max = Position;
    SetArowPostion();
  }

  public virtual void SetMinPosition(Vector3 Position) {
    m_Min = Position;
    SetArowPostion();
  }

  /// <summary>
  /// Uses atan(dx/dy); e.g. min (0,0) and max (2,2) put the arrow at (1,1) with a z rotation of 45
  /// degrees, and local z is forced to 0.
  /// </summary>
  private void SetArowPostion() {
    var DeltaPos           = m_Max - m_Min;
    transform.position     = DeltaPos / 2 + m_Min;
    var localPosition      = transform.localPosition;
    localPosition.z        = 0;
    transform.localPosition = localPosition;
    var NewRotation        = Mathf.Atan(DeltaPos.x / DeltaPos.y);
    var Rotation           = transform.eulerAngles;
    Rotation.z             = NewRotation * Mathf.Rad2Deg;
    transform.eulerAngles   = Rotation;
  }
}
