/*
 * Unlock gallery. Awake adds an icon for each non-hidden unlockable, lays them out with the grid,
 * and wires each icon's up, down, left and right links so key navigation wraps around. Start
 * preselects the first icon. On each selection change, the scroll view is recentered on a new row
 * only once the selection strays far enough from the centered row. Pressing or selecting an icon
 * shows it in the card preview. rowsPerPage and centeredRow are computed on the first selection
 * change and kept afterwards.
 */
using UnityEngine;
using Lorrevia.Utils;

class UnlockPanelScript : MonoBehaviour
{
    public UIScrollView ScrollView;
    public CardScript CardPreview;
    public GameObject CardIconPrefab;

    public string ScrollbarTag = string.Empty;

    private UISlider scrollbar;
    private UIGrid grid;

    /// <summary>
    /// Both start at -1, meaning not yet computed.
    /// </summary>
    private int rowsPerPage = -1;
    private int centeredRow = -1;

    void Awake()
    {
        MilkUIButtonController buttonController = GetComponent<MilkUIButtonController>();
        buttonController.OnSelectionChange += ButtonOnSelectionChange;

        foreach (UnlockManager.UnlockItem ui in UnlockManager.Instance.UnlockItemList)
        {
            if (ui.IsHidden)
            {
                continue;
            }

            GameObject go = NGUITools.AddChild(ScrollView.gameObject, CardIconPrefab);
            go.GetComponent<UnlockIconScript>().SetItem(ui, this);
            go.name = ui.Id;

            MilkUIButtonKeys buttonKeys = go.AddComponent<MilkUIButtonKeys>();
            buttonKeys.SelectOnHover = false;
        }

        grid = ScrollView.GetComponent<UIGrid>();
        grid.Reposition();

        // A maxPerLine of 0 is treated as one column, so the divisions below never divide by zero.
        int columns = grid.maxPerLine;
        if (columns == 0)
        {
            columns = 1;
        }

        // Ceiling division: 10 icons in 4 columns give (10 + 3) / 4 = 3 rows.
        int totalRows = (ScrollView.transform.childCount + (columns - 1)) / columns;

        for (int i = 0; i < ScrollView.transform.childCount; i++)
        {
            Transform item = ScrollView.transform.GetChild(i);

            int x = i % columns;
            int y = i / columns;

            int left, right, up, down;

            // Left and right follow the flat child order and wrap at the ends: left from the first
            // icon goes to the last, and right from the last goes to the first.
            if (i == 0)
            {
                left = ScrollView.transform.childCount - 1;
            }
            else
            {
                left = i - 1;
            }

            // Up from the top row jumps to the same column in the bottom row, and down from the
            // bottom row to the top. With 10 icons in 4 columns, i = 1 gives up = 1 + 2 * 4 = 9; i
            // = 3 gives 11, past the end.
            if(y == 0)
            {
                up = i + (totalRows - 1) * columns;
            }
            else
            {
                up = i - columns;
            }

            if(y == totalRows - 1)
            {
                down = i - (totalRows - 1) * columns;
            }
            else
            {
                down = i + columns;
            }

            if(i == ScrollView.transform.childCount - 1)
            {
                right = 0;
            }
            else
            {
                right = i + 1;
            }

            // Clamping keeps each link on an existing child when the last row is short; the up
            // link of 11 above becomes 9, the last icon.
            left = Mathf.Clamp(left, 0, ScrollView.transform.childCount - 1);
            right = Mathf.Clamp(right, 0, ScrollView.transform.childCount - 1);
            up = Mathf.Clamp(up, 0, ScrollView.transform.childCount - 1);
            down = Mathf.Clamp(down, 0, ScrollView.transform.childCount - 1);

            MilkUIButtonKeys buttonKeys = item.GetComponent<MilkUIButtonKeys>();
            buttonKeys.selectOnLeft = ScrollView.transform.GetChild(left).GetComponent<MilkUIButtonKeys>();
            buttonKeys.selectOnRight = ScrollView.transform.GetChild(right).GetComponent<MilkUIButtonKeys>();
            buttonKeys.selectOnUp = ScrollView.transform.GetChild(up).GetComponent<MilkUIButtonKeys>();
            buttonKeys.selectOnDown = ScrollView.transform.GetChild(down).GetComponent<MilkUIButtonKeys>();
        }

        GameObject scrollbarHolder = SceneUtils.GetChildWithSuffix(gameObject, ScrollbarTag);

        if (scrollbarHolder)
        {
            scrollbar = scrollbarHolder.GetComponentInChildren<UISlider>();
        }

        // The scrollbar stays null when no child matches ScrollbarTag, and that null is assigned
        // to the scroll view.
        ScrollView.verticalScrollBar = scrollbar;
    }

    void Start()
    {
        // Start needs at least one icon. The first is both marked to start selected and made the
        // current UI selection.
        ScrollView.transform.GetChild(0)
           .GetComponent<MilkUIButtonKeys>().startsSelected = true;
        UICamera.selectedObject = ScrollView.transform.GetChild(0).gameObject;

        ScrollView.ResetPosition();
    }

    private void ButtonOnSelectionChange(GameObject previous, GameObject selection)
    {
        UICenterOnChild center = ScrollView.GetComponent<UICenterOnChild>();

        if(center == null)
        {
            return;
        }

        int childCount = grid.transform.childCount;
        if(rowsPerPage < 0)
        {
            // Rows per page comes from the panel height, computed once: height 400 with 100-high
            // cells gives 4, so initialRow is 2.
            rowsPerPage = Mathf.RoundToInt(ScrollView.panel.height / grid.cellHeight);
        }

        int initialRow = Mathf.FloorToInt(rowsPerPage / 2.0f);

        if(centeredRow < 0)
        {
            centeredRow = initialRow;
        }

        // The selection's vertical offset becomes a fraction of childCount * cellHeight and then a
        // row via childCount. With cells 100 high, 12 children and local y -250: 50 + 250 = 300,
        // 300 / 1200 = 0.25, and floor(0.25 * 12) = 3.
        float contentsHeight = childCount * grid.cellHeight;
        float selectionY = grid.cellHeight * 0.5f - selection.transform.localPosition.y;

        selectionY = Mathf.Clamp01(selectionY / contentsHeight);

        int selectedRow = Mathf.FloorToInt(selectionY * childCount);

        // The view moves only when the selection is more than initialRow rows from the centered
        // row, and only by the excess. With initialRow 2, centered row 2 and selected row 5,
        // offset 3 becomes 1 and centeredRow becomes 3.
        int offset = selectedRow - centeredRow;

        if(offset > initialRow)
        {
            offset -= initialRow;
        }
        else if(offset < -initialRow)
        {
            offset += initialRow;
        }
        else
        {
            offset = 0;
        }

        if(offset != 0)
        {
            centeredRow += offset;

            // Centers on the first child of the new centered row; with maxPerLine 0 or 1, each row
            // is a single child.
            center.CenterOn(
                ScrollView.transform.GetChild(centeredRow * (grid.maxPerLine > 1 ? grid.maxPerLine : 1)));
        }
    }

    public void IconPressed(UnlockManager.UnlockItem ui)
    {
        CardPreview.SetItem(ui);
    }

    public void BackButtonClick()
    {
        PanelManager.Instance.Pop();
    }
}
