/*
 * Moves the object in LateUpdate by linear interpolation from where it was when MoveTo was called
 * toward the target. Movement stops once the time fraction reaches 1.
 */
using System;
using UnityEngine;

[Serializable]
public class Mover : MonoBehaviour
{
    private Vector3 CurrentTarget;
    
    private bool Active;
    
    public float MovementDuration;
    
    private float CurrentMovementPercentage;
    
    private float MovementStartTime;
    
    private float CurrentMovementDuration;
    
    private Vector3 LastPosition;

    public virtual void LateUpdate()
    {
        if (this.Active)
        {
            CurrentMovementPercentage = (Time.time - MovementStartTime) / CurrentMovementDuration;
            this.transform.position = Vector3.Lerp( LastPosition, CurrentTarget, CurrentMovementPercentage);
            // Lerp clamps the fraction, so the last frame lands exactly on the target before
            // Active clears.
            Active = CurrentMovementPercentage < 1;
         }
    }
    
    public virtual void MoveTo( Vector3 Target)
    {
        // If a move is partway along x, the new duration is scaled by the fraction of x covered;
        // e.g., halfway through a 1 s move the next one takes 0.5 s. Otherwise the full
        // MovementDuration is used.
        Active = CurrentTarget.x != LastPosition.x && this.transform.position.x != LastPosition.x;
        if (Active)
            CurrentMovementDuration = (this.transform.position.x - LastPosition.x) / (CurrentTarget.x - LastPosition.x) * CurrentMovementDuration;
        else
        {
            CurrentMovementDuration = MovementDuration;
            Active = true;
        }
        LastPosition = this.transform.position;
        MovementStartTime = Time.time;
        CurrentTarget = Target;
    }
}
