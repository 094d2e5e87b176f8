/*
 * Eases the SmoothFollow distance toward 3 when this trigger touches Ground-tagged colliders and
 * toward 8 when it leaves them, moving only while moveCamera is set.
 */
using UnityEngine;


public class CameraCollision : MonoBehaviour
{
	public UnityStandardAssets.Utility.SmoothFollow CameraSmoothFollow;
	private bool moveCamera;

	private float targetDistance;


	// Use this for initialization
	void Start ()
	{
		targetDistance = CameraSmoothFollow.distance;
		moveCamera = false;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Ground")
		{
			targetDistance = 3f;
			moveCamera = true;
			// Movement started by entering stops after 10 seconds, whatever distance it has
			// reached.
			Invoke("resetMoveCamera", 10.0f);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Ground")
		{
			targetDistance = 8f;
			moveCamera = true;
		}
	}

	void resetMoveCamera()
	{
		moveCamera = false;
	}

	// Update is called once per frame
	void Update ()
	{
		if (moveCamera)
		{
	        // Each frame closes a deltaTime share of the gap, about 1.7% at 60 fps, so the
	        // approach slows near the target.
	        CameraSmoothFollow.distance = Mathf.Lerp(CameraSmoothFollow.distance, targetDistance, Time.deltaTime * 1f);
		}
	}
}
