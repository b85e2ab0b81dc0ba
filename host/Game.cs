// The session the tests and Program drive: starts the game in the host scene and runs typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings holds four optional strings; any of them stays null when neither the environment nor
/// the command line supplies it, and Game.Start treats null and empty alike.
/// </summary>
public class Settings
{
	public string TimeServer, GameServer, SaveFile, Push;

	/// <summary>Command line (--time-server URL --game-server URL --save FILE --push "k=v;k=v"), else environment.</summary>
	public static Settings From(string[] args)
	{
		// Environment variables are read first, so an option given on the command line below
		// overrides the matching variable.
		var s = new Settings
		{
			TimeServer = Environment.GetEnvironmentVariable("TIME_SERVER"),
			GameServer = Environment.GetEnvironmentVariable("GAME_SERVER"),
			SaveFile = Environment.GetEnvironmentVariable("SAVE_FILE"),
			Push = Environment.GetEnvironmentVariable("PUSH_MESSAGE"),
		};
		// Arguments are read as option/value pairs; with an odd count the last argument has no
		// value, the loop stops before it, and it is ignored without an error.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--time-server": s.TimeServer = args[i + 1]; break;
				case "--game-server": s.GameServer = args[i + 1]; break;
				case "--save": s.SaveFile = args[i + 1]; break;
				case "--push": s.Push = args[i + 1]; break;
				// Any other name aborts parsing, which also catches a value that has fallen out of
				// step with its option.
				default: throw new ArgumentException("unknown option " + args[i]);
			}
		}
		return s;
	}
}

public class Game
{
	/// <summary>
	/// Set only by Quit, and used there so the shutdown steps run once per session.
	/// </summary>
	bool quit;

	/// <summary>True once `quit` ran or the game called Application.Quit.</summary>
	public bool Quitting { get { return quit || Player.QuitRequested; } }

	public static Game Start(Settings s)
	{
		// Player.Reset runs first so nothing from an earlier session in this process carries into
		// the scene built below.
		Player.Reset();
		// With no save given the file is game.save.json in the current directory; either way the
		// path is made absolute, so a relative "saves/a.json" run from /tmp becomes
		// /tmp/saves/a.json.
		string save = Path.GetFullPath(string.IsNullOrEmpty(s.SaveFile) ? "game.save.json" : s.SaveFile);
		// PlayerPrefs and the persistent data folder point at the save before Player.Load, so
		// loading reads that file and later PlayerPrefs.Save calls write back to it.
		PlayerPrefs.FilePath = save;
		Application.persistentDataPath = Path.GetDirectoryName(save);
		// The pending push message is set ahead of Scene.Build and Player.Load, so it is already
		// in place when the scene's components run.
		if (!string.IsNullOrEmpty(s.Push))
			Firebase.Messaging.FirebaseMessaging.Pending = s.Push;
		if (!string.IsNullOrEmpty(s.GameServer))
			UserController.Server = s.GameServer;
		// The scene must exist before Player.Load, and one frame runs after loading so the first
		// command already sees the started game.
		Scene.Build(s.TimeServer);
		Player.Load();
		Player.Frame();
		return new Game();
	}

