/*
 * Follows a target from an offset of one unit right, five up and one back, eased by SmoothDamp
 * over 0.6 seconds while looking at it. It reports movement whenever its rotation changed since
 * the previous frame.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour 
{
	public Transform target;
	private Vector3 position;
	private Quaternion cameraPrevRotation;
	private bool isCameraMoving = false;

	private float dampTime = 0.6f;
	private Vector3 velocity = Vector3.zero;

	void Update () 
	{
		CheckCameraMovement();

		Vector3 position = target.position;
		position.z -= 1;
		position.y += 5;
		position.x += 1;
		transform.position = Vector3.SmoothDamp(transform.position, position, ref velocity, dampTime);
		transform.LookAt(target);
	}

	private void CheckCameraMovement()
	{
		if (cameraPrevRotation != gameObject.transform.rotation)
		{
			isCameraMoving = true;
		} else {
			isCameraMoving = false;
		}
		cameraPrevRotation = gameObject.transform.rotation;
	}

	public bool IsCameraMoving
	{
		get { return isCameraMoving; }
		set { isCameraMoving = value; }
	}
}
