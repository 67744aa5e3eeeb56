/*
 * Binds the game's UI to GameController. It looks up its text objects by name, routes button
 * clicks into bet, choice and roll changes on the controller, and redraws texts from the
 * controller's values. Rolling is gated by the controller's per-die flags, and Block disables
 * every button while dice move. GameController and Dice call back into Block, DisplayResult,
 * ShowRollButton and GameOver. DisplayResult also sets the controller's IsRoundDisplayed flag, so
 * GameController.Update settles a finished round only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour 
{
	private const string RESULT_PANEL 				= "ResultPanel";
	private const string DICES_RESULT_TEXT 			= "DicesResultText";
	private const string ROUND_RESULT_TEXT 			= "RoundResultText";
	private const string WIN_LOSE_TEXT 				= "WinLoseText";
	private const string GAME_CONTROLLER 			= "GameController";
	private const string BET_TEXT 					= "BetText";
	private const string ODD_TEXT 					= "OddText";
	private const string EVEN_TEXT 					= "EvenText";
	private const string BANK_ACCOUNT_TEXT 			= "BankAccountText";
	private const string CHOISE_TEXT 				= "ChoiseText";
	private const string GAME_OVER_PANEL 			= "GameOverPanel";

	public Button rollButton;
	public Button incrementBet;
	public Button decrementBet;  
	public Button oddButton;
	public Button evenButton;

	private Text dicesResultText;
	private Text roundResultText;
	private Text winLoseText;
	private Text betText;
	private Text oddText;
	private Text evenText;
	private Text bankAccountText;
	private Text choiseText;

	private GameObject gameOverPanel;
	private GameObject resultPanel;

	private GameController gameController;

	/// <summary>
	/// Lookups run in Awake so they are ready when GameController.Start calls Init; GameObject.Find
	/// returns only active objects, so the game-over panel is found here before Start hides it.
	/// </summary>
	void Awake() 
	{
		resultPanel = GameObject.Find(RESULT_PANEL);
		gameOverPanel = GameObject.Find(GAME_OVER_PANEL);
		dicesResultText = GameObject.Find(DICES_RESULT_TEXT).GetComponent<Text>();
		roundResultText = GameObject.Find(ROUND_RESULT_TEXT).GetComponent<Text>();
		winLoseText = GameObject.Find(WIN_LOSE_TEXT).GetComponent<Text>();
		betText = GameObject.Find(BET_TEXT).GetComponent<Text>();
		oddText = GameObject.Find(ODD_TEXT).GetComponent<Text>();
		evenText = GameObject.Find(EVEN_TEXT).GetComponent<Text>();
		bankAccountText = GameObject.Find(BANK_ACCOUNT_TEXT).GetComponent<Text>();
		choiseText = GameObject.Find(CHOISE_TEXT).GetComponent<Text>();

		gameController = GameObject.Find(GAME_CONTROLLER).GetComponent<GameController>();
	}

	void Start() 
	{		
		gameOverPanel.SetActive(false);
		rollButton.onClick.AddListener(OnRollButton);
		incrementBet.onClick.AddListener(OnIncrementBet);
		decrementBet.onClick.AddListener(OnDecrementBet);
		oddButton.onClick.AddListener(OnOddButton);
		evenButton.onClick.AddListener(OnEvenButton);
	}

	public void Init()
	{
		DisplayResult(false);
		UpdateChoiseText();
		UpdateBankAccount();
	}

	private void UpdateChoiseText()
	{
		// Any BetType value other than the two constants shows none.
		string text = "none";
		switch (gameController.BetType)
		{
			case BET_TYPE.ODD_TYPE: text = "ODD";
				break;
			case BET_TYPE.EVEN_TYPE: text = "EVEN";
				break;
		}
		choiseText.text = "YOUR BET: " + text;
	}

	private void OnOddButton()
	{
		gameController.BetType = BET_TYPE.ODD_TYPE;
		UpdateChoiseText();
	}

	private void OnEvenButton()
	{
		gameController.BetType = BET_TYPE.EVEN_TYPE;
		UpdateChoiseText();
	}

	private void OnIncrementBet()
	{
		// The bet multiplier stays between 1 and 10 and the stake may not exceed credit: with
		// betCoin 10, credit 35 and bet 3, raising to 4 would stake 40 and is refused.
		if (gameController.CurrentBet < 10 && gameController.BetCoin * (gameController.CurrentBet + 1) <= gameController.Credit)
		{
			gameController.CurrentBet = gameController.CurrentBet + 1;
			UpdateBet();
		}		
	}

	private void OnDecrementBet()
	{
		if (gameController.CurrentBet > 1)
		{
			gameController.CurrentBet = gameController.CurrentBet - 1;
			UpdateBet();
		}		
	}

	private void OnRollButton()
	{
		// A roll is accepted only when no die is flagged thrown and both are free to throw, which
		// holds at start and after WaitRoundFinished clears the flags.
		if (!gameController.WasThrowArray[0] && !gameController.WasThrowArray[1] && gameController.CanThrowArray[0] && gameController.CanThrowArray[1])
		{
			Block(true);
			// The first roll throws the dice where they lie; later rolls hide the old result, put
			// camera and dice back, and throw after the two-second delay in WaitCameraStops.
			if (!gameController.FirstThrow)
			{
				if (!gameController.MainCamera.IsCameraMoving)
				{
					rollButton.gameObject.SetActive(false);
					// Clearing these keeps GameController.Update from finishing the new round with
					// the previous dice values.
					gameController.ResultComputed[0] = false;
					gameController.ResultComputed[1] = false;
					DisplayResult(false);
					gameController.ResetCamera();
					gameController.ResetDicesPosition();
					StartCoroutine(gameController.WaitCameraStops());
				}
			}
			else
			{
				if (!gameController.MainCamera.IsCameraMoving)
				{
					rollButton.gameObject.SetActive(false);
					gameController.ResultComputed[0] = false;
					gameController.ResultComputed[1] = false;
					gameController.Dice1.ThrowDice();
					gameController.Dice2.ThrowDice();
				}
			}
		}
	}
		
	public void DisplayResult(bool isVisible)
	{
		if (isVisible)
		{
			gameController.IsRoundDisplayed = true;
			ShowResultPanel(true);
			dicesResultText.text = gameController.Dice1Result + " " + gameController.Dice2Result;
			winLoseText.enabled = true;
			if (gameController.IsWin)
			{
				winLoseText.text = "YOU WIN";
			}
			else
			{
				winLoseText.text = "YOU LOSE";
			}
			UpdateBankAccount();
		}
		else
		{
			gameController.IsRoundDisplayed = false;
			ShowResultPanel(false);
			winLoseText.enabled =false;			
		}
	}

	private void ShowResultPanel(bool b)
	{
		float alpha = b ? 1.0f : 0.0f;
		// The panel is hidden with zero alpha rather than deactivated, so it stays active in the
		// scene.
		resultPanel.GetComponent<CanvasRenderer>().SetAlpha(alpha);
		roundResultText.enabled = b;
		dicesResultText.enabled = b;
	}
		
	public void ShowRollButton(bool b)
	{
		rollButton.gameObject.SetActive(b);
	}

	private void UpdateBet()
	{
		betText.text = "Bet value: $" + gameController.CurrentBet;
		UpdatePayTable();
	}

	/// <summary>
	/// Odd and even pay the same amount, the coin value times the bet multiplier.
	/// </summary>
	private void UpdatePayTable()
	{
		int betAmount = gameController.BetCoin * gameController.CurrentBet;
		oddText.text = "ODD: $" + betAmount;
		evenText.text = "EVEN: $" + betAmount;
	}
		
	private void UpdateBankAccount()
	{
		bankAccountText.text = "CREDIT: $" + gameController.Credit;
	}

	/// <summary>
	/// Clears IsRoundDisplayed and hides the result, so only the game-over panel stays on screen.
	/// </summary>
	public void GameOver()
	{
		gameOverPanel.SetActive(true);
		gameController.IsRoundDisplayed = false;
		ShowResultPanel(false);
		winLoseText.enabled = false;
	}

	public void Block(bool b)
	{
		// Only the Button components are toggled, so blocked buttons stay visible but ignore
		// clicks.
		rollButton.enabled = !b;
		incrementBet.enabled = !b;
		decrementBet.enabled = !b;
		oddButton.enabled = !b;
		evenButton.enabled = !b;
	}
	
	void Update () {
		
	}
}
