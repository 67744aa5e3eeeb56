// Stand-in for the Unity player, not Unity's code: builds the game's three scenes (Logo, Menu, Main) in code, as
// their scene files would hold them, and plays them on the engine stand-in (stubs/UnityEngine) from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
	static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
	{
		{ "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "return", KeyCode.Return }, { "r", KeyCode.R }
	};

	static Player()
	{
		Scene.builders["Logo"] = BuildLogo;
		Scene.builders["Menu"] = BuildMenu;
		Scene.builders["Main"] = BuildMain;
	}

	public static void Main()
	{
		Load("Logo");
		Console.Write(Screen());
		for (string line; (line = Console.ReadLine()) != null; )
		{
			Console.Write(Run(line));
		}
	}

	public static void Load(string scene) => Scene.Load(scene);

	// A person's key or click reaches the game this long after the command before it, never in the first frames of
	// a scene: the table's camera takes two frames to settle, and a roll clicked before that blocks the table for good.
	const float Reaction = 0.1f;

	// Runs one command and returns the screen after it, or one line on why nothing was run.
	public static string Run(string command)
	{
		string[] words = command.Trim().Split(' ', 2);
		KeyCode key;
		float seconds;
		if (words.Length == 1 && keys.TryGetValue(words[0], out key))
		{
			Pass(Reaction);
			Scene.Frame(key, null);
		}
		else if (words.Length == 2 && words[0] == "click")
		{
			if (GameObject.Find(words[1]) == null)
			{
				return "No active object named " + words[1] + "\n";
			}
			Pass(Reaction);
			Scene.Frame(KeyCode.None, GameObject.Find(words[1]));
		}
		else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
		{
			Pass(seconds);
		}
		else
		{
			return "Unknown command: " + command + " (up, down, return, r, click NAME, wait SECONDS)\n";
		}
		return Screen();
	}

	static void Pass(float seconds)
	{
		for (int frame = (int)Math.Round(seconds / Time.deltaTime); frame > 0; frame--)
		{
			Scene.Frame(KeyCode.None, null);
		}
	}

	// The scene's name, then each active object: name, position, rotation and what it shows.
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder("== " + Scene.name + " ==\n");
		foreach (GameObject o in Scene.objects.FindAll(o => o.activeSelf))
		{
			screen.Append(o.name + " " + o.transform.position + " " + o.transform.rotation);
			foreach (Component c in o.components)
			{
				if (c is Text text && text.enabled)
				{
					screen.Append(" \"" + text.text + "\"");
				}
				if (c is CanvasRenderer canvas)
				{
					screen.Append(" alpha " + canvas.GetAlpha());
				}
				if (c is AudioSource audio)
				{
					screen.Append(audio.isPlaying ? " playing" : " stopped");
				}
			}
			screen.Append("\n");
		}
		return screen.ToString();
	}

	static void BuildLogo()
	{
		GameObject logo = new GameObject("Logo");
		logo.AddComponent<AudioSource>();
		logo.AddComponent<Logo>().levelName = "Menu";
	}

	static void BuildMenu()
	{
		new GameObject("Main Camera").AddComponent<AudioSource>().Play();
		Menu menu = new GameObject("Menu").AddComponent<Menu>();
		menu.dices = new GameObject("Dices");
		menu.dices.transform.position = new Vector3(0, 15.3f, 0);
		menu.dices.AddComponent<SpinDice>().speed = 10;
		menu.musicOn = new GameObject("MusicOn");
		menu.musicOn.SetActive(false);
		menu.musicOff = new GameObject("MusicOff");
	}

	static void BuildMain()
	{
		GameObject dice1 = Die("Dice1", new Vector3(7.05712f, 25.947f, -12.5706f));
		Die("Dice2", new Vector3(9.05712f, 25.947f, -12.5706f));
		MainCamera mainCamera = new GameObject("Main Camera").AddComponent<MainCamera>();
		mainCamera.transform.position = new Vector3(8.05712f, 30.947f, -13.5706f);
		mainCamera.target = dice1.transform;
		new GameObject("Floor").AddComponent<AudioSource>();
		GameObject controller = new GameObject("GameController");
		controller.tag = "GameController";
		GameController gameController = controller.AddComponent<GameController>();
		gameController.credit = 10;
		gameController.betCoin = 1;
		HUD hud = new GameObject("UI").AddComponent<HUD>();
		new GameObject("ResultPanel").AddComponent<CanvasRenderer>();
		Label("DicesResultText", "");
		Label("RoundResultText", "RESULT");
		Label("WinLoseText", "");
		Label("BetText", "Bet value: $1");
		Label("OddText", "ODD: $1");
		Label("EvenText", "EVEN: $1");
		Label("BankAccountText", "");
		Label("ChoiseText", "");
		new GameObject("GameOverPanel");
		hud.rollButton = Press("RollButton");
		hud.incrementBet = Press("IncrementBet");
		hud.decrementBet = Press("DecrementBet");
		hud.oddButton = Press("OddButton");
		hud.evenButton = Press("EvenButton");
	}

	static GameObject Die(string name, Vector3 position)
	{
		GameObject die = new GameObject(name);
		die.transform.position = position;
		die.AddComponent<Rigidbody>();
		die.AddComponent<Dice>().dice = die;
		return die;
	}

	static void Label(string name, string text) => new GameObject(name).AddComponent<Text>().text = text;

	static Button Press(string name) => new GameObject(name).AddComponent<Button>();
}
