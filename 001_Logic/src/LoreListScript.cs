/*
 * Builds a scrolling list of lore buttons and opens the detail panel for an entry when it is
 * clicked. Awake creates the buttons and greys out and relabels the locked ones. Each button is
 * named with its index so that the click handler can parse it back. Awake then lays out the grid
 * and hooks up the scrollbar. When the keyboard or gamepad selection moves, the view is re-centred
 * so the selected row stays near the middle.
 */
using Logic.Lore;
using Lorrevia.Utils;
using UnityEngine;

public class LoreListScript : MonoBehaviour
{
	
	public GameObject LoreButtonPrefab;
	public string LoreMenuName;
	public string ScrollbarTag = string.Empty;
	
	private UISlider scrollbar;
	public UIScrollView ScrollView;
	private UIGrid grid;
	/// <summary>
	/// Both are computed on the first selection change; -1 means not yet known.
	/// </summary>
	private int rowsPerPage = -1;
	private int centeredRow = -1;
	
	private int unlockedItems;

	private void Awake() {
		MilkUIButtonController buttonController = GetComponent<MilkUIButtonController>();
		buttonController.OnSelectionChange += ButtonOnSelectionChange;

		// Buttons whose index is below this count are treated as unlocked.
		unlockedItems = LoreManager.LoreUnlockedCount;
		
		
		// A fixed 20 entries are built.
		for (int i = 0; i < 20; i++) {
			GameObject loreButton = Instantiate(LoreButtonPrefab) as GameObject;
			UILabel tempLabel = loreButton.GetComponentInChildren<UILabel>();
			Lore lore = LoreManager.GetLore(i); 
			if (i < unlockedItems) {
				tempLabel.text = GameMath.IntToString(i + 1, "00") + " - " + Localization.Get(lore.TitleId);
			} else {
				// The [707070] prefix is NGUI colour markup that draws locked rows in grey.
				tempLabel.text = "[707070]" + GameMath.IntToString(i + 1, "00") + " - " + Localization.Get("PerkLocked");
			}
			
			// This index name, such as 07 for the D2 format, is what OnClick parses back.
			loreButton.name = GameMath.IntToString(i, "D2");
			
			UIButton tmpButton = loreButton.GetComponent<UIButton>();
			UIEventListener.Get(loreButton).onClick += OnClick;
			
			// Parenting under the scroll view makes each button a grid child, so Reposition lays
			// them out in index order.
			loreButton.transform.parent = ScrollView.transform;
			
			MilkUIButtonKeys keyMapper = loreButton.AddComponent<MilkUIButtonKeys>();
			keyMapper.SelectOnHover = false;
		}
		
		grid = ScrollView.GetComponent<UIGrid>();
		grid.Reposition();
		
		MilkUIAutoButtonKeys autoButtonKeys = GetComponentInChildren<MilkUIAutoButtonKeys>();
		autoButtonKeys.enabled = true;
		
		GameObject child = SceneUtils.GetChildWithSuffix(gameObject, ScrollbarTag);
		if (child) {
			scrollbar = child.GetComponentInChildren<UISlider>();
		}
		
		// If no child has the tag suffix, null is assigned and the view runs without a scrollbar.
		ScrollView.verticalScrollBar = scrollbar;
	}

	private void OnClick(GameObject button) {
		int loreId = int.Parse(button.name);
		
		if (loreId < unlockedItems) {
			Lore lore = LoreManager.GetLore(loreId);
			GameObject loreMenu = PanelManager.Instance.Push(LoreMenuName);
			
			if (lore != null && loreMenu != null) loreMenu.GetComponent<LoreScript>().Init(lore);
		} else {
			PanelManager.Instance.ShowMessageBox(Localization.Get("PerkLocked"), Localization.Get("PerkLockedDesc"));
		}
	}

	/// <summary>
	/// Finds the selection's row and scrolls only when it strays more than half a page from the
	/// tracked centred row. E.g. with a 300-high panel and 50-high cells, rowsPerPage is 6 and
	/// rowsCenter is 3; selecting row 7 while row 3 is centred gives moveIndex 4, which is reduced
	/// to 1, so row 4 becomes centred.
	/// </summary>
	private void ButtonOnSelectionChange(GameObject previous, GameObject selection) {
		UICenterOnChild centerOnChild = ScrollView.GetComponent<UICenterOnChild>();
		if (centerOnChild == null) return;
	   	
		int totalChilds = grid.transform.childCount;
		if (rowsPerPage < 0) rowsPerPage = Mathf.RoundToInt(ScrollView.panel.height / grid.cellHeight);

		int rowsCenter = Mathf.FloorToInt(rowsPerPage  / 2f);

		if (centeredRow < 0) {
			centeredRow = rowsCenter;
		}

		float height = totalChilds * grid.cellHeight;
		// Rows go down in negative y, so this gives the distance from the top; e.g. y -100 with
		// 50-high cells gives 125, which over 20 rows (height 1000) is 0.125 and so row 2.
		float offset = grid.cellHeight * 0.5f - selection.transform.localPosition.y;
		offset = Mathf.Clamp01(offset / height);
		int row = Mathf.FloorToInt(offset * totalChilds);

		int moveIndex = row - centeredRow;
		if (moveIndex > rowsCenter) {
			moveIndex -= rowsCenter;
		} else if (moveIndex < -rowsCenter) {
			moveIndex += rowsCenter;
		} else {
			moveIndex = 0;
		}

		
		if (moveIndex != 0) {
			centeredRow += moveIndex;
			// The row is turned into a child index by multiplying by the items per line when the
			// grid has several columns.
			centerOnChild.CenterOn(ScrollView.transform.GetChild(centeredRow * (grid.maxPerLine > 1 ? grid.maxPerLine : 1)));
		}
	}

	private void Start() {
		// The first button starts selected and the view resets to the top, so navigation begins at
		// entry 01.
		ScrollView.transform.GetChild(0).GetComponent<MilkUIButtonKeys>().startsSelected = true;
		UICamera.selectedObject = ScrollView.transform.GetChild(0).gameObject;
		ScrollView.ResetPosition();
	}

	public void BackButtonClick() {
		PanelManager.Instance.Pop();
	}
}
