/*
 * Drives one kid card in the hatchery menu, tied by kidIndex to UserPrefs.KidStat and to the
 * LevelManager's PlyerSaveData.Cubs list of scene cubs. OnEnable shows the dead overlay, or fades
 * and locks the card while the kid is growing or in process. Update counts down the growth or
 * ability timer and, once growth time has passed, marks the kid grown and swaps in the grown cub
 * model. OnButtonClick buys growth with gems, turns the kid into a spawned clan partner, or
 * discards a dead kid; removals renumber the remaining cards so indices stay aligned with the
 * shortened lists.
 */
using UnityEngine;
using UnityEngine.UI;

public class Kid : MonoBehaviour {

    public Image HungerBar;
    public Image HealthBar;
    public Image GrowthBar;
    public int kidIndex;
    public GameObject GrowNowBtn;
    public GameObject AddToClanBtn;
    public GameObject FeedBtn;
    public GameObject deadOverlay;
    public GameObject AbilityBtn;
    public Text timerText;

    private GameObject playerGameObject;
    private System.Collections.Generic.List<GameObject> AllCubs;

	void Start () {
        playerGameObject = GameObject.FindWithTag("Player");
	}

    /// <summary>
    /// Public because Kids calls it again right after setting kidIndex; any automatic call during
    /// Instantiate reads the prefab's kidIndex instead.
    /// </summary>
    public void OnEnable()
    {
        SingletonForScripts<GAManager>.Instance.LogDesignEvent("Gameplay:HatcheryMenuShown");
            AllCubs = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<PlyerSaveData>().Cubs;
            if (!UserPrefs.KidStat[kidIndex].isDead) { 
                playerGameObject = GameObject.FindWithTag("Player");
                if (UserPrefs.KidStat[kidIndex].isGrowing || UserPrefs.KidStat[kidIndex].IsInprocess)
                {
                    timerText.enabled=true;
                    // Half alpha and no interaction lock the card until Update finds the timer has
                    // run out.
                    ContainerState(false, 0.5f);
                }
                else
                {
                    timerText.enabled = false;
                    ContainerState(true, 1.0f);
                }
                UpdateBars();
            }
            else
            {
                deadOverlay.SetActive(true);
            }
    }
    void UpdateBars()
    {
        GrowthBar.fillAmount = UserPrefs.KidStat[kidIndex].GrowthLevel;
        HungerBar.fillAmount = UserPrefs.KidStat[kidIndex].HungerLevel;
        HealthBar.fillAmount = UserPrefs.KidStat[kidIndex].HealthLevel;
        if (UserPrefs.KidStat[kidIndex].HealthLevel <= 0)
        {
            deadOverlay.SetActive(true);
        }
    }
    void Update()
    {
       
            if (UserPrefs.KidStat[kidIndex].isGrowing)
            {
                // While growing, StartTime is the moment growth ends: before it the countdown is
                // shown, after it growth completes once and isGrowing is cleared so this branch is
                // not entered again.
                if (UserPrefs.KidStat[kidIndex].StartTime > System.DateTime.Now)
                {
                    timerText.text = TimeFormatString(RemainingTime(UserPrefs.KidStat[kidIndex].StartTime));
                }
                else
                {
                    timerText.enabled = false;
                    UserPrefs.KidStat[kidIndex].isGrowing = false;
                    UserPrefs.KidStat[kidIndex].GrowthLevel = 20-1;
                    // For a kid at isGrown 0 this makes it 1, then IsKidGrown swaps in the grown
                    // cub model and raises it to 2.
                    UserPrefs.KidStat[kidIndex].isGrown++;
                    IsKidGrown();
                    ContainerState(true, 1.0f);
                }
            }
            else if (UserPrefs.KidStat[kidIndex].AbilityLearnTime > System.DateTime.Now)
            {
                timerText.text = TimeFormatString(RemainingTime(UserPrefs.KidStat[kidIndex].AbilityLearnTime));
            }
            else
            {
            } 
            // Runs every frame, so the dead overlay appears as soon as HealthLevel drops to 0 or
            // below.
            UpdateBars();
    }

