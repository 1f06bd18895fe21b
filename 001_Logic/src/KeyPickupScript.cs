/*
 * A key pickup with a 2-unit grab distance that passes itself to PlayerLogic.PickupKey and always
 * returns true, so OnPickedUp is raised.
 */
using UnityEngine;

public class KeyPickupScript : IPickupScript
{
    void Awake()
    {
        grabDistance = 2f;
    }

    #region IPickupScript implementation

    public override bool OnPickup()
    {
        StageScript.Instance.PlayerLogic.PickupKey( this );
        return true;
    }

    #endregion
}
