/*
 * Ages kids in real time. Start loads saved data, cancels the local notifications flagged on clan
 * members and kids, and clears those flags. While any kid exists, every frame checks each kid: 24
 * hours after HungerTime, hunger drops by 0.2 per elapsed day, a notification is scheduled a day
 * ahead and HungerTime resets to now, with the kid marked hungry once hunger reaches 0. After
 * that, each 24 hours since HealthTime cuts health the same way until it reaches 0 and the kid is
 * marked dead.
 */
using UnityEngine;

public class KidTimeControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
        UserPrefs.Load();
        for (int i = 0; i < UserPrefs.ClanMemberStat.Count; i++)
        {
            if (UserPrefs.ClanMemberStat[i].isSendingNotification)
            {
                LocalNotification.CancelNotification(i);
                UserPrefs.ClanMemberStat[i].isSendingNotification = false;
            }
        }
        // Loops to UserPrefs.Kids rather than KidStat.Count, so KidStat must hold at least that
        // many entries.
        for (int i = 0; i < UserPrefs.Kids; i++)
        {
            if (UserPrefs.KidStat[i].isSendingNotification)
            {
                LocalNotification.CancelNotification(i);
                UserPrefs.KidStat[i].isSendingNotification = false;
            }
        }
	}

    void Update()
    {
        if (UserPrefs.Kids > 0)
        {
            SetKidStat();
        }
    }

    void SetKidStat()
    {
        for (int i = 0; i < UserPrefs.KidStat.Count; i++)
        {
            if (!UserPrefs.KidStat[i].isHungery && System.DateTime.Now - UserPrefs.KidStat[i].HungerTime >= new System.TimeSpan(24, 0, 0) && !UserPrefs.KidStat[i].isDead)
            {
                // Example: 36 hours since HungerTime takes 0.2 × 36 / 24 = 0.3 off hunger.
                UserPrefs.KidStat[i].HungerLevel -= 0.2f * (float)((System.DateTime.Now - UserPrefs.KidStat[i].HungerTime).TotalHours / 24);
                LocalNotification.SendNotification(i, System.TimeSpan.FromHours(24), "Kid Dying", "You kid is dying, come save him from dying.");
                UserPrefs.KidStat[i].isSendingNotification = true;
                if (UserPrefs.KidStat[i].HungerLevel <= 0)
                {
                    UserPrefs.KidStat[i].isHungery = true;
                }
                UserPrefs.KidStat[i].HungerTime = System.DateTime.Now;
            }
            if (UserPrefs.KidStat[i].isHungery && System.DateTime.Now - UserPrefs.KidStat[i].HealthTime >= System.TimeSpan.FromHours(24) && !UserPrefs.KidStat[i].isDead)
            {
                UserPrefs.KidStat[i].HealthLevel -= 0.2f * (float)((System.DateTime.Now - UserPrefs.KidStat[i].HealthTime).TotalHours / 24);
                if (UserPrefs.KidStat[i].HealthLevel <= 0)
                {
                    UserPrefs.KidStat[i].isDead = true;
                }
                UserPrefs.KidStat[i].HealthTime = System.DateTime.Now;
            }
        }
    }
}
