/*
 * A lore pickup that chooses its entry in Awake as the next locked lore. On pickup it unlocks that
 * entry and grants the find_all_lore award to the main player when all lore is unlocked. It then
 * passes itself to PlayerLogic.PickupLore.
 */
using UnityEngine;
using Logic.Lore;
using Lorrevia.Game.Awards;
using Lorrevia.GameUtils.Mode;

public class LorePickupScript : IPickupScript
{
    private Lore lore;

    
    public Lore Lore
    {
        get { return lore; }
    }

    void Awake()
    {
        grabDistance = 2f;
        // The entry is fixed when the pickup is created, not when it is collected.
        lore = LoreManager.GetNextLore( UnlockManager.Instance );
    }

    #region IPickupScript implementation

    public override bool OnPickup()
    {
        UnlockManager.Instance.UnlockLore( lore.Id );

        // Award and 'lore master'!
        if( UnlockManager.Instance.AllLoreUnlocked )
        {
            AwardManager.Instance.UnlockAward( GameManager.MainPlayerIndex.Value, "find_all_lore" );
        }

        StageScript.Instance.PlayerLogic.PickupLore( this );
        return true;
    }

    #endregion
}
