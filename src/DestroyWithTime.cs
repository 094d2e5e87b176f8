/*
 * Destroys its GameObject after time seconds; at 0.8 seconds it makes any Rigidbody kinematic and
 * retags the object Eatable.
 */
using UnityEngine;

public class DestroyWithTime : MonoBehaviour {
	public float time =0f;
	// Use this for initialization
	void Start () {
		Invoke ("DeactiveObj", time);
		Invoke ("rigbodyKinematic", 0.8f);

	}
		
	void DeactiveObj()
	{
		Destroy (this.gameObject);
	}
	void rigbodyKinematic()
	{
		if (GetComponent<Rigidbody>()) {
			GetComponent<Rigidbody>().isKinematic=true;
			gameObject.tag="Eatable";
		}

	}

}
