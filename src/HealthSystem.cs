/*
 * Sets the health bar fill to CurrentHealth/TotalHealth, fades the first CurrentPoints point
 * images in over one second and fades the rest out in 0.01 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthSystem : MonoBehaviour {
	public Image HealthBarFillImage;
	public Image[] Points;

	public void SetReferanceHealth(float TotalHealth,float CurrentHealth,int TotalPoints,int CurrentPoints)
	{
		HealthBarFillImage.fillAmount=CurrentHealth/TotalHealth;

		for(int i=0;i<Points.Length;i++){
			
			if(i<CurrentPoints){
				Points[i].CrossFadeAlpha(1,1,true);
			}
			else
			{
				Points[i].CrossFadeAlpha(0,0.01f,true);
			}
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	

}
