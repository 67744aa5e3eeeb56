/*
 * Spins its object on all three axes; the angle step grows by one each frame, so the spin keeps
 * speeding up.
 */
using UnityEngine;

public class SpinDice : MonoBehaviour {

	public float speed;
	private Vector3 eulerAngles;

	void Start () {
		eulerAngles  = Vector3.zero;
	}
	
	void Update () {
		eulerAngles.x = eulerAngles.x + 1;
		eulerAngles.y = eulerAngles.y + 1;
		eulerAngles.z = eulerAngles.z + 1;

		transform.Rotate(eulerAngles * Time.deltaTime * speed);
	}
}
