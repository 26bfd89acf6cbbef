// The host's part, as Unity plays it: builds the scene that the scripts look up (the scene file is not
// written; every object is a blank placeholder) and plays the game from typed lines.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// 10: Arrow prefab names; each prefab's tag is its name without "SA", so "BlackSADown" is tagged
/// "BlackDown".
/// </summary>
public static class Program {
	static readonly string[] arrows = { "BlackSADown", "BlackSALeft", "BlackSARight", "BlackSAUp", "WhiteSADown", "WhiteSALeft", "WhiteSARight", "WhiteSAUp" };
	/// <summary>
	/// State checks these screens and pop-ups in this order, so the bracketed list always prints
	/// them in this order.
	/// </summary>
	static readonly string[] shown = { "MainScreen", "HelpScreen", "GamePlayScreen", "GameOverScreen", "PopUpQuitMain", "PopUpQuitCurrent" };
	static readonly string[] labels = { "lblTime", "lblSwipe", "lblScore", "lblBestScore" };

	public static void Main() {
		Launch();
		Console.WriteLine(State());
		string line;
		// The loop ends at the end of input or once a quit has set Host.Quitting; the
		// Application.Quit that follows then returns at once instead of sending OnApplicationQuit
		// a second time.
		while (!Host.Quitting && (line = Console.ReadLine()) != null) {
			Do(line);
			Console.WriteLine(State());
		}
		Application.Quit();
	}

	/// <summary>Starts the program on the scene below.</summary>
	public static void Launch() {
		// BuildScene becomes the builder that Host runs again on every level load, so each load
		// starts from a scene built afresh.
		Host.Open(BuildScene);
	}

	static void BuildScene() {
		new GameObject("ArrowPack");
		new GameObject("Error").AddComponent<AudioSource>();
		foreach (string name in new[] { "MainScreen", "HelpScreen", "GamePlayScreen", "GameOverScreen", "SwipeStart", "FingerGeture", "PopUpQuitMain", "PopUpQuitCurrent" }) {
			new GameObject(name);
		}
		foreach (string name in labels) {
			new GameObject(name).AddComponent<UILabel>();
		}
		foreach (string name in arrows) {
			GameObject prefab = new GameObject(name) { tag = name.Replace("SA", string.Empty) };
			prefab.AddComponent<UI2DSprite>();
			prefab.AddComponent<BoxCollider>();
			// Resources.Add takes the prefab out of the open scene, so it is reachable only
			// through Resources.Load("Arrows/...").
			Resources.Add("Arrows/" + name, prefab);
		}
		GameObject game = new GameObject("Game");
		game.AddComponent<GUIManager>();
		// Typed lines that are not built-in commands go as messages to this "Game" object, so
		// GUIManager and Controller are their receivers.
		Controller controller = game.AddComponent<Controller>();
		for (int i = 1; i <= 3; i++) {
			controller.audioTwinkle.Add(new GameObject("Twinkle" + i).AddComponent<AudioSource>());
			controller.audioSAREGAMAPA.Add(new GameObject("Saregamapa" + i).AddComponent<AudioSource>());
		}
	}

	/// <summary>Plays one typed line: swipe, tap, escape, wait, or a message to the game's object.</summary>
	public static void Do(string line) {
		// Splits into at most two parts: the command and the rest of the line, which is kept as
		// one argument.
		string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		switch (words[0]) {
		case "swipe":
			int way = Array.IndexOf(new[] { "up", "down", "left", "right" }, words.Length > 1 ? words[1].Trim() : string.Empty);
			if (way < 0) {
				Console.WriteLine("swipe up|down|left|right");
				return;
			}
			Touch(TouchPhase.Began, 0, 0);
			// The end offset is picked by the index of the way, with dx from {0, 0, -100, 100} and
			// dy from {100, -100, 0, 0}. For example, "left" has index 2, so the touch goes from
			// (200, 300) to (100, 300), and each phase gets a frame of its own.
			Touch(TouchPhase.Ended, new[] { 0, 0, -100, 100 }[way], new[] { 100, -100, 0, 0 }[way]);
			break;
		case "tap":
			Touch(TouchPhase.Began, 0, 0);
			Touch(TouchPhase.Ended, 0, 0);
			break;
		case "escape":
			Input.keyDown = KeyCode.Escape;
			Host.Frame();
			break;
		case "wait":
			// A missing or unparsable number gives 0 seconds, so no frame runs.
			Host.Run(words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) ? seconds : 0);
			break;
		default:
			// For example, "FlickDirection Up" calls FlickDirection("Up") on the Game object; one
			// frame then runs so the result shows up.
			GameObject.Find("Game").SendMessage(words[0], words.Length > 1 ? words[1].Trim() : null);
			Host.Frame();
			break;
		}
	}

	static void Touch(TouchPhase phase, float x, float y) {
		// Touches are set around (200, 300) for exactly one frame; Host.Frame clears them
		// afterwards.
		Input.touches = new[] { new Touch { phase = phase, position = new Vector2(200 + x, 300 + y) } };
		Host.Frame();
	}

	/// <summary>The active screens and pop-ups, the four labels, and the arrows under ArrowPack in order.</summary>
	public static string State() {
		GameObject pack = GameObject.Find("ArrowPack");
		return "[" + string.Join(" ", shown.Where(n => GameObject.Find(n) != null)) + "] "
			+ string.Join(" ", labels.Select(n => n + "=\"" + Host.Objects.First(o => o.name == n).GetComponent<UILabel>().text + "\""))
			+ " arrows:" + string.Concat(Host.Objects.Where(o => o.transform.parent == pack.transform).Select(a => string.Format(CultureInfo.InvariantCulture,
				" {0} y={1:0.#} scale={2:0.##} {3};", a.tag, a.transform.localPosition.y, a.transform.localScale.x, a.GetComponent<UI2DSprite>().color)));
	}
}
