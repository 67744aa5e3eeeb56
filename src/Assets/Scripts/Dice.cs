/*
 * Drives one physical die: it launches itself with random torque and a forward push, then watches
 * its rigidbody until it comes to rest and reports the top face to GameController. Each die finds
 * its slot in the controller's shared CanThrowArray and WasThrowArray by its object name, Dice1 or
 * Dice2. Settling is tracked only once both dice are marked thrown. The HUD stays blocked while a
 * die is still moving.
 */
using UnityEngine;
using System.Collections;

public class Dice : MonoBehaviour 
{		
	private const string GAME_CONTROLLER 			= "GameController";
	private Vector3 initialPosition;
	private GameController gc;
	public Transform mainCamera;
	private bool isMoving;
	public GameObject dice;

	void Awake() 
	{
		GameObject gameControllerObj = GameObject.FindGameObjectWithTag(GAME_CONTROLLER);
		gc = gameControllerObj.GetComponent<GameController>();
	}

	void Start () 
	{
		GetComponent<Rigidbody>().useGravity = false;
		initialPosition = transform.position;
		isMoving = false;
	}

	private int ComputeAngle(int position)
	{
		int angle = -1;

		switch (position)
		{
			case 1: angle =  0;
				break;
			case 2: angle =  90;
				break;
			case 3: angle =  180;
				break;
			case 4: angle =  270;
				break;
			case 5: angle =  360;
				break;
		}

		return angle;
	}

	public void ResetPosition()
	{
		GetComponent<Rigidbody>().useGravity = false;
		transform.position = initialPosition;
		// Random.Range with int arguments excludes the upper bound, so each axis gets 0, 90, 180
		// or 270 degrees and the reset pose keeps a face aligned with an axis.
		int ax = ComputeAngle(Random.Range(1, 5));
        int ay = ComputeAngle(Random.Range(1, 5));
        int az = ComputeAngle(Random.Range(1, 5));
		Quaternion rotation = Quaternion.Euler(ax, ay, az);
		transform.rotation = rotation;

		if (name == "Dice1")
		{
			gc.CanThrowArray[0] = false;
		}
		else if (name == "Dice2")
		{
			gc.CanThrowArray[1] = false;
		}							
	}

	private IEnumerator WaitASecond(float waitTime) 
	{
		yield return new WaitForSeconds(waitTime);
	}

	public void ThrowDice()
	{
		GetComponent<Rigidbody>().useGravity = true;
		int rx = Random.Range(7000, 8000);
		int ry = Random.Range(7000, 8000);
		int rz = Random.Range(7000, 8000);
		Vector3 rotation = new Vector3(rx, ry, rz);
		GetComponent<Rigidbody>().AddTorque(rotation);

		int directionZ = Random.Range(100000, 120000);
		Vector3 direction = new Vector3(0.0f, 0.0f, directionZ); 
		GetComponent<Rigidbody>().AddForce(direction);

		if (name == "Dice1")
		{
			gc.CanThrowArray[0] = false;
			gc.WasThrowArray[0] = true;
		}
		else if (name == "Dice2")
		{
			gc.CanThrowArray[1] = false;
			gc.WasThrowArray[1] = true;
		}		

		if (GetComponent<Rigidbody>().velocity != Vector3.zero)
		{
			isMoving = true;
		} 
	}

	void FixedUpdate()
	{
		if (gc.WasThrowArray[0] && gc.WasThrowArray[1])
		{
			if (isMoving)
			{
				// Unity compares Vector3 values approximately, so a tiny leftover speed already
				// counts as stopped.
				if (dice.GetComponent<Rigidbody>().velocity == Vector3.zero)
				{
					isMoving = false;
					if (name == "Dice1")
					{
						gc.CanThrowArray[0] = true;
						gc.ComputeResultDice1(dice.transform);
					}
					else if (name == "Dice2")
					{
						gc.CanThrowArray[1] = true;
						gc.ComputeResultDice2(dice.transform);
					}
					gc.BlockHUD(false);
				}
				else
				{
					gc.BlockHUD(true);
				}
			}
			else if (GetComponent<Rigidbody>().velocity != Vector3.zero)
			{
				isMoving = true;
			}
		}		
	}
}
