/*
 * Keeps one den's name, ownership and food amount in UserPrefs.DenRecord as a Name|Own|Food string
 * keyed by DenID, and puts OwnSprite on the den's MapMarker when it is owned. Call_At_Start either
 * writes the inspector values into the record and saves, when FirstTimeGameRun is false, or loads
 * saved data and parses this den's entry back into the fields. saveRecord reports a Survival quest
 * activity after the tutorial, then goes through DenSave, which stores only once the tutorial is
 * finished. DisplayStats writes the name and ownership into the LevelManager's DenStats text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DenScript : MonoBehaviour {
    public System.Collections.Hashtable DenRecord=new System.Collections.Hashtable();
    public string DenID;
    public string DenName;
    public bool OwnDen;
    public float FoodAmount;
    public Sprite OwnSprite;
    public string RecordString;
    GameObject temp;
    int count;

    public void CheckOwn()
    {
        if (GetComponent<MapMarker>())
        {
            if (OwnDen == true)
            {
                GetComponent<MapMarker>().markerSprite = OwnSprite;
                GetComponent<MapMarker>().SetMarkerImage();
            }
        }
    }

    public void Call_At_Start()
    {
       
		if (UserPrefs.FirstTimeGameRun==false)
        {
            // For example, DenName Cave, owned, with food 12.5 gives Cave|True|12.5; the True and
            // False text that bool produces is what bool.Parse reads back in setDenValues.
            RecordString = DenName + "|" + OwnDen + "|" + FoodAmount;
            if (UserPrefs.DenRecord.ContainsKey(DenID))
            {
                UserPrefs.DenRecord[DenID]=RecordString;
            }
            else
            {
                UserPrefs.DenRecord.Add(DenID, RecordString);
            }
            SaveRecord();
        }
        else
        {
            UserPrefs.Load();
            DenRecord = UserPrefs.DenRecord;
            // Indexing throws if the loaded record has no entry for DenID, so this path needs a
            // record saved earlier under the same ID.
            RecordString = DenRecord[DenID].ToString();
            setDenValues(DenRecord[DenID].ToString());
            CheckOwn();
        }
    }

    public void saveRecord()
    {
        if (UserPrefs.IsTutorialFinished)
        {
            SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Survival", DenName);
        }
        DenSave(DenID,DenName, OwnDen, FoodAmount);
        CheckOwn();
    }

    void setDenValues(string value)
    {
        string[] parts = value.Split('|');
        DenName = parts[0];
        OwnDen = bool.Parse(parts[1]);
        FoodAmount = float.Parse(parts[2]);
    }
    
    public void DisplayStats()
    {
         if(GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>().DenStats == null)
        {
            return;
        }
         if (UserPrefs.IsTutorialFinished)
         {
             if (OwnDen == true)
             {
                 GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>().DenStats.GetComponentInChildren<Text>().text = "" + DenName + "\n" +
               "Owned? : YES";
             }
             else if (OwnDen == false)
             {
                 GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>().DenStats.GetComponentInChildren<Text>().text = "" + DenName + "\n" +
                 "Owned? : NO";
             }
         } 
    }

    void DenSave(string ID, string Name, bool Own, float foodAmount)
    {
        // RecordString is refreshed even when the tutorial is unfinished and nothing is stored.
        RecordString = Name + "|" + Own + "|" + foodAmount;
        if (UserPrefs.IsTutorialFinished)
        {
            if (UserPrefs.DenRecord.ContainsKey(ID))
            {
                UserPrefs.DenRecord[ID] = RecordString;
            }
            else
            {
                UserPrefs.DenRecord.Add(ID, RecordString);
            }
            SaveRecord();
        }
    }
    void SaveRecord()
    {
        UserPrefs.Save();
    }
      
 }
