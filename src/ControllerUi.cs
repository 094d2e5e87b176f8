/*
 * Forwards UI button presses to the Controller on whichever object carries the Player tag, looking
 * it up again on each press so a change of leader is picked up. For locked buttons it opens a buy
 * popup once no PopUp-tagged object is left, checking once a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControllerUi : MonoBehaviour {
	
	public GameObject ActivePlayerGameObject; // need to be public
	bool isClicked;
	// Use this for initialization
	void Start () {

		ActivePlayerGameObject = GameObject.FindWithTag("Player");

	}
	
	public void setActivePlayer()
	{
		ActivePlayerGameObject = GameObject.FindWithTag("Player");
	}
	
	public void onButtonPress(string source)
	{
		setActivePlayer();
		if(ActivePlayerGameObject != null)
			ActivePlayerGameObject.GetComponent<Controller>().UIButtonPress(source);
		else
		{
			setActivePlayer();
		}
	}
	
	public void AttackButton()
	{
		setActivePlayer();
		if(ActivePlayerGameObject != null)
			ActivePlayerGameObject.GetComponent<Controller>().AttackButtonPress();
		else
		{
			setActivePlayer();
		}
	}

	public void OnLockButtonPress(string ID)
	{
		// isClicked ignores further presses until the coroutine has created its popup, so repeated
		// taps queue at most one.
		if(!isClicked){
			isClicked = true;

		StartCoroutine(ShowBuypopup(ID));
		}
	}

	IEnumerator ShowBuypopup(string ID)
	{	

		while(GameObject.FindWithTag("PopUp"))
		{
			Debug.Log("there is popup");
			yield return new WaitForSeconds(1f);
		}

		GameObject g = (GameObject)Instantiate(Resources.Load("UI/Buy"));
		if ( ID.Contains("Power")){
			g.GetComponent<PopUp>().BuyPowerAttack = true;
		}
		if ( ID.Contains("Electric"))
		{
			g.GetComponent<PopUp>().BuyElectricAttack= true;
		}

		isClicked = false;

	}
}
