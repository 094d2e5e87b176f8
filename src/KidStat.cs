/*
 * Plain data record for one kid, kept in UserPrefs.KidStat and read by Kid and KidTimeControl. The
 * constructor starts growth at 0, health and hunger at half, two unlearned ability slots and every
 * flag false, with all four times left at the default DateTime, earlier than any real clock time.
 */
using UnityEngine;

public class KidStat {

	public float GrowthLevel;
    public float HealthLevel;
    public float HungerLevel;
    public bool isGrowing;
    public bool isDead;
    public bool isHungery;
    public bool isDying;
    public bool IsInprocess;
    public int isGrown;
    public bool isSendingNotification;
    public System.DateTime StartTime;
    public System.DateTime HungerTime;
    public System.DateTime HealthTime;
    public System.DateTime AbilityLearnTime;
    public int AbilityCounter;
    public bool[] Abilities;

    public KidStat(){
        GrowthLevel = 0f;
		HealthLevel = 0.5f;
		HungerLevel = 0.5f;
        isGrown = 0;
        AbilityCounter = 0;
        Abilities = new bool[2];
        isGrowing = isDead = isHungery = isDying = isSendingNotification = IsInprocess = false;
        StartTime=new System.DateTime();
        HungerTime=new System.DateTime();
        HealthTime=new System.DateTime();
        AbilityLearnTime=new System.DateTime();
    }
}
