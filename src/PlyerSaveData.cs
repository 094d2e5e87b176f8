/*
 * Builds the player's group at scene start and keeps its saved roster. On the first run it spawns
 * the leader, records it and sets the first-run flag two seconds later. On later runs LoadRecord
 * respawns the leader, the partners and the saved kids. Start then sets up quests, animals, HUD,
 * cubs and game state, and collects the leader and partners into Pride. The roster is a Hashtable
 * from keys "1".."Count" to ID|Name|Gender|Position|Color strings; SaveUnit and RemoveUnit keep
 * its keys contiguous, and each change is written back to UserPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Utility;
using Smart.People.Lib;
using System;

public class PlyerSaveData : MonoBehaviour {
	
	public Hashtable PlayerRecord = new Hashtable();
	public Transform PlayerStartPosition;
    public GameObject AllAnimals;
    public GameObject tutorialAnimals;
	public string RecordString;
	
	private GameObject spawnedLeopard;
	private int count;
	private Controller spawnedController;
	private string Name;
	private string ID;
	public List<GameObject> Pride;
	public List<GameObject> Cubs = new List<GameObject>();


	  
	void Start(){
		UserPrefs.Load ();
		if(!UserPrefs.FirstTimeGameRun)
		{
			 
			// Setting the flag two seconds later keeps the first-run state for the leader spawned
			// below, whose PlayerStatsSystem reads it on creation and starts with full stats.
			Invoke("SaveFirstRun", 2f);
			 
			Name = Constants.Main_Lion_Names[0];//Only for first  time no code for genders
			count = PlayerRecord.Count;
			spawnedLeopard = (GameObject)Instantiate(Resources.Load("Prefabs/SnowLeopardPlayer"),PlayerStartPosition.position, PlayerStartPosition.rotation);
			// Integer Random.Range excludes 15, so the ID is the name followed by 1 to 14.
			ID = Name + UnityEngine.Random.Range(1,15);
			spawnedLeopard.GetComponent<Controller>().DataKey = ID;
			// Field order ID|Name|Gender|Position|Color must stay fixed: LoadRecord reads field 0
			// as the DataKey and field 2 as the gender. Vector3.ToString separates with commas, so
			// the position stays one field.
			RecordString = ID + "|" + Name + "|M|" + PlayerStartPosition.position + "|" + spawnedLeopard.transform.FindChild("LeopardMesh").GetComponentInChildren<SkinnedMeshRenderer>().material.color.ToHexStringRGB();
			// count was the roster size, so an empty roster puts the leader under key "1".
			PlayerRecord.Add((++count).ToString(),RecordString);
			SaveRecord();
			
			spawnedController = spawnedLeopard.GetComponent<Controller>();
			spawnedController.Data = RecordString;
			spawnedController.SetData();
			Camera.main.GetComponent<SmoothFollow>().target = spawnedLeopard.transform.FindChild("FollowTarget").transform;
		}
		else
			LoadRecord();
		 
		 
		SingletonForScripts<QuestManager>.Instance.setQuest();
		SingletonForScripts<GameManager>.Instance.LoadDataAfterUserPrefLoad();
		if(UserPrefs.IsTutorialFinished)
		{
			if(GameObject.FindWithTag("TutorialManager")) {GameObject.FindWithTag("TutorialManager").transform.parent.gameObject.SetActive(false);}
			AllAnimals.SetActive(true);
		}
		else
		{
			tutorialAnimals.SetActive(true);
		}
		
		
		
		SingletonForScripts<GameManager>.Instance.SpecialAttackButtons();
		SingletonForScripts<UIReferenceManager>.Instance.HideHud();
		StartCoroutine(ShowQuestPanel());

        // From level 6, a saved cub that has not grown up joins as a partner; ActiveCubAsPartner
        // then clears hasCub and sets isGrownCubUp, so this happens once. Otherwise a cub spawns
        // only if hasCub is set.
        if (UserPrefs.CurrentLevel >= 6 && UserPrefs.hasCub && !UserPrefs.isGrownCubUp)
        {
            ActiveCubAsPartner();
        }
        else
        {
            ActiveCub();
        }
		SingletonForScripts<QualitySetting>.Instance.Start();
		SingletonForScripts<GameManager>.Instance.SetGameState(GameManager.GameState.GamePlay);
		// Runs after LoadRecord has tagged the loaded partners, so they are included in Pride.
		SetPride();
		SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:Start");
		
	}

	public void SaveFirstRun(){
		UserPrefs.FirstTimeGameRun = true;
		UserPrefs.Save ();
	}

	public void LoadControlTutorial(){
		StartCoroutine(startTutorialWithdelay());
		
	}
	
	IEnumerator ShowQuestPanel()
	{
		yield return new WaitForSeconds(3f);
		SingletonForScripts<UIReferenceManager>.Instance.ShowQuest();
	}
	
	IEnumerator startTutorialWithdelay()
	{
		
		SingletonForScripts<UIReferenceManager>.Instance.HideHud();
		// The joystick tutorial runs until UserPrefs.JoyStickTutorial is set, then the quest
		// tutorial loads; with the tutorial finished only the HUD hide remains.
		if(!UserPrefs.IsTutorialFinished && !UserPrefs.JoyStickTutorial)
		{
			GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().Tutorial= TutorialManager.TutorialState.JoyStick;
			GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().ShowTutorialData();
			SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
		}
		else if (!UserPrefs.IsTutorialFinished)
		{
			GameObject.FindWithTag("LevelManager").GetComponent<QuestManager>().questStat.LoadTutorial();
			SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
		}
		
		yield return new WaitForSeconds(0.1f);
		Debug.Log("SHow hud and inside tutorial part");
		
		
	}
	
	
	
	
	
	/// <summary>
	/// Updates the entry whose ID field is ID, or else appends one under the key Count+1.
	/// </summary>
	public void SaveUnit(string ID,string Name,string Gender,Vector3 StartPosition,string tintColor)
	{
		Debug.Log ("Start position is : " + StartPosition);
		count = PlayerRecord.Count;
		RecordString = ID + "|" + Name + "|" + Gender +"|" + StartPosition.ToString() +"|" + tintColor;
		for (int i = 0; i < count; i++) {
			// Keys run from "1" to Count, so i+1 visits each, and field 0 is the ID. With records
			// A under 1 and B under 2, ID B overwrites key 2 and ID C is added under 3.
			if(PlayerRecord[(i+1).ToString()]!= null && PlayerRecord[(i+1).ToString()].ToString().Split(new char[]{'|'})[0] == ID)
			{
				Debug.Log("This id is there : " + ID);
				PlayerRecord[(i+1).ToString()] = RecordString;
				SaveRecord();
				return;
			}
		}

		PlayerRecord.Add((++count).ToString(),RecordString);
		SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:Pride " + count);
		SaveRecord();
		
	}
	
	/// <summary>
	/// Shifts every record after the first match down one key and drops the last key, so keys stay
	/// 1..Count-1; removing key 2 of 4 copies 3 to 2 and 4 to 3, then removes 4. An unknown ID
	/// changes and saves nothing.
	/// </summary>
	public void RemoveUnit(string ID)
	{
		count = PlayerRecord.Count;
		for (int i = 0; i < count; i++) {
			if(PlayerRecord[(i+1).ToString()]!= null && PlayerRecord[(i+1).ToString()].ToString().Split(new char[]{'|'})[0] == ID)
			{
				Debug.Log("This id is there : " + ID);
				for (int j = i + 1; j < count; j++)
					PlayerRecord[j.ToString()] = PlayerRecord[(j+1).ToString()];
				PlayerRecord.Remove(count.ToString());
				SaveRecord();
				return;
			}

		}
	}

    public void ActiveCub()
    {
        if (UserPrefs.hasCub)
        {
            Instantiate(Resources.Load("WolfPrefabsRagdoll/Cub"), GameObject.Find("Cub Area").transform.position, Quaternion.identity);
        }
    }
     
     /// <summary>
     /// The new partner spawns 15 units off on x and z from the Player-tagged object, which must
     /// already exist, and gets a random name; integer Random.Range reaches every index of
     /// Lion_Names.
     /// </summary>
     public void ActiveCubAsPartner(){
        UserPrefs.hasCub = false;
        UserPrefs.isGrownCubUp = true;
        GameObject cub = (GameObject)Instantiate(Resources.Load("Prefabs/SnowLeopard_Player_Partner"), GameObject.FindWithTag("Player").transform.position + new Vector3(15,0,-15), Quaternion.identity);
        cub.GetComponent<Controller>().Name = Constants.Lion_Names[UnityEngine.Random.Range(0,Constants.Lion_Names.Length)];
        cub.gameObject.name = cub.GetComponent<Controller>().Name;
        cub.GetComponent<Controller>().SaveData();
        UserPrefs.ActiveClanMembers++;
        UserPrefs.KidToClan++;
        UserPrefs.ClanMemberStat.Add(new ClanMemberStat(false, false, true, true, cub.GetComponent<Controller>().DataKey));
        UserPrefs.Save();
     }
    
	
	public void SaveRecord()
	{
		UserPrefs.PlayerRecord = PlayerRecord;
		UserPrefs.Save ();
	}
	
	public void LoadRecord()
	{
		UserPrefs.Load ();
		PlayerRecord = new Hashtable();
		PlayerRecord = UserPrefs.PlayerRecord;
		
		for (int i = 0; i < PlayerRecord.Count; i++) 
		{
			// Key 1 is always the leader, spawned at PlayerStartPosition and followed by the
			// camera; every later key spawns a partner at the origin.
			if(i==0){
				spawnedLeopard = (GameObject)Instantiate(Resources.Load("Prefabs/SnowLeopardPlayer"),PlayerStartPosition.position, PlayerStartPosition.rotation);
				spawnedController = spawnedLeopard.GetComponent<Controller>();
				spawnedController.DataKey = PlayerRecord[(i+1).ToString()].ToString().Split(new char[]{'|'})[0];
				spawnedController.Data = PlayerRecord[(i+1).ToString()].ToString();
				spawnedController.SetData();
				Camera.main.GetComponent<SmoothFollow>().target =spawnedLeopard.transform.FindChild("FollowTarget").transform;
			}
			else {
				// Missing keys are skipped.
				if(PlayerRecord[(i+1).ToString()]== null)continue;
				if(PlayerRecord[(i+1).ToString()].ToString().Split(new char[]{'|'})[2] == "M")
				{
					spawnedLeopard = (GameObject)Instantiate(Resources.Load("Prefabs/SnowLeopard_Player_Partner"),new Vector3(0,0,0), Quaternion.identity);
					spawnedController = spawnedLeopard.GetComponent<Controller>();
					spawnedController.DataKey = PlayerRecord[(i+1).ToString()].ToString().Split(new char[]{'|'})[0];
					spawnedController.Data = PlayerRecord[(i+1).ToString()].ToString();
					
					spawnedController.SetData();
				}
				if(PlayerRecord[(i+1).ToString()].ToString().Split(new char[]{'|'})[2] == "F")
				{
					spawnedLeopard = (GameObject)Instantiate(Resources.Load("Prefabs/SnowLeopard_Player_Partner"),new Vector3(0,0,0), Quaternion.identity);
					spawnedController = spawnedLeopard.GetComponent<Controller>();
					spawnedController.DataKey = PlayerRecord[(i+1).ToString()].ToString().Split(new char[]{'|'})[0];
					spawnedController.Data = PlayerRecord[(i+1).ToString()].ToString();
					
					spawnedController.SetData();
				}
				
				spawnedLeopard.gameObject.tag = "PlayerPartner";
				spawnedLeopard.GetComponent<NavMeshAgent>().enabled = false;
				spawnedLeopard.GetComponent<NavMeshAgent>().enabled = true;
			}
		}
		
		//Handling of kids
		for(int i=0;i<UserPrefs.Kids;i++)
		{
			// Kids with isGrown of 2 or more use the grown prefab; each spawns 5 to 14 units along
			// x from Cub Area. KidStat needs at least UserPrefs.Kids entries.
			if(UserPrefs.KidStat[i].isGrown >= 2)
			Cubs.Add((GameObject)Instantiate(Resources.Load("WolfPrefabsRagdoll/CubGrown"),GameObject.Find("Cub Area").transform.position + new Vector3((float)UnityEngine.Random.Range(5,15),0,0), UnityEngine.Quaternion.identity));
			else 
			Cubs.Add((GameObject)Instantiate(Resources.Load("WolfPrefabsRagdoll/Cub"), GameObject.Find("Cub Area").transform.position + new Vector3((float)UnityEngine.Random.Range(5,15),0,0), UnityEngine.Quaternion.identity));
		}
		
		 
		
	}

	/// <summary>
	/// Rebuilt on each call: the Player-tagged object first, then each object tagged PlayerPartner
	/// at that moment, so partners untagged on death drop out.
	/// </summary>
	public void SetPride()
	{
		Pride = new List<GameObject> ();
		//check active player
		Pride.Add(GameObject.FindWithTag ("Player"));

		GameObject[] Clan = GameObject.FindGameObjectsWithTag ("PlayerPartner");
		foreach(GameObject Member in Clan)
			Pride.Add (Member);

	}
}
