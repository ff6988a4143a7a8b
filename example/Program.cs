// The host: plays Unity's part. It starts Main, hands it the player's state as the login reply,
// then reads commands from standard input, one a line, and prints what the screens show.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// Without an argument the state file is player.json beside the executable, not in the
		// working directory.
		string statePath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "player.json");
		Engine.Reset();
		new GameObject("Main").AddComponent<global::Main>();
		// The whole file is handed over as the login reply. It is read outside the try below, so
		// an absent or unreadable file ends the program with that exception instead of an error
		// line.
		global::Main.NetManage.RcvLogin(File.ReadAllText(statePath));
		Console.WriteLine("Game started for player " + global::Main.SaveData.PlayerID + "; commands: open ID, build UNIT, click NAME [N], press NAME [N], key KEY, wait SECONDS, pause, resume, show, quit");

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// A count of 2 keeps everything after the first word as one argument: "click Btn_OK 2"
			// gives the command click and the argument "Btn_OK 2".
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			if (words[0] == "quit")
				break;
			// A failing command prints its message and the loop reads on. Examples are a number
			// that does not parse or a name that matches no object.
			try
			{
				Run(words[0], words.Length > 1 ? words[1] : string.Empty);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
		return 0;
	}

	private static void Run(string command, string arg)
	{
		switch (command)
		{
			case "open":
				global::Main.UIManager.ShowGameUI(int.Parse(arg));
				break;
			case "build":
				global::Main.SceneManager.OnBuildClick(int.Parse(arg));
				break;
			case "click":
				Find(arg).SendMessage("OnClick");
				break;
			case "press":
				GameObject pressed = Find(arg);
				// Sending true and then false makes one full press and release from a single
				// command.
				pressed.SendMessage("OnPress", true);
				pressed.SendMessage("OnPress", false);
				break;
			case "key":
				// The text must name a KeyCode member, with the same case, such as Escape; any
				// other word throws and is reported.
				Engine.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), arg));
				break;
			case "wait":
				Engine.Wait(float.Parse(arg));
				break;
			case "pause":
				Engine.ApplicationPause(true);
				break;
			case "resume":
				Engine.ApplicationPause(false);
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("error: unknown command " + command);
				return;
		}
		// Unknown commands return above and failures throw past this line, so ok appears only
		// after a command ran through.
		Console.WriteLine("ok " + command + " " + arg);
	}

	/// <summary>"NAME" or "NAME N": the Nth active object with that name (from 1), in the scene's order.</summary>
	private static GameObject Find(string arg)
	{
		string[] words = arg.Split(' ');
		// With "Btn_OK 2", nth starts at 2: the first match takes it to 1 and the second to 0, and
		// that one is returned. A count of 0 or less never reaches 0, so it throws.
		int nth = words.Length > 1 ? int.Parse(words[1]) : 1;
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
		{
			if (t.name == words[0] && --nth == 0)
				return t.gameObject;
		}
		throw new InvalidOperationException("no active object " + arg);
	}

	private static void Show()
	{
		foreach (KeyValuePair<int, UIBase> screen in global::Main.UIManager.Screens)
		{
			// Closed screens are skipped. GetComponentsInChildren(false) below also leaves out
			// labels whose objects are inactive.
			if (!screen.Value.Opened)
				continue;
			Console.WriteLine("[" + screen.Key + " " + screen.Value.name + "]");
			foreach (UILabel label in screen.Value.gameObject.GetComponentsInChildren<UILabel>(false))
				Console.WriteLine("  " + label.name + ": " + label.text);
		}
	}
}
