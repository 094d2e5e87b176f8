/*
 * Each frame, turns this object toward a point five units below target, by at most speed radians
 * per second, and shows its child mesh only while target is set.
 */
using UnityEngine;

public class Direction : MonoBehaviour {

	public Transform target;
	public float speed;


	// Update is called once per frame
	void Update () {
		if (target) {
			GetComponentInChildren<MeshRenderer>().enabled=true;
			Vector3 direction = new Vector3(target.position.x,
			                                target.position.y-5f,
			                                target.position.z) - this.transform.position;
			float singleStep = speed * Time.deltaTime;
			Vector3 newDirection = Vector3.RotateTowards(this.transform.forward, direction, singleStep, 0f);
			this.transform.rotation = Quaternion.LookRotation(newDirection);
		}
		else
		{
			GetComponentInChildren<MeshRenderer>().enabled=false;
		}

	}
}
