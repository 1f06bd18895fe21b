/*
 * Builds the character-select carousel. Awake sorts all classes with unlocked ones first, creates
 * a sheet per class under the scroll view, and chains the sheets for left/right key navigation. It
 * also fills the difficulty selector. Each selection change is stored and centered in the scroll
 * view, and OnEnable recenters the stored selection shortly after the panel appears. Continue maps
 * the selected child back to a class by its position, which relies on the child order matching the
 * sorted characterList, then saves the choice and starts the game.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Lorrevia.GameUtils.Mode;
using Lorrevia.Game;
using Logic.CharacterClasses;
using Logic.Mode;
using Logic.GameEvents;
using Lorrevia.Utils;

class SelectCharacterScript : MonoBehaviour
{
    public UIScrollView ScrollView;
    public MilkUISelector DifficultySelector;
    public GameObject CharacterSheetPrefab;

    /// <summary>
    /// The selected sheet: set at build time to the preselected class, then updated by every
    /// selection change.
    /// </summary>
    private GameObject selection = null;
	private List<CharacterClass> characterList;

    void Awake()
    {
        MilkUIButtonController buttonController = GetComponent<MilkUIButtonController>();
        buttonController.OnSelectionChange += ButtonOnSelectionChange;

		characterList = 
			new List<CharacterClass>(CharacterClassManager.Classes);

		int count = 0;
        MilkUIButtonKeys firstButton = null;
        MilkUIButtonKeys lastButton = null;
        // The sort must come before the sheets are created, because Continue finds the class by
        // the child's index in this same list.
        characterList.Sort(CompareClasses);
		int last = Config.GameConfig.GameConfigSection.LastCharacterIndex;
		foreach (CharacterClass characterClass in characterList)
        {
			GameObject go =
				GameObject.Instantiate(
				    CharacterSheetPrefab) as GameObject;
			go.name = "Item " + GameMath.IntToString(count++, "D2");

            CharacterSheetScript characterSheet = go.GetComponent<CharacterSheetScript>();
            if (characterSheet != null) {
				characterSheet.SetCharacter(characterClass);
            }

			go.transform.parent = ScrollView.transform;

			MilkUIButtonKeys buttonKeys = go.AddComponent<MilkUIButtonKeys>();
			buttonKeys.SelectOnHover = false;

			// Each new sheet is linked to the previous one in both directions; the ends do not
			// wrap, so the first sheet gets no left link and the last gets no right link.
			if (lastButton != null) {
				buttonKeys.selectOnLeft = lastButton;
				lastButton.selectOnRight = buttonKeys;
			} else {
				firstButton = buttonKeys;
			}

			// Normal builds preselect the last-played class from config, and demos preselect the
			// class with Index 0. If no class matches, nothing starts selected and selection stays
			// null.
			if (!GameInit.Instance.IsDemo) {
				if (characterClass.Index == last) {
					buttonKeys.startsSelected = true;
					selection = go;
				}
			} else {
				if (characterClass.Index == 0) {
					buttonKeys.startsSelected = true;
					selection = go;
				}
			}

			lastButton = buttonKeys;
        }

		DifficultySelector.Options.Add(Localization.Get("DIFFICULTY_EASY"));
		DifficultySelector.Options.Add(Localization.Get("DIFFICULTY_NORMAL"));
        // Demos offer only the first two difficulties and always start on the first. Otherwise the
        // last difficulty is restored with its enum value used as the option index, so the option
        // order must match the GameDifficulty values.
        if (!GameInit.Instance.IsDemo)
        {
			DifficultySelector.Options.Add(Localization.Get("DIFFICULTY_HARD"));
			DifficultySelector.Options.Add(Localization.Get("DIFFICULTY_ENDLESS"));

			DifficultySelector.CurrentOptionIndex = (int)Config.GameConfig.GameConfigSection.LastDifficulty;
		}
        else
        {
			DifficultySelector.CurrentOptionIndex = 0;
        }

		// The grid is repositioned once, after every sheet has been parented.
		UIGrid grid = ScrollView.GetComponentInChildren<UIGrid>();
		grid.Reposition();
    }

    void OnEnable()
    {
        if (selection != null)
        {
            StartCoroutine(Coroutines.DelayTask(0.05f, DoZoom));
        }
    }

    /// <summary>
    /// Calls the selection handler with no previous object, which recenters the stored selection.
    /// </summary>
    private void DoZoom()
    {
        ButtonOnSelectionChange(null, selection);
    }

    /// <summary>
    /// Unlocked classes sort before locked ones, and within each group by ascending Index. Locked
    /// Index 0 against unlocked Index 3 gives true.CompareTo(false), which is positive, so the
    /// unlocked class comes first.
    /// </summary>
    private int CompareClasses(CharacterClass c1, CharacterClass c2)
    {
        bool unlocked1 = UnlockManager.Instance.IsUnlocked(c1.Id);
        bool unlocked2 = UnlockManager.Instance.IsUnlocked(c2.Id);

        if (unlocked1 != unlocked2)
        {
            return unlocked2.CompareTo(unlocked1);
        }
        else
        {
            return c1.Index.CompareTo(c2.Index);
        }
    }

    private void ButtonOnSelectionChange(GameObject previous, GameObject selection)
    {
        this.selection = selection;
        ScrollView.GetComponent<UICenterOnChild>().CenterOn(selection.transform);
    }

	public void Continue()
	{
        // Finds the selected sheet's position among the scroll view's children; that position is
        // the index into characterList.
        int index = -1;
        for (int i = 0; i < ScrollView.transform.childCount; i++)
        {
            if (ScrollView.transform.GetChild(i).gameObject == selection)
            {
                index = i;
            }
        }

        CharacterClass characterClass = characterList[index];
        // Continuing on a locked class does nothing.
        if (UnlockManager.Instance.IsUnlocked(characterClass.Id))
        {
			GameDifficulty difficulty = (GameDifficulty)DifficultySelector.CurrentOptionIndex;
			// Since && binds tighter than ||, this passes for any difficulty other than Hard and
			// Endless. Hard or Endless pass only once the class has at least one Normal win; Hard
			// with zero wins falls to the HardLocked message.
			if(difficulty != GameDifficulty.Hard && 
				difficulty != GameDifficulty.Endless ||
				GameStats.GetGamesWon(characterClass, GameDifficulty.Normal) > 0) {

				// The choice is saved before the game starts, so this panel restores it next time
				// it opens.
				Config.GameConfig.GameConfigSection.LastCharacterIndex = characterClass.Index;
				Config.GameConfig.GameConfigSection.LastDifficulty = difficulty;
				Config.GameConfig.SaveConfig();

				// The class and difficulty are written into the current setup, cast to
				// ArcadeGameSetup, before StartGame and PrepareNextRound.
				ArcadeGameSetup gameSetup = GameManager.CurrentSetup as ArcadeGameSetup;
				
				gameSetup.CharacterClass = characterClass;
				gameSetup.Difficulty = difficulty;

				GameManager.StartGame();
				GameManager.PrepareNextRound();
				PanelManager.Instance.Push("UI/Menu/StageLoader");
			} else if(difficulty == GameDifficulty.Hard) {
				PanelManager.Instance.ShowMessageBox(
				    Localization.Get("Locked"), Localization.Get("HardLocked"));
			} else {
				PanelManager.Instance.ShowMessageBox(
				    Localization.Get("Locked"), Localization.Get("EndlessLocked"));
			}
        }
	}

    public void BackButtonClick()
    {
        PanelManager.Instance.Pop();
    }
}
