/*
 * Keeps this object over the tagged Player on x and z at its own height, retrying the lookup each
 * frame until a Player exists.
 */
using UnityEngine;

public class MoveWithCamera : MonoBehaviour {
	private GameObject TargetObject;
	private void Start ()
	{
		TargetObject = GameObject.FindWithTag ("Player");
	}
	// Update is called once per frame
	void Update () {
		if(TargetObject) {
			transform.position = new Vector3(TargetObject.transform.position.x,transform.position.y,TargetObject.transform.position.z);
		} else {
			Start();
		}
	}
}
