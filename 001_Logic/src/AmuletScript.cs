/*
 * Shows the unlocked item for an amulet id on a card; continuing resumes the stage and pops this
 * panel.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class AmuletScript : MonoBehaviour {
    public CardScript AmuletCard;
    void Awake() {
    }
	
	public void Init(string amuletId) {
		AmuletCard.SetItem(UnlockManager.Instance.GetUnlockItem(amuletId));
		AmuletCard.gameObject.SetActive(true);
	}
    
    public void OnContinueClick() {
        StageScript.Instance.Resume();
        
        PanelManager.Instance.Pop();
    }
}