	/// <summary>Runs one command line; returns what it prints (empty when nothing).</summary>
	public string Command(string line)
	{
		// The verb is everything up to the first space and the argument is the trimmed rest, so
		// "click  Canvas/btnGo " gives verb "click" and arg "Canvas/btnGo"; with no space arg is
		// null, which each verb that needs one answers with a usage line.
		line = line.Trim();
		int sp = line.IndexOf(' ');
		string verb = sp < 0 ? line : line.Substring(0, sp);
		string arg = sp < 0 ? null : line.Substring(sp + 1).Trim();
		switch (verb)
		{
			case "": return string.Empty;
			case "wait":
				float seconds;
				// Invariant culture means "0.5" parses and "0,5" is refused whatever the machine's
				// locale.
				if (arg == null || !float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					return "usage: wait SECONDS";
				Wait(seconds);
				return string.Empty;
			case "click": return Press(arg, Click);
			case "down": return Press(arg, Down);
			case "up": return Press(arg, Up);
			case "screen": return Screen(arg);
			case "pause": Pause(); return string.Empty;
			case "resume": Resume(); return string.Empty;
			case "back": Back(); return string.Empty;
			case "quit": Quit(); return string.Empty;
		}
		// Reached for any unlisted verb, including case variants such as "Click".
		return "unknown command: " + verb;
	}

	/// <summary>
	/// Reason for the most recent failed press; Target, Click and Pointer write it just before
	/// returning false, and Press reads it only after a false, so a success never returns an old
	/// reason.
	/// </summary>
	string refusal;

	string Press(string path, Func<string, bool> press)
	{
		if (path == null)
			return "usage: click|down|up PATH";
		return press(path) ? string.Empty : refusal;
	}

	public void Wait(float seconds)
	{
		Player.Run(seconds);
	}

	GameObject Target(string path)
	{
		// Checks run in order (missing, inactive in the hierarchy, off screen) and the first that
		// fails decides the refusal text.
		GameObject go = Player.Find(path);
		if (go == null)
			refusal = "no such object: " + path;
		else if (!go.activeInHierarchy)
			refusal = "not active: " + path;
		else if (OffScreen.Away(go.transform))
			refusal = "off screen: " + path;
		else
			return go;
		return null;
	}

	/// <summary>Presses the Button or Toggle at path when it is active and interactable (pointer down, up, click), then runs one frame.</summary>
	public bool Click(string path)
	{
		GameObject go = Target(path);
		if (go == null)
			return false;
		Button button = go.GetComponent<Button>();
		Toggle toggle = go.GetComponent<Toggle>();
		if (button == null && toggle == null)
		{
			refusal = "not a button: " + path;
			return false;
		}
		// When the object has both components, the Button's interactable decides.
		if (!(button != null ? button.interactable : toggle.interactable))
		{
			refusal = "disabled: " + path;
			return false;
		}
		// A tap is a press and a release, then the click (as Unity's pointer events come).
		PointerEvents events = go.GetComponent<PointerEvents>();
		// Pointer handlers fire first, in down-then-up order, so the press visuals run before the
		// click itself.
		if (events != null)
		{
			events.onDown.Invoke();
			events.onUp.Invoke();
		}
		// A Button runs its onClick; a toggle flips, except that a tap never turns off an on
		// toggle that belongs to a group.
		if (button != null)
			button.onClick.Invoke();
		else if (!(toggle.isOn && toggle.group != null))
			toggle.isOn = !toggle.isOn;
		// One frame runs after the handlers so a following Screen shows their effects.
		Player.Frame();
		return true;
	}

	public bool Down(string path)
	{
		return Pointer(path, true);
	}

	public bool Up(string path)
	{
		return Pointer(path, false);
	}

	bool Pointer(string path, bool down)
	{
		GameObject go = Target(path);
		if (go == null)
			return false;
		PointerEvents events = go.GetComponent<PointerEvents>();
		if (events == null)
		{
			refusal = "no pointer events: " + path;
			return false;
		}
		(down ? events.onDown : events.onUp).Invoke();
		Player.Frame();
		return true;
	}

	/// <summary>The renderer stand-in: active texts and buttons under path (or every root), in hierarchy order.</summary>
	public string Screen(string path = null)
	{
		var sb = new StringBuilder();
		if (path == null)
		{
			foreach (GameObject root in Player.Roots)
				Print(sb, root.transform, root.name);
		}
		else
		{
			GameObject go = Player.Find(path);
			if (go == null)
				return "no such object: " + path;
			Print(sb, go.transform, path);
		}
		// Only trailing newlines are trimmed; an empty result means nothing under the path is
		// visible.
		return sb.ToString().TrimEnd('\n');
	}

	static void Print(StringBuilder sb, Transform t, string path)
	{
		// Returning here skips the whole subtree, so children of an inactive, off-screen or fully
		// faded object never print even if they are active.
		if (!t.gameObject.activeInHierarchy || OffScreen.Away(t))
			return;
		// A group faded out to nothing (the message toast between messages) shows nothing.
		CanvasGroup group = t.GetComponent<CanvasGroup>();
		if (group != null && group.alpha <= 0f)
			return;
		Text text = t.GetComponent<Text>();
		// Line breaks in the text become a literal \n so every entry stays on one output line.
		if (text != null && !string.IsNullOrEmpty(text.text))
			sb.Append(path).Append(": ").Append(text.text.Replace("\r", "").Replace("\n", "\\n")).Append('\n');
		Button button = t.GetComponent<Button>();
		if (button != null)
			sb.Append(path).Append(button.interactable ? " [button]" : " [button, disabled]").Append('\n');
		Toggle toggle = t.GetComponent<Toggle>();
		if (toggle != null)
			sb.Append(path).Append(toggle.isOn ? " [toggle on]" : " [toggle off]").Append('\n');
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			// Paths grow by child name, such as Canvas/GamePanel/btnTouch; two siblings with the
			// same name print the same path.
			Print(sb, child, path + "/" + child.name);
		}
	}

	public void Pause()
	{
		Player.Pause(true);
		// Pausing also writes preferences to disk; Resume writes nothing.
		PlayerPrefs.Save();
	}

	public void Resume()
	{
		Player.Pause(false);
	}

	public void Back()
	{
		// Escape is pressed and one frame runs so the game's back handling sees the key in that
		// frame.
		Input.Press(KeyCode.Escape);
		Player.Frame();
	}

	public void Quit()
	{
		// Repeated quit commands do nothing after the first.
		if (quit)
			return;
		quit = true;
		Player.Quit();
		PlayerPrefs.Save();
	}
}
