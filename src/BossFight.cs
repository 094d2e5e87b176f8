using UnityEngine;

/// <summary>
/// Empty; it has no behaviour.
/// </summary>
public class BossFight : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
