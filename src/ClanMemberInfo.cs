/*
 * Drives one clan card. It mirrors the UserPrefs.ClanMemberStat entry chosen by index into
 * buttons, labels and stat bars, and turns button presses into timed mating, hatching, kid raising
 * and unlocking. Timers keep their finish moment in ClanMemberStat.StartTime (see PrepareTime).
 * Update compares that value with DateTime.Now each frame, shows a countdown and, when a hatch
 * timer expires, records a new kid in UserPrefs.KidStat and spawns a cub. InitializeContainer is
 * the shared redraw step, called from Start, OnEnable, Update and the Unlock action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ClanMemberInfo : MonoBehaviour
{
    /// <summary>
    /// Marks a temporary kid card; Clan.OnDisable destroys only cards with this flag set.
    /// </summary>
    public bool KidToClan;
    [HideInInspector]
    public GameObject clanMemberGameObject;
    public Text nameText;
    public string gender = "M";
    /// <summary>
    /// Position in Clan.ClanMembers and key into UserPrefs.ClanMemberStat; 0 means the player's own
    /// card.
    /// </summary>
    public int index;
    public Text remainingTimeText;
    public Text processDescriptionText;

    public Image ThirstBar;
    public Image HungerBar;
    public Image HealthBar;

    public GameObject addToClanButton;
    public GameObject removeFromClanButton;
    public GameObject raiseKidButton;
    public GameObject mateButton;
    public GameObject hatchButton;
    public GameObject finishButton;
    public GameObject unlockButton;
    public GameObject revive;
    public int unlockPrice;
    public int requiredLevelToUnlock;
    public GameObject lockedSprite;
    public Image genderImage;
    /// <summary>
    /// True while a mate or hatch countdown runs. Hatch is refused until Update has cleared this
    /// flag after mating ends.
    /// </summary>
    private bool isCounting;
    private GameObject playerGameObject;
    private LevelManager levelManager;

    /// <summary>
    /// Unity calls OnEnable before Start, so playerGameObject and levelManager are already found
    /// when this runs.
    /// </summary>
    private void Start()
    {
        if (index == 0)
        {
            nameText.text = playerGameObject.GetComponent<Controller>().Name;
            clanMemberGameObject = playerGameObject;
        }
        // A saved, unfinished process resumes its countdown after a reload; Update stops it at
        // once if the finish time has already passed.
        if (UserPrefs.ClanMemberStat[index].isMate || UserPrefs.ClanMemberStat[index].isHatch)
        {
            isCounting = true;
        }
        InitializeContainer();
    }
    /// <summary>
    /// Public because Clan.UpdateItemStatus calls it directly after setting index, to redraw a card
    /// that is already active.
    /// </summary>
    public void OnEnable()
    {
        Time.timeScale = 1.0f;
        playerGameObject = GameObject.FindWithTag("Player");
        levelManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();
        InitializeContainer();
    }

    /// <summary>
    /// Redraws the card from saved state without touching timers. Only added female partners (not
    /// the player) get the mate, hatch and raise-kid controls; other added cards only get the male
    /// icon.
    /// </summary>
    private void InitializeContainer()
    {
        if (UserPrefs.ClanMemberStat[index].isAdded)
        {
            if (gender == "F" && index != 0)
            {
                genderImage.sprite = levelManager.female;
                remainingTimeText.gameObject.SetActive(true);
                processDescriptionText.gameObject.SetActive(true);

                mateButton.SetActive(true);
                // A running or finished hatch hides both buttons, and a finished or running mating
                // shows Hatch instead of Mate.
                if (UserPrefs.ClanMemberStat[index].isHatch)
                {
                    mateButton.SetActive(false);
                    hatchButton.SetActive(false);
                }
                else if (UserPrefs.ClanMemberStat[index].isMate)
                {
                    mateButton.SetActive(false);
                    hatchButton.SetActive(true);
                }
                if (UserPrefs.Kids > 0)
                {
                    // raisingKid holds the KidStat index this female is raising, or -1. Once that
                    // kid's finish time (KidStat.StartTime) has passed, the slot is freed and the
                    // button shown again; while it still runs, nothing changes here.
                    if (UserPrefs.ClanMemberStat[index].raisingKid >= 0)
                    {
                        if (UserPrefs.KidStat[UserPrefs.ClanMemberStat[index].raisingKid].StartTime <= DateTime.Now)
                        {
                            raiseKidButton.SetActive(true);
                            UserPrefs.ClanMemberStat[index].raisingKid = -1;
                        }
                    }
                    else
                    {
                        raiseKidButton.SetActive(true);
                    }
                }
            }
            else
            {
                genderImage.sprite = levelManager.male;
            }
        }
        
        // The player's card ignores the saved gender and re-reads it from the Player's Controller
        // on each redraw.
        if (index == 0)
        {
            nameText.text = playerGameObject.GetComponent<Controller>().Name;
            gender = playerGameObject.GetComponent<Controller>().isFemale ? "F" : "M";
            if (gender == "F")
            {
                genderImage.sprite = levelManager.female;
            }
            else
            {
                genderImage.sprite = levelManager.male;
            }

            clanMemberGameObject = playerGameObject;
        }
        
        if (UserPrefs.ClanMemberStat[index].isMembmerUnlocked)
        {
            GetComponent<CanvasGroup>().alpha = 1f;
            lockedSprite.SetActive(false);
            unlockButton.SetActive(false);
        }
        if(clanMemberGameObject)
        {
            // Stats are shown on a 0 to 15 scale, e.g. a CurrentHunger of 7.5 fills half the bar.
            ThirstBar.fillAmount = clanMemberGameObject.GetComponent<PlayerStatsSystem>().PlayerStatsHandler.CurrentThirst / 15f;
            HungerBar.fillAmount = clanMemberGameObject.GetComponent<PlayerStatsSystem>().PlayerStatsHandler.CurrentHunger / 15f;
            HealthBar.fillAmount = clanMemberGameObject.GetComponent<PlayerStatsSystem>().PlayerStatsHandler.CurrentHealth / 15f;
        }
    }

    private void Update()
    {
        // Only isMate is tested because Hatch can only start after mating, so isHatch set implies
        // isMate set.
        if (UserPrefs.ClanMemberStat[index].isMate && isCounting)
        {
            if (UserPrefs.ClanMemberStat[index].StartTime > DateTime.Now)
            {
                // While the timer runs, the card stays interactable but is dimmed to half opacity.
                ContainerState(true, 0.5f);
                processDescriptionText.text = UserPrefs.ClanMemberStat[index].isHatch ? "Hatcing" : "Mating";
                remainingTimeText.text = TimeFormatString(RemainingTime(UserPrefs.ClanMemberStat[index].StartTime));
            }
            else
            {
                isCounting = false;
                processDescriptionText.text = string.Empty;
                remainingTimeText.text = string.Empty;
                ContainerState(true, 1f);
                // When only mating has ended, nothing more happens here; the Hatch button shown by
                // the Mate action waits for the player.
                if (UserPrefs.ClanMemberStat[index].isHatch)
                {
                    mateButton.SetActive(true);
                    UserPrefs.ClanMemberStat[index].isMate = UserPrefs.ClanMemberStat[index].isHatch = false;

                    #region Rescue Life Style
                    // The new kid's entry is read back at index UserPrefs.Kids before that counter
                    // is incremented, so KidStat must hold exactly Kids entries before this Add.
                    UserPrefs.KidStat.Add(new KidStat());
                    UserPrefs.KidStat[UserPrefs.Kids].HungerTime = DateTime.Now;
                    UserPrefs.KidStat[UserPrefs.Kids].HealthTime = DateTime.Now;

                    // The kid's index doubles as the notification id; the reminder is scheduled 24
                    // hours after hatching.
                    LocalNotification.SendNotification(UserPrefs.Kids, TimeSpan.FromHours(24), "Feed Kid", "You kid is hungry. Go save him from dying.");
                    UserPrefs.ClanMemberStat[index].isSendingNotification = true;

                    UserPrefs.Kids++;

                    // Random.Range with integer arguments excludes the upper bound, so the cub
                    // appears 5 to 14 units along x from the Cub Area object.
                    GameObject cub = (GameObject)Instantiate(Resources.Load("WolfPrefabsRagdoll/Cub"), GameObject.Find("Cub Area").transform.position + new Vector3(UnityEngine.Random.Range(5, 15), 0, 0), Quaternion.identity);
                    levelManager.GetComponent<PlyerSaveData>().Cubs.Add(cub);
                    #endregion
                    levelManager.ShowPopup("Congratulations! \n You got a kid.");
                    InitializeContainer();
                }
            }
        }
    }

    /// <summary>
    /// Runs a button action only when it equals UserPrefs.ActivityName. Any other press hides the
    /// menu, cancels that activity through QuestManager and shows an error popup.
    /// </summary>
    public void ClanMemberAction(string action)
    {
        if (UserPrefs.ActivityName == action)
        {
            switch (action)
            {
                #region Clan Members

                #region Mate

                case "Mate":
                    // Timer end time = now + 2 hours.
                    PrepareTime("Hour", 2);

                    UserPrefs.ClanMemberStat[index].isMate = isCounting = true;
                    ContainerState(true, 0.5f);

                    mateButton.SetActive(false);
                    hatchButton.SetActive(true);

                    // Mate and Hatch both use the card index as the notification id.
                    LocalNotification.SendNotification(index, TimeSpan.FromHours(2), "Mating Complete", "Come your female partner is waiting for hatching.");
                    UserPrefs.ClanMemberStat[index].isSendingNotification = true;

                    SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Clan", "Mate");
                    break;

                #endregion Mate

                #region Hatch

                case "Hatch":
                    // Hatch needs a finished mating: isMate is set and isCounting has already been
                    // cleared by Update when the 2-hour timer ran out.
                    if (UserPrefs.ClanMemberStat[index].isMate && !isCounting)
                    {
                        PrepareTime("Hour", 2);

                        UserPrefs.ClanMemberStat[index].isHatch = isCounting = true;
                        ContainerState(true, 0.5f);

                        hatchButton.SetActive(false);

                        LocalNotification.SendNotification(index, TimeSpan.FromHours(2), "Congratulations!", "Aahhaa, You got a kid. Go help him to grow.");
                        UserPrefs.ClanMemberStat[index].isSendingNotification = true;

                        SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Clan", "Hatch");
                    }
                    else
                    {
                        SingletonForScripts<UIReferenceManager>.Instance.HideSpouseMenu();
                        levelManager.ShowPopup("You can not perform this action.");
                    }
                    UserPrefs.Save();
                    break;

                #endregion Hatch

                #region Raise Kid

                case "RaiseKid":
                    if (UserPrefs.Kids > 0 && gender == "F")
                    {
                        // Picks the first kid that is neither in process, growing nor fully grown
                        // (GrowthLevel below 1). With no such kid, the loop falls through to the
                        // "Already raised" popup.
                        for (int i = 0; i < UserPrefs.Kids; i++)
                        {
                            if (!UserPrefs.KidStat[i].IsInprocess && !UserPrefs.KidStat[i].isGrowing && UserPrefs.KidStat[i].GrowthLevel < 1)
                            {
                                UserPrefs.KidStat[i].isGrowing = true;
                                UserPrefs.ClanMemberStat[index].raisingKid = i;

                                // KidStat.StartTime, like ClanMemberStat.StartTime, holds the
                                // finish moment: now plus 2 hours.
                                UserPrefs.KidStat[i].StartTime = DateTime.Now;
                                UserPrefs.KidStat[i].StartTime = UserPrefs.KidStat[i].StartTime.AddHours(2);

                                LocalNotification.SendNotification(i, TimeSpan.FromHours(2), "Congratulations!", "Your kid is now grown up. Go make him part of you clan.");
                                UserPrefs.ClanMemberStat[index].isSendingNotification = true;

                                UserPrefs.KidStat[i].IsInprocess = true;

                                raiseKidButton.SetActive(false);

                                SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Clan", "RaiseKid");
                                // Leaves the method at once, so the UserPrefs.Save() at its end is
                                // not reached on this path.
                                return;
                            }
                        }
                        {
                            levelManager.ShowPopup("Already raised.");
                            SingletonForScripts<UIReferenceManager>.Instance.HideSpouseMenu();
                        }
                    }
                    else
                    {
                        SingletonForScripts<UIReferenceManager>.Instance.HideSpouseMenu();
                        levelManager.ShowPopup("You do not have any kid yet.");
                    }
                    break;

                #endregion Raise Kid

                #region Unlock

                case "Unlock":
                    // The comparison is strict: with 50 gems and an unlockPrice of 50, the unlock
                    // is refused.
                    if (UserPrefs.Gems > unlockPrice)
                    {
                        {
                            // At most 4 members can be active; ClanAction increments the counter
                            // on each successful unlock.
                            if (UserPrefs.ActiveClanMembers < 4)
                            {
                                UserPrefs.Gems -= unlockPrice;
                                UserPrefs.ClanMemberStat[index].isMembmerUnlocked = true;
                                unlockButton.SetActive(false);
                                lockedSprite.SetActive(false);
                                // ClanAction must run before InitializeContainer so that isAdded
                                // and MemberID are already stored when the card is redrawn.
                                ClanAction();
                                InitializeContainer();
                                ContainerState(true, 1);

                                SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Clan", "Unlock");

                                // The first unlock also marks the menu tutorial as finished and
                                // hides its overlay.
                                if (!UserPrefs.isMenuTutorialFinished)
                                {
                                    UserPrefs.isMenuTutorialFinished = true;
                                    UserPrefs.Save();
                                    GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>().MenuTutorial.SetActive(false);
                                }
                            }
                            else
                            {
                                SingletonForScripts<UIReferenceManager>.Instance.HideSpouseMenu();
                                levelManager.ShowPopup("Clan reached to its limit");
                            }
                        }
                    }
                    else
                    {
                        SingletonForScripts<UIReferenceManager>.Instance.HideSpouseMenu();
                        levelManager.ShowPopup("You do not have enough gems. Try to buy some.");
                    }
                    UserPrefs.Save();
                    break;
                #endregion

                #region Buy
                case "Buy":
                    #region Add Event: Free Gems
                    SingletonForScripts<GAManager>.Instance.LogDesignEvent("Clan:FreeGems");
                    #endregion

                    UnityAdsHelper.ShowAd("rewardedVideo");
                    UserPrefs.Save();
                    break;

                #endregion Buy

                #endregion Clan Members
            }
        }
        else
        {
            SingletonForScripts<UIReferenceManager>.Instance.HideSpouseMenu();
            SingletonForScripts<QuestManager>.Instance.CancelActivityWithoutShowQuest();
            levelManager.ShowPopup("You have selected a wrong action");
        }
        UserPrefs.Save();
    }

    /// <summary>
    /// Attaches a partner to this card. It reuses the bound object (re-running its
    /// PlayerStatsSystem.Awake) or spawns the partner prefab 5 units along x and z from the player.
    /// It then stores the partner's DataKey as MemberID, which Clan.UpdateItemStatus later matches
    /// against tagged partners.
    /// </summary>
    private void ClanAction()
    {
        if(clanMemberGameObject == null)
         {
            if (gender == "F")
            {
                clanMemberGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SnowLeopard_Player_Partner"), (playerGameObject.transform.position + new Vector3(5, 0, 5)), Quaternion.identity);
            }
            else
            {
                clanMemberGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/SnowLeopard_Player_Partner"), (playerGameObject.transform.position + new Vector3(5, 0, 5)), Quaternion.identity);
            }
        }
        else
        {
            clanMemberGameObject.GetComponent<PlayerStatsSystem>().Awake() ;
        }
        clanMemberGameObject.GetComponent<Controller>().AddToClan();
        UserPrefs.ClanMemberStat[index].MemberID = clanMemberGameObject.GetComponent<Controller>().DataKey;

        nameText.text = clanMemberGameObject.GetComponent<Controller>().Name;

        UserPrefs.ClanMemberStat[index].isAdded = true;

        UserPrefs.ActiveClanMembers++;
    }

    private void QuestDone()
    {
        SingletonForScripts<UIReferenceManager>.Instance.HideSpouseMenu();
        SingletonForScripts<UIReferenceManager>.Instance.HideKidMenu();

        SingletonForScripts<UIReferenceManager>.Instance.HideFoodContainer();

        SingletonForScripts<UIReferenceManager>.Instance.ShowQuest(); ;
    }

    /// <summary>
    /// Fades the whole card and enables or disables its input through one CanvasGroup.
    /// </summary>
    private void ContainerState(bool interact, float alpha)
    {
        gameObject.GetComponent<CanvasGroup>().alpha = alpha;
        gameObject.GetComponent<CanvasGroup>().interactable = interact;
    }

    private string TimeFormatString(TimeSpan time)
    {
        // Uses TotalHours so spans over a day keep counting hours, e.g. 1 day 2 h 5 min 9 s shows
        // as 26:05:09.
        return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
    }

    private TimeSpan RemainingTime(DateTime endTime)
    {
        /*endTime (common to calculate times for hatch, mating etc.) is a DateTime as mentioned in ClanMemberStat.cs. 
         * And .Subtract() method allow to do that.*/
        return endTime.Subtract(DateTime.Now);
    }

    /// <summary>
    /// ClanMemberStat.StartTime ends up holding the finish time: now plus add units of addIn, e.g.
    /// ("Hour", 2) at 10:00 stores 12:00. An unknown unit leaves it at now, so the timer counts as
    /// already finished.
    /// </summary>
    private void PrepareTime(string addIn, int add)
    {
        //Common for all 'action'
        UserPrefs.ClanMemberStat[index].StartTime = System.DateTime.Now;

        //Determine Quantum to add
        switch(addIn)
        {
            case "Year":
                UserPrefs.ClanMemberStat[index].StartTime = UserPrefs.ClanMemberStat[index].StartTime.AddYears(add);
                break;

            case "Month":
                UserPrefs.ClanMemberStat[index].StartTime = UserPrefs.ClanMemberStat[index].StartTime.AddMonths(add);
                break;

            case "Day":
                UserPrefs.ClanMemberStat[index].StartTime = UserPrefs.ClanMemberStat[index].StartTime.AddDays(add);
                break;

            case "Hour":
                UserPrefs.ClanMemberStat[index].StartTime = UserPrefs.ClanMemberStat[index].StartTime.AddHours(add);
                break;

            case "Minute":
                UserPrefs.ClanMemberStat[index].StartTime = UserPrefs.ClanMemberStat[index].StartTime.AddMinutes(add);
                break;

            case "Second":
                UserPrefs.ClanMemberStat[index].StartTime = UserPrefs.ClanMemberStat[index].StartTime.AddSeconds(add);
                break;
        }
    }

    /// <summary>
    /// Only clears the saved flag; nothing here cancels a notification that was already scheduled.
    /// </summary>
    private void StopNotification()
    {
        UserPrefs.ClanMemberStat[index].isSendingNotification = false;
    }
}
