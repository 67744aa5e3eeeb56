/*
 * Plays the game through Player.Run as a user types it and checks the objects each scene leaves
 * behind, so each test first loads a scene. The scene, the frame clock and the console are static
 * and shared, so the assembly attribute runs the tests one at a time. Roll clicks and waits until
 * WinLoseText shows. Face reads each die from its rotation, and AssertRound rebuilds the expected
 * labels from those faces, so random rolls need no fixed outcome.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job of ../shared/JOBS.md, played through the stand-in player as a user types it, then the rules they rest on.
public class JobTests
{
	const string StudioPage = "OpenURL http://www.dicestudio.example";

	/// <summary>
	/// Looked up on each use, because every Player.Load or restart builds a new GameController; the
	/// game-over test keeps one reference to tell the old one from the new.
	/// </summary>
	static GameController Controller => GameObject.Find("GameController").GetComponent<GameController>();
	static Text Label(string name) => GameObject.Find(name).GetComponent<Text>();

	/// <summary>
	/// Swaps Console.Out for a single command and restores it in finally, so a failing command
	/// cannot leave later tests writing into this StringWriter. The screen that Run returns is
	/// dropped.
	/// </summary>
	static string Printed(string command)
	{
		TextWriter standard = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			Player.Run(command);
		}
		finally
		{
			Console.SetOut(standard);
		}
		return printed.ToString();
	}

	// Runs frames until the round is shown.
	static void WaitForTheRound()
	{
		// Runs at most 500 frames of 0.02 s, ten seconds of game time. If the label never shows,
		// the loop just ends and the assertions after it fail.
		for (int frame = 0; frame < 500 && !Label("WinLoseText").enabled; frame++)
		{
			Player.Run("wait 0.02");
		}
	}

	// Rolls and waits for the round; returns the credit before it.
	static int Roll()
	{
		int credit = Controller.credit;
		Player.Run("click RollButton");
		WaitForTheRound();
		return credit;
	}

	// The face whose side points up: 1 up, 2 -forward, 3 right, 4 -right, 5 forward, 6 -up.
	static int Face(string die)
	{
		Transform t = GameObject.Find(die).transform;
		Vector3[] sides = { t.up, -t.forward, t.right, -t.right, t.forward, -t.up };
		// FindIndex gives −1 when no side is within one degree of up, so a die that is not resting
		// flat reads as 0. With no rotation, up is the world up and the die reads 1.
		return 1 + Array.FindIndex(sides, side => Vector3.Angle(side, Vector3.up) < 1);
	}

	static void AssertRound(int creditBefore, int bet, bool even)
	{
		int first = Face("Dice1"), second = Face("Dice2");
		Assert.Equal(first + " " + second, Label("DicesResultText").text);
		// The player wins when the parity of the sum matches the choice. For example, 3 and 4 make
		// 7, which is odd, so an ODD bet of 1 from credit 10 shows CREDIT: $11.
		bool win = (first + second) % 2 == (even ? 0 : 1);
		Assert.Equal(win ? "YOU WIN" : "YOU LOSE", Label("WinLoseText").text);
		Assert.Equal("CREDIT: $" + (win ? creditBefore + bet : creditBefore - bet), Label("BankAccountText").text);
	}

	[Fact]
	public void SplashPlaysTheLogoSoundThenLoadsTheMenu()
	{
		Player.Load("Logo");
		AudioSource sound = GameObject.Find("Logo").GetComponent<AudioSource>();
		// Each wait runs round(seconds / 0.02) frames, so 0.9 s is 45 frames. The sound starts
		// between 0.9 and 1.0 s after loading, and the menu loads between 2.9 and 3.0 s.
		Player.Run("wait 0.9");
		Assert.False(sound.isPlaying);
		Player.Run("wait 0.1");
		Assert.True(sound.isPlaying);
		Player.Run("wait 1.9");
		Assert.Equal("Logo", Scene.name);
		Player.Run("wait 0.1");
		Assert.Equal("Menu", Scene.name);
	}

	[Fact]
	public void LogoClickAndThirdMenuItemOpenTheStudioPage()
	{
		Player.Load("Logo");
		Assert.Contains(StudioPage, Printed("click Logo"));
		Player.Load("Menu");
		Player.Run("down");
		Player.Run("down");
		Assert.Contains(StudioPage, Printed("return"));
	}

	[Fact]
	public void MenuPointerMovesBetweenTheItemsAndSpins()
	{
		Player.Load("Menu");
		Transform dices = GameObject.Find("Dices").transform;
		// Heights are compared exactly. A down on the last item leaves the pointer at 8.53, so it
		// does not wrap, and every key still turns the dice.
		foreach ((string key, float y) in new[] { ("up", 15.3f), ("down", 12.0f), ("down", 8.53f), ("down", 8.53f), ("up", 12.0f), ("up", 15.3f) })
		{
			Quaternion before = dices.rotation;
			Player.Run(key);
			Assert.Equal(y, dices.position.y);
			Assert.NotEqual(before, dices.rotation);
		}
	}

	[Fact]
	public void SecondMenuItemTogglesTheMusicAndTheTableFollowsIt()
	{
		Player.Load("Menu");
		AudioSource music = GameObject.Find("Main Camera").GetComponent<AudioSource>();
		Player.Run("down");
		Player.Run("return");
		Assert.False(music.isPlaying);
		Assert.NotNull(GameObject.Find("MusicOn"));
		Assert.Null(GameObject.Find("MusicOff"));
		Player.Run("return");
		Assert.True(music.isPlaying);
		Assert.Null(GameObject.Find("MusicOn"));
		Assert.NotNull(GameObject.Find("MusicOff"));
		Player.Run("return");
		Player.Run("up");
		Player.Run("return");
		Assert.False(GameObject.Find("Floor").GetComponent<AudioSource>().isPlaying);
		// BuildMenu plays the music again, yet here one toggle gives a table whose sound plays,
		// the opposite of the run above. That holds only if the menu keeps the choice made before
		// the reload.
		Player.Load("Menu");
		Player.Run("down");
		Player.Run("return");
		Player.Run("up");
		Player.Run("return");
		Assert.True(GameObject.Find("Floor").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void FirstMenuItemStartsTheGame()
	{
		Player.Load("Menu");
		Player.Run("return");
		Assert.Equal("Main", Scene.name);
		Assert.Equal("CREDIT: $10", Label("BankAccountText").text);
		Assert.Equal("YOUR BET: ODD", Label("ChoiseText").text);
		Assert.Equal(0, GameObject.Find("ResultPanel").GetComponent<CanvasRenderer>().GetAlpha());
		Assert.False(Label("DicesResultText").enabled || Label("RoundResultText").enabled || Label("WinLoseText").enabled);
		Assert.Null(GameObject.Find("GameOverPanel"));
	}

	[Fact]
	public void OddAndEvenButtonsSetTheBet()
	{
		Player.Load("Main");
		Player.Run("click EvenButton");
		Assert.Equal("YOUR BET: EVEN", Label("ChoiseText").text);
		Player.Run("click OddButton");
		Assert.Equal("YOUR BET: ODD", Label("ChoiseText").text);
	}

	[Fact]
	public void BetValueStaysWithinOneToTenAndTheCreditAndPaysBetCoinTimesBet()
	{
		Player.Load("Main");
		Controller.betCoin = 2;
		Controller.credit = 20;
		foreach ((string button, int bet) in new[] { ("IncrementBet", 10), ("DecrementBet", 1) })
		{
			for (int click = 0; click < 10; click++)
			{
				Player.Run("click " + button);
			}
			// With betCoin 2 the payout labels show twice the bet: ten clicks up stop at 10 ($20),
			// and ten clicks down stop at 1 ($2).
			Assert.Equal("Bet value: $" + bet, Label("BetText").text);
			Assert.Equal("ODD: $" + 2 * bet, Label("OddText").text);
			Assert.Equal("EVEN: $" + 2 * bet, Label("EvenText").text);
		}
		Controller.credit = 7;
		for (int click = 0; click < 5; click++)
		{
			Player.Run("click IncrementBet");
		}
		// At credit 7 and betCoin 2 the bet stops at 3, since 3 · 2 = 6 fits within 7 and 4 · 2 =
		// 8 does not.
		Assert.Equal("Bet value: $3", Label("BetText").text);
	}

	[Fact]
	public void RollThrowsBothDiceAndShowsTheRound()
	{
		Player.Load("Main");
		Transform[] dice = { GameObject.Find("Dice1").transform, GameObject.Find("Dice2").transform };
		Transform mainCamera = GameObject.Find("Main Camera").transform;
		Vector3[] starts = { dice[0].position, dice[1].position };
		Vector3 cameraStart = mainCamera.position;
		Player.Run("click RollButton");
		Assert.Null(GameObject.Find("RollButton"));
		Assert.NotEqual(starts[0], dice[0].position);
		Assert.NotEqual(starts[1], dice[1].position);
		WaitForTheRound();
		Assert.Equal(Vector3.zero, dice[0].GetComponent<Rigidbody>().velocity);
		Assert.Equal(Vector3.zero, dice[1].GetComponent<Rigidbody>().velocity);
		// The camera ends near dice 1 plus (1, 5, −1), the same offset BuildMain sets at the
		// start: (8.06, 30.95, −13.57) − (7.06, 25.95, −12.57).
		Assert.True((mainCamera.position - dice[0].position - new Vector3(1, 5, -1)).magnitude < 0.5f);
		Assert.True(Vector3.Angle(mainCamera.forward, dice[0].position - mainCamera.position) < 1);
		Quaternion looking = mainCamera.rotation;
		Player.Run("wait 0.02");
		Assert.True(looking == mainCamera.rotation);
		Assert.Equal(1, GameObject.Find("ResultPanel").GetComponent<CanvasRenderer>().GetAlpha());
		Assert.True(Label("DicesResultText").enabled && Label("RoundResultText").enabled);
		AssertRound(10, 1, false);
		Player.Run("wait 2");
		AssertRound(10, 1, false);
		Player.Run("click RollButton");
		Assert.Null(GameObject.Find("RollButton"));
		Assert.Equal(starts, new[] { dice[0].position, dice[1].position });
		Assert.True((mainCamera.position - cameraStart).magnitude < 0.01f);
		Player.Run("wait 1.9");
		Assert.Equal(starts, new[] { dice[0].position, dice[1].position });
		Player.Run("wait 0.2");
		Assert.NotEqual(starts[0], dice[0].position);
	}

	[Fact]
	public void LosingBelowTheStakeEndsTheGameAndROnlyThenRestarts()
	{
		// The attempt == 0 check forces one load before WinLoseText is read; before that load,
		// Find searches whatever scene the last test left.
		for (int attempt = 0; attempt == 0 || Label("WinLoseText").text != "YOU LOSE"; attempt++)
		{
			Assert.True(attempt < 50);
			Player.Load("Main");
			Controller.betCoin = 2;
			for (int click = 0; click < 2; click++)
			{
				Player.Run("click IncrementBet");
			}
			Roll();
		}
		// betCoin 2 with two clicks makes the bet 3, and the loss takes 2 · 3 = 6 from 10, leaving
		// 4, which is below that stake.
		Assert.Equal("CREDIT: $4", Label("BankAccountText").text);
		GameController lost = Controller;
		Player.Run("r");
		// With the six frames of r, waiting 1.8 s brings game time to about 1.92 s after the round
		// shows. There is no game-over panel yet and r has changed no controller; 0.1 s more shows
		// the panel.
		Player.Run("wait 1.8");
		Assert.Same(lost, Controller);
		Assert.Null(GameObject.Find("GameOverPanel"));
		Player.Run("wait 0.1");
		Assert.NotNull(GameObject.Find("GameOverPanel"));
		Assert.Equal(0, GameObject.Find("ResultPanel").GetComponent<CanvasRenderer>().GetAlpha());
		Assert.False(Label("WinLoseText").enabled);
		Player.Run("r");
		Assert.NotSame(lost, Controller);
		Assert.Equal("CREDIT: $10", Label("BankAccountText").text);
	}

	[Fact]
	public void RoundsReadEveryFaceAndMoveTheCreditByParityAgainstTheBet()
	{
		Player.Load("Main");
		Controller.credit = 100;
		Player.Run("click IncrementBet");
		Player.Run("click IncrementBet");
		bool[] faces = new bool[7];
		bool won = false, lost = false;
		// IndexOf from 1 skips the unused slot 0 and gives −1 once all six faces have come up. The
		// loop also needs both a win and a loss, within 100 rounds.
		for (int round = 0; Array.IndexOf(faces, false, 1) > 0 || !(won && lost); round++)
		{
			Assert.True(round < 100);
			bool even = round % 2 == 0;
			Player.Run(even ? "click EvenButton" : "click OddButton");
			Assert.Equal(even ? "YOUR BET: EVEN" : "YOUR BET: ODD", Label("ChoiseText").text);
			AssertRound(Roll(), 3, even);
			faces[Face("Dice1")] = faces[Face("Dice2")] = true;
			won |= Label("WinLoseText").text == "YOU WIN";
			lost |= Label("WinLoseText").text == "YOU LOSE";
			Player.Run("wait 2");
		}
	}

	[Fact]
	public void HiddenAndBlockedButtonsChangeNothing()
	{
		Player.Load("Main");
		Player.Run("click IncrementBet");
		Player.Run("click EvenButton");
		Player.Run("click RollButton");
		Assert.StartsWith("No active object", Player.Run("click RollButton"));
		foreach (string button in new[] { "IncrementBet", "DecrementBet", "OddButton" })
		{
			Player.Run("click " + button);
			Assert.Equal("Bet value: $2", Label("BetText").text);
			Assert.Equal("YOUR BET: EVEN", Label("ChoiseText").text);
		}
	}
}
