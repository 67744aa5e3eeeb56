/*
 * Runs the odd-or-even dice round. It owns the per-die flags that Dice and HUD read and write,
 * turns each settled die's orientation into a face value, and settles credit when the round ends.
 * Update ends a round once both dice were thrown, both have stopped and reported, the camera has
 * stopped turning, and no result is on screen yet. The result is then shown. After two seconds the
 * roll button returns with the thrown flags cleared, or, if credit cannot cover the current stake,
 * the game-over panel appears and R reloads the Main scene.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour 
{
	private const string MAIN_CAMERA 				= "Main Camera";
	private const string DICE_1 					= "Dice1";
	private const string DICE_2 					= "Dice2";
	private const string UI 						= "UI";

	/// <summary>
	/// In all three flag arrays, index 0 is Dice1 and index 1 is Dice2; the arrays stay null until
	/// Start creates them.
	/// </summary>
	private bool[] canThrowArray;
	private bool[] wasThrowArray;
	private bool[] resultComputed;
	private bool firstThrow;

	private GameObject dice1GO;
	private GameObject dice2GO;
	private int dice1Result;
	private int dice2Result;
	private GameObject mainCameraGO;
	private MainCamera mainCamera;
	private bool isRoundDisplayed;
	private bool isGameOver;

	private Dice dice1;
	private Dice dice2;

	private int betType;
	private int resultType;

	public int credit;
	private int currentBet;
	public int betCoin;

	private HUD hud;

	private bool isWin;

	private AudioSource audioSource;

	void Awake() 
	{
		mainCameraGO = GameObject.Find(MAIN_CAMERA);
		mainCamera = mainCameraGO.GetComponent<MainCamera>();
		dice1GO = GameObject.Find(DICE_1);
		dice1 = dice1GO.GetComponent<Dice>();
		dice2GO = GameObject.Find(DICE_2);
		dice2 = dice2GO.GetComponent<Dice>();
		hud = GameObject.Find(UI).GetComponent<HUD>();

		audioSource = GameObject.Find("Floor").GetComponent<AudioSource>();
	}

	void Start () 
	{		
		isGameOver = false;
		isWin = false;		
		betType = BET_TYPE.ODD_TYPE;
		currentBet = 1;

		canThrowArray = new bool[2];
		wasThrowArray = new bool[2];
		resultComputed = new bool[2];
		canThrowArray[0] = true;
		canThrowArray[1] = true;
		wasThrowArray[0] = false;
		wasThrowArray[1] = false;
		resultComputed[0] = false;
		resultComputed[1] = false;
		firstThrow = true;

		dice1Result = -1;
		dice2Result = -1;
		isRoundDisplayed = false;

		// Every Awake has already run at this point, so the HUD holds this controller; Init reads
		// BetType and credit, so they must be set above first.
		hud.Init();
		InitSound();
	}

	private void InitSound()
	{
		if (!GlobalVars.isMute)
		{
			audioSource.Play();
		}
		else
		{
			audioSource.Stop();
		}
	}
	
	void Update () 
	{
		if (isGameOver)
		{
			if (Input.GetKeyDown(KeyCode.R))
			{
				// Reloading rebuilds all scene state; only static values such as GlobalVars.isMute
				// carry over.
				Application.LoadLevel("Main");
			}
		} 
		else if (wasThrowArray[0] && wasThrowArray[1] && 
			canThrowArray[0] && canThrowArray[1] && 
			resultComputed[0] && resultComputed[1] &&
			!mainCamera.IsCameraMoving && !isRoundDisplayed)
		{
			// RoundFinished makes HUD.DisplayResult set IsRoundDisplayed, which keeps this branch
			// from firing again on later frames.
			RoundFinished();
		}
	}

	public bool[] CanThrowArray
	{
		get { return canThrowArray; }
		set { canThrowArray = value; }
	}

	public bool[] WasThrowArray
	{
		get { return wasThrowArray; }
		set { wasThrowArray = value; }
	}

	public void ComputeResultDice1(Transform transform)
	{
		dice1Result = ComputeResult(transform);
		resultComputed[0] = true;
	}

	public void ComputeResultDice2(Transform transform)
	{
		dice2Result = ComputeResult(transform);
		resultComputed[1] = true;
	}

	/// <summary>
	/// Measures the angle between world up and each local axis in both directions, floored to whole
	/// degrees; the first face whose axis is within one degree of vertical wins. For example, an up
	/// axis 0.7 degrees off vertical floors to 0 and gives 1, while a die leaning on an edge at 45
	/// degrees matches no face and returns -1.
	/// </summary>
	private int ComputeResult(Transform transform)
	{
		int face1Angle = Mathf.FloorToInt(Vector3.Angle(transform.up, Vector3.up));
		int face6Angle = Mathf.FloorToInt(Vector3.Angle(-transform.up, Vector3.up));
		int face3Angle = Mathf.FloorToInt(Vector3.Angle(transform.right, Vector3.up));
		int face4Angle = Mathf.FloorToInt(Vector3.Angle(-transform.right, Vector3.up));
		int face5Angle = Mathf.FloorToInt(Vector3.Angle(transform.forward, Vector3.up));
		int face2Angle = Mathf.FloorToInt(Vector3.Angle(-transform.forward, Vector3.up));

		int result = -1;

		if (face1Angle == 0) 
		{
			result = 1;
		} 
		else if (face2Angle == 0) 
		{
			result = 2;
		} 
		else if (face3Angle == 0) 
		{
			result = 3;
		} 
		else if (face4Angle == 0) 
		{
			result = 4;
		} 
		else if (face5Angle == 0) 
		{
			result = 5;
		} 
		else if (face6Angle == 0) 
		{
			result = 6;
		}

		return result;
	}

	private void RoundFinished()
	{
		ComputeResult();
		hud.DisplayResult(true);
		// Credit is already settled here, so this asks whether the same stake can be played again;
		// with betCoin 10, bet 3 and credit 25 the game ends.
		if (credit >= betCoin * currentBet)
		{
			StartCoroutine(WaitRoundFinished());
		}
		else
		{
			StartCoroutine(GameOver());
		}		
	}	

	private IEnumerator GameOver()
	{
		yield return new WaitForSeconds(2.0f);
		isGameOver = true;
		hud.GameOver();
	}

	/// <summary>
	/// The parity of the sum decides the result: 3 and 4 give 7, which is ODD, so an odd bet with
	/// betCoin 10 and bet 2 adds 20 credit, and an even bet loses 20.
	/// </summary>
	private void ComputeResult()
	{
		int sum = Dice1Result + Dice2Result;
		resultType = ((sum % 2) == 0) ? BET_TYPE.EVEN_TYPE : BET_TYPE.ODD_TYPE;
		isWin = resultType == betType;
		if (isWin)
		{
			credit = credit + (betCoin * currentBet);
		}
		else
		{
			credit = credit - (betCoin * currentBet);
		}
	}

	/// <summary>
	/// Puts the camera at a fixed point; MainCamera.Update keeps easing it toward its target
	/// afterwards.
	/// </summary>
	public void ResetCamera()
	{
		Vector3 position = mainCamera.transform.position;
		position.x = 8.05712f;
		position.y = 30.947f;
		position.z = -13.5706f;
		mainCamera.transform.position = position;
	}

	public void ResetDicesPosition()
	{
		dice1.ResetPosition();
		dice2.ResetPosition();
	}

	/// <summary>
	/// Clearing the thrown flags lets HUD accept a roll again and stops Dice.FixedUpdate from
	/// tracking settling; FirstThrow false makes later rolls reset camera and dice first.
	/// </summary>
	private IEnumerator WaitRoundFinished() 
	{
		yield return new WaitForSeconds(2.0f);
		wasThrowArray[0] = false;
		wasThrowArray[1] = false;
		firstThrow = false;
		hud.ShowRollButton(true);
	}

	/// <summary>
	/// HUD starts this for every roll after the first, giving the reset camera two seconds before
	/// both dice are thrown.
	/// </summary>
	public IEnumerator WaitCameraStops() 
	{
		yield return new WaitForSeconds(2.0f);
		dice1.ThrowDice();
		dice2.ThrowDice();
	}

	public bool[] ResultComputed
	{
		get { return resultComputed; }
		set { resultComputed = value; }
	}

	public bool FirstThrow
	{
		get { return firstThrow; }
		set { firstThrow = value; }
	}

	public int Dice1Result
	{
		get { return dice1Result; }
		set { dice1Result = value; }
	}

	public int Dice2Result
	{
		get { return dice2Result; }
		set { dice2Result = value; }
	}

	public GameObject MainCameraGO
	{
		get { return mainCameraGO; }
		set { mainCameraGO = value; }
	}

	public bool IsRoundDisplayed
	{
		get { return isRoundDisplayed; }
		set { isRoundDisplayed = value; }
	}

	public int CurrentBet
	{
		get { return currentBet; }
		set { currentBet = value; }
	}

	public int BetCoin
	{
		get { return betCoin; }
		set { betCoin = value; }
	}

	public int Credit
	{
		get { return credit; }
		set { credit = value; }
	}

	public int BetType
	{
		get { return betType; }
		set { betType = value; }
	}

	public int ResultType
	{
		get { return resultType; }
		set { resultType = value; }
	}

	public bool IsWin
	{
		get { return isWin; }
		set { isWin = value; }
	}

	public MainCamera MainCamera
	{
		get { return mainCamera; }
		set { mainCamera = value; }
	}

	public Dice Dice1
	{
		get { return dice1; }
		set { dice1 = value; }
	}

	public Dice Dice2
	{
		get { return dice2; }
		set { dice2 = value; }
	}

	public void BlockHUD(bool b)
	{
		hud.Block(b);
	}
}