    public void OnButtonClick(string action)
    {
        switch(action)
        {
            case "Grow":
                // Strictly more than 10 is needed, so a balance of exactly 10 gems is refused.
                if (UserPrefs.Gems > 10)
                {
                    UserPrefs.Gems -= 10;
                    UserPrefs.KidStat[kidIndex].GrowthLevel = 20-1;
                    UserPrefs.KidStat[kidIndex].isGrown++;
                    IsKidGrown();
                    SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Clan", "Kid");
                }
                else
                {
                    SingletonForScripts<UIReferenceManager>.Instance.HideKidMenu();
                    GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>().ShowPopup("You do not have enough gems.");
                }
                UserPrefs.Save();
                break;
            case "AddToClan":
                if (UserPrefs.ActiveClanMembers < 4)
                {
                    // With KidStat's default two ability slots, AbilityCounter 0 or 1 passes and 2
                    // fails.
                    if (UserPrefs.KidStat[kidIndex].Abilities.Length > UserPrefs.KidStat[kidIndex].AbilityCounter)
                    {
                        GameObject Partner = (GameObject)Instantiate(Resources.Load("Prefabs/SnowLeopard_Player_Partner"), playerGameObject.transform.position + new Vector3(5.0f, 0.0f, 5.0f), Quaternion.identity);
                        Partner.GetComponent<Controller>().AddToClan();
                        UserPrefs.ActiveClanMembers++;
                        UserPrefs.KidToClan++;
                        UserPrefs.Kids--;
                        Destroy(AllCubs[kidIndex].gameObject);
                        UserPrefs.ClanMemberStat.Add(new ClanMemberStat(false, false, true, true,Partner.GetComponent<Controller>().DataKey));
                        Time.timeScale = 1.0f;
                        // Destroy takes effect at the end of the frame, so the steps below still
                        // run with this card's kidIndex.
                        Destroy(gameObject);
                        // KidStat and AllCubs must lose the same index; ShiftLaterCards removes
                        // the AllCubs entry and renumbers the later cards.
                        UserPrefs.KidStat.RemoveAt(kidIndex);
                        ShiftLaterCards();
                        SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Clan", "Kid");
                    }
                    else
                    {
                        SingletonForScripts<UIReferenceManager>.Instance.HideKidMenu();
                        GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>().ShowPopup("Kid is not ready yet. Spend some time to teach kid abilities");
                    }
                }
                else
                {
                    SingletonForScripts<UIReferenceManager>.Instance.HideKidMenu();
                    GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>().ShowPopup("Clan has reached it's limit.");
                }
                UserPrefs.Save();
                break;
            case "Dead":
                if (UserPrefs.KidStat[kidIndex].isDead)
                {
                    UserPrefs.Kids--;
                    Destroy(gameObject);
                    UserPrefs.KidStat.RemoveAt(kidIndex);
                    ShiftLaterCards();
                }
                break;
            case "freegems":
                SingletonForScripts<GAManager>.Instance.LogDesignEvent("Store:FreeGems");
                UnityAdsHelper.ShowAd("rewardedVideo");
                UserPrefs.Save();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Example: removing card 1 of cards 0 to 3 turns the cards holding 2 and 3 into 1 and 2,
    /// matching the shortened lists; this card keeps its own index because it is not greater.
    /// </summary>
    void ShiftLaterCards()
    {
        AllCubs.RemoveAt(kidIndex);
        foreach (Kid card in transform.parent.GetComponentsInChildren<Kid>())
        {
            if (card.kidIndex > kidIndex)
            {
                card.kidIndex--;
            }
        }
    }

    void ContainerState(bool interact,float alpha)
    {
        gameObject.GetComponent<CanvasGroup>().alpha = alpha;
        gameObject.GetComponent<CanvasGroup>().interactable = interact;
    }

    string TimeFormatString(System.TimeSpan time)
    {
          // TotalHours keeps whole days in the hour field: 1 day, 2 hours, 5 minutes and 9 seconds
          // prints 26:05:09.
          return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
    }
    System.TimeSpan RemainingTime(System.DateTime endTime)
    {
        return (endTime - System.DateTime.Now);
    }
    /// <summary>
    /// Acts whenever isGrown is at least 1 and raises it again; the grown cub spawns 5 to 14 units
    /// along x from Cub Area, since the integer Random.Range excludes its upper bound.
    /// </summary>
    void IsKidGrown()
    {
        if (UserPrefs.KidStat[kidIndex].isGrown >= 1)
        {
            Destroy(AllCubs[kidIndex].gameObject);
            AllCubs[kidIndex] = (GameObject)Instantiate(Resources.Load("WolfPrefabsRagdoll/CubGrown"), GameObject.Find("Cub Area").transform.position + new Vector3(Random.Range(5, 15), 0.00f, 0.00f), Quaternion.identity);
            UserPrefs.KidStat[kidIndex].isGrown++;
        }
    }
}
