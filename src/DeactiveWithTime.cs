/*
 * Deactivates its GameObject time seconds after Start and again after each enable.
 */
using UnityEngine;

public class DeactiveWithTime : MonoBehaviour {
	public float time =0f;
	// Use this for initialization
	void Start () {
		Invoke ("DeactiveObj", time);

	}
	void OnEnable()
	{
		Invoke ("DeactiveObj", time);

	}
		
	void DeactiveObj()
	{
		gameObject.SetActive (false);
	}

}
