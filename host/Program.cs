using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The start: plays the engine player's part. Boots the first scene, then reads gamepad commands from
/// standard input, one a line, and after each prints the log since the last one and the screen.
/// </summary>
public static class Program
{
	private const int FramesAfterPress = 10;
	private const int BootFrames = 600;

	private static readonly Dictionary<string, GamePadButton> buttons = new Dictionary<string, GamePadButton>(StringComparer.OrdinalIgnoreCase)
	{
		{ "A", GamePadButton.A }, { "B", GamePadButton.B }, { "X", GamePadButton.X }, { "Y", GamePadButton.Y },
		{ "L", GamePadButton.L }, { "R", GamePadButton.R }, { "ZL", GamePadButton.ZL }, { "ZR", GamePadButton.ZR },
		{ "Start", GamePadButton.Plus }, { "Select", GamePadButton.Minus },
		{ "Up", GamePadButton.Up }, { "Down", GamePadButton.Down }, { "Left", GamePadButton.Left }, { "Right", GamePadButton.Right },
		{ "LStickPress", GamePadButton.StickL }, { "RStickPress", GamePadButton.StickR },
	};

	private static TextWriter output;
	private static StringWriter log;
	private static float lastPrint;
	private static float lastMusic;

	public static int Main(string[] args)
	{
		// Saved data stays in one folder between runs, so a restart keeps settings: --save DIR, or beside the program.
		int save = Array.IndexOf(args, "--save");
		EngineLoop.PersistentDataPath = Path.GetFullPath(save >= 0 && save + 1 < args.Length ? args[save + 1] : Path.Combine(AppContext.BaseDirectory, "save"));

		output = Console.Out;
		log = new StringWriter();
		Console.SetOut(log);

		Scenes.Register();
		EngineLoop.LoadScene(Scenes.First);
		Boot();
		Print("boot");

		string line;
		while (!EngineLoop.QuitRequested && (line = Console.In.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
			{
				break;
			}
			Print(line);
		}
		output.Flush();
		return 0;
	}

	// Frames until the main menu shows its first panel and the fade ends.
	private static void Boot()
	{
		for (int i = 0; i < BootFrames; i++)
		{
			EngineLoop.Frame();
			if (Application.loadedLevelName == "MainMenu" && PanelManager.Instance != null && PanelManager.Instance.CurrentPanel != null && !PanelManager.Instance.IsFading)
			{
				return;
			}
		}
	}

	// One command; false ends the run.
	private static bool Run(string[] words)
	{
		string command = words[0].ToLowerInvariant();
		GamePadButton button;
		if (command == "quit")
		{
			return false;
		}
		if (command == "wait" && words.Length == 2 && int.TryParse(words[1], out int frames))
		{
			EngineLoop.Frames(frames);
		}
		else if ((command == "hold" || command == "release") && words.Length == 2 && buttons.TryGetValue(words[1], out button))
		{
			if (command == "hold")
			{
				WiiUGamePad.Press(button);
			}
			else
			{
				WiiUGamePad.Release(button);
			}
			EngineLoop.Frame();
		}
		else if ((command == "lstick" || command == "rstick") && words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y))
		{
			if (command == "lstick")
			{
				WiiUGamePad.SetLeftStick(new Vector2(x, y));
			}
			else
			{
				WiiUGamePad.SetRightStick(new Vector2(x, y));
			}
			EngineLoop.Frame();
		}
		else if (command == "network" && words.Length == 1)
		{
			NetworkCommand.Run();
		}
		else if (words.Length == 1 && buttons.TryGetValue(command, out button))
		{
			WiiUGamePad.Tap(button);
			EngineLoop.Frames(FramesAfterPress);
		}
		else
		{
			Console.WriteLine("Unknown command: " + string.Join(" ", words) + " (buttons: " + string.Join(" ", buttons.Keys) + "; hold X, release X, lstick x y, rstick x y, wait N, network, quit)");
		}
		return true;
	}

	// The log since the last command, then the screen: the open panels and every visible label's text.
	private static void Print(string command)
	{
		StringBuilder text = new StringBuilder();
		text.Append("> ").Append(command).Append("  [scene ").Append(Application.loadedLevelName).Append(", frame ").Append(Time.frameCount).AppendLine("]");
		text.Append(log.ToString());
		log.GetStringBuilder().Clear();

		text.Append("panels:");
		if (PanelManager.Instance != null)
		{
			foreach (UIPanel panel in PanelManager.Instance.GetComponentsInChildren<UIPanel>(true))
			{
				if (panel.transform.parent == PanelManager.Instance.transform)
				{
					text.Append(" [").Append(panel.name).Append(panel.gameObject.activeSelf ? "" : " (hidden)").Append(']');
				}
			}
		}
		text.AppendLine();
		// The 3D view in a line: where the main camera stands and looks, and the stage's room.
		Camera view = Camera.main;
		if (view != null && view.gameObject.activeInHierarchy)
		{
			Vector3 at = view.transform.position;
			text.AppendFormat("view: at ({0:0}, {1:0}, {2:0}) heading {3:0}", at.x, at.y, at.z, view.transform.eulerAngles.y);
			if (StageScript.HasInstance && StageScript.Instance.IsPlaying)
			{
				RoomScript room = StageScript.Instance.CurrentRoom;
				text.Append(", room ").Append(room != null ? room.name + " (" + room.RoomState + ")" : "none").Append(", enemies ").Append(StageScript.Instance.EnemiesAlive.Count);
				// Each enemy of the fight: where it stands, how far from the player on the ground, its move and state.
				foreach (GameObject enemy in StageScript.Instance.EnemiesAlive)
				{
					EnemyBehaviour e = enemy.GetComponent<EnemyBehaviour>();
					Vector3 d = enemy.transform.position - StageScript.Instance.Player.transform.position;
					text.AppendLine().AppendFormat("  enemy {0} at ({1:0.0}, {2:0.0}, {3:0.0}), {4:0.0} away, {5}", e.Id, enemy.transform.position.x, enemy.transform.position.y, enemy.transform.position.z, new Vector2(d.x, d.z).magnitude, e.CurrentMove != null ? e.CurrentMove.GetType().Name + " " + e.CurrentMove.MoveState : "no move");
				}
			}
			text.AppendLine();
		}
		// The GamePad's motor, when it ran since the last command.
		if (WiiUGamePad.VibratingUntil > lastPrint)
		{
			text.AppendLine("rumble");
		}
		lastPrint = Time.realtimeSinceStartup;
		// The music's volume (its two channels together), when it changed since the last command.
		if (JukeboxScript.Instance != null)
		{
			float music = 0f;
			foreach (AudioSource channel in JukeboxScript.Instance.GetComponentsInChildren<AudioSource>())
			{
				music += channel.volume;
			}
			if (Mathf.Abs(music - lastMusic) >= 0.005f)
			{
				text.AppendFormat("music: volume {0:0.00}", music).AppendLine();
				lastMusic = music;
			}
		}
		// The selected button's labels are marked with '>'; colour codes are what the font draws, not text.
		GameObject selected = UICamera.selectedObject;
		foreach (UIRoot root in UIRoot.list.ToArray())
		{
			foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
			{
				if (label.enabled && label.finalAlpha > 0.01f && !string.IsNullOrEmpty(label.text))
				{
					text.Append(selected != null && label.transform.IsChildOf(selected.transform) ? "  > " : "  | ").AppendLine(Regex.Replace(label.text, @"\[[0-9a-fA-F]{6}\]|\[-\]", "").Replace("\n", " / "));
				}
			}
		}
		output.Write(text.ToString());
		output.Flush();
	}
}
