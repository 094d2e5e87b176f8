/*
 * Keeps an on-screen marker over Target by projecting its world position each frame, and hides the
 * marker while the target is behind the camera. setFinalTarget passes Target to the player's
 * Controller for an electric attack.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElectricAttakMarkTarget : MonoBehaviour {
	public Transform Target;
	private Vector3 Tposition;
	public Image TargetMarkImage;
	public GameObject Indecator;
	// Use this for initialization
	void Start () {
		TargetMarkImage = GetComponent<Image>();
		if(!UserPrefs.IsTutorialFinished && !UserPrefs.UseElectricAttackTutorial)
		{
			Indecator.SetActive(true);
		}
	}
	
	public void Update () {
		if(Target) {
			Tposition = Camera.main.WorldToScreenPoint(Target.position);
			// A positive z from WorldToScreenPoint means the point lies in front of the camera.
			if(Tposition.z>0) {
				if(TargetMarkImage.enabled==false) TargetMarkImage.enabled=true;
				TargetMarkImage.rectTransform.position = new Vector3(Tposition.x,Tposition.y,Tposition.z);
			}
			else {
				if(TargetMarkImage.enabled==true) TargetMarkImage.enabled=false;
			}
		}
	}
	public void setFinalTarget() {
		Controller controller = GameObject.FindWithTag("Player").GetComponent<Controller>(); 
		controller.ElectricAttackOnSelectedTarget(Target);
	}
}
