/*
 * Places a marker over the child of Target named inSidePlacement, follows it each frame and hides
 * it while it is behind the camera. ButtonPress removes the marker and calls getPowerhit(55f) on
 * Target's Charactor.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerAttackTarget : MonoBehaviour {
	public GameObject Target;
	public string inSidePlacement;
	private Vector3 Tposition;
	public Image TargetMarkImage;
	public void Start()
	{
		TargetMarkImage = GetComponent<Image>();
		if(Target.transform.parent!=null)
		{
			Tposition = Camera.main.WorldToScreenPoint(Target.transform.FindChild(inSidePlacement).transform.position);
		}
		else
		{
			Tposition = Camera.main.WorldToScreenPoint(Target.transform.FindChild(inSidePlacement).transform.position);
		}
	}
	public void Update () {

	if(Target)
	{
		if(Target.transform.parent!=null)
		{
			Tposition = Camera.main.WorldToScreenPoint(Target.transform.FindChild(inSidePlacement).transform.position);
		}
		else
		{
			Tposition = Camera.main.WorldToScreenPoint(Target.transform.FindChild(inSidePlacement).transform.position);
		}
		if(Tposition.z>0) {
			if(TargetMarkImage.enabled==false) TargetMarkImage.enabled=true;
				TargetMarkImage.rectTransform.position = new Vector3(Tposition.x , Tposition.y , Tposition.z);
		} else {
			if(TargetMarkImage.enabled==true) TargetMarkImage.enabled=false;
		}
	}
}
	public void ButtonPress()
	{
	 	Charactor Ctarget = Target.GetComponent<Charactor>();
		// Destroy takes effect at the end of the frame, so the hit on the next line still runs.
		Destroy(gameObject);
		Ctarget.getPowerhit(55f);
	}
}
