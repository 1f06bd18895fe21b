using UnityEngine;
using System;
using Lorrevia.Utils;

/// <summary>
/// Fires OnPickedUp once the player comes within grabDistance and the subclass accepts the pickup.
/// </summary>
public abstract class IPickupScript : MonoBehaviour
{
    public event Action<IPickupScript> OnPickedUp;

    private bool allowPickup;
    protected bool AllowPickup
    {
        get { return allowPickup; }
    }

    protected float grabDistance = GameGlobals.PickupGrabDistance;

    
    public virtual void FixedUpdate()
    {
        // Make sure stageScript exists and that the player is not empty
        if( StageScript.Instance == null || StageScript.Instance.Player == null ) return;
        if( StageScript.Instance.State != StageScript.StageState.Playing ) return;

        // Get the distance to the player
        Vector3 playerPos = StageScript.Instance.Player.transform.position + new Vector3(0,0.9f,0);
        Vector3 dir = playerPos - transform.position;

        // To range to possibly grab
        float distSqr = dir.sqrMagnitude;
        // Moving out of range arms the pickup again, so a pickup that starts in range waits until
        // the player leaves and returns.
        if( distSqr > grabDistance*grabDistance )
        {
            allowPickup = true;
        }
        else if( allowPickup )
        {
            // Grab the thing, because it is in grab range

            allowPickup = false;

            // See if an actual action is performed
            // Might not, because some pickups can be ignored
            if( OnPickup() )
            {
                if( OnPickedUp != null )
                {
                    OnPickedUp( this );
                }
            }
        }
    }

    /// <summary>
    /// Return false to ignore the pickup, in which case no event fires.
    /// </summary>
    public abstract bool OnPickup();
}
