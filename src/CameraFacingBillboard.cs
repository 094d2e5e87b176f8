using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour {
	public Camera m_Camera;

	// Use this for initialization
	void Start () {
		m_Camera = Camera.main;
	}

	// Update is called once per frame
	void Update () {
		// Copies the camera's rotation rather than looking at its position, so every billboard
		// stays parallel to the screen.
		transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward,
		                 m_Camera.transform.rotation * Vector3.up);
	}
}
