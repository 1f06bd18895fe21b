using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes the code loads by name, each built from the real classes as the scene would hold them.
/// </summary>
public static class Scenes
{
	// The boot scene's name is not in the code; nothing loads it by name.
	public const string First = "Init";

	public const string HudPanel = "UI/Hud/Hud";

	private static readonly List<GameObject> roots = new List<GameObject>();

	public static void Register()
	{
		Register(First, BuildInit);
		Register("MainMenu", BuildMainMenu);
		Register("Stage", BuildStage);
		Register("LoadNextLevel", BuildLoadNextLevel);
		Register("Credits", BuildCredits);
	}

	// As a scene loads, every object's fields are set before the first Awake: roots are built inactive, then woken in order.
	private static void Register(string name, Action build)
	{
		EngineLoop.RegisterScene(name, () =>
		{
			build();
			foreach (GameObject root in roots)
			{
				root.SetActive(true);
			}
			roots.Clear();
		});
	}

	private static void BuildInit()
	{
		// GameInit keeps itself across loads, so the script that leaves the scene sits on its own object.
		Root("GameInit").AddComponent<GameInit>();
		Root("GameInitScript").AddComponent<GameInitScript>().NextScene = "MainMenu";
	}

	private static void BuildMainMenu()
	{
		GameObject root = UIRoot();
		root.AddComponent<PanelManager>();
		root.AddComponent<MenuScreenScript>();
		Root("Jukebox").AddComponent<JukeboxScript>();
	}

	private static void BuildStage()
	{
		// The lights and sky that RoomAmbience finds under the stage.
		GameObject stage = Root("Stage");
		Child(stage, "Sunlight").AddComponent<Light>();
		Child(stage, "SunlightWeapons").AddComponent<Light>();
		GameObject sky = Child(stage, "SkyboxItems");
		Child(sky, "Clouds");
		Child(sky, "SkyboxMesh");
		stage.AddComponent<StageScript>();
		Root("GameObjectPool").AddComponent<GameObjectPool>();
		UIRoot().AddComponent<PanelManager>().StartPanel = HudPanel;
		Root("Jukebox").AddComponent<JukeboxScript>();
	}

	private static void BuildLoadNextLevel()
	{
		Root("LoadNextLevel").AddComponent<LoadNextLevelScript>();
	}

	private static void BuildCredits()
	{
		GameObject root = UIRoot();
		GameObject fade = Child(root, "MenuFade");
		fade.AddComponent<UIWidget>();
		fade.AddComponent<MenuFade>().BlendCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

		GameObject panel = Child(root, "Credits");
		panel.AddComponent<UIPanel>();
		UILabel label = Child(panel, "Label").AddComponent<UILabel>();
		label.text = "CreditsTeam\n\nCreditsProgramming\nCreditsGameDesign\nCreditsLevelDesign\nCreditsSound\nCreditsMusic\n[BEGIN_PC_TRANSLATIONS]\nCreditsEnglishTranslation\n[END_PC_TRANSLATIONS]\nCreditsSpecialThanks";
		TweenPosition roll = label.gameObject.AddComponent<TweenPosition>();
		roll.duration = 10f;
		roll.to = new Vector3(0f, 1200f, 0f);
		CreditsScript credits = panel.AddComponent<CreditsScript>();
		credits.label = label;
		// B clicks Back, as on the game's panels.
		EventDelegate.Add(Child(panel, "Back").AddComponent<UIButton>().onClick, credits.BackButtonClick);
		panel.AddComponent<MilkUIButtonController>().ButtonActions = new List<MilkUIButtonController.ButtonData> { new MilkUIButtonController.ButtonData(Lorrevia.Input.InputManager.MenuInputCodes.Cancel, "Back") };
	}

	private static GameObject UIRoot()
	{
		GameObject root = Root("UI Root");
		root.AddComponent<UIRoot>();
		root.AddComponent<Camera>();
		root.AddComponent<UICamera>();
		return root;
	}

	private static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	private static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}
}
