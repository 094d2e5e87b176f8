/*
 * Provides level-side helpers: message pop-ups, XP gain with level-ups, teleporting the clan and
 * playing the clan's eat animation. CurrentLevel in UserPrefs is a 0-based index into
 * Constants.XpRequiredToCompleteLevel, and CurrentLevelXP is the XP earned inside that level only.
 * Teleport and EatClanAnimation are coroutines. Each gathers the player and partners through
 * ClanControllers, acts on them, waits a fixed time, then undoes the effect.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
    public Sprite female;
    public Sprite male;
    public GameObject DenStats;
    public GameObject MenuTutorial;

    const string MessagePopUpPath = "UI/MessagePopUp";
    const string LevelUpPopUpPath = "UI/LevelUp";
    const float TeleportTime = 1f;
    const float EatTime = 3f;

    public void ShowPopup(string message)
    {
        GameObject popUp = (GameObject)Instantiate(Resources.Load(MessagePopUpPath));
        popUp.GetComponentInChildren<Text>().text = message;
    }

    public void IncreaseInXp(float xp)
    {
        // Example: at level 0 with 90 XP, gaining 20 gives 110, which passes the 100 span, so the
        // loop leaves 10 XP at level 1 (span 150). One large gain can pass several levels; at
        // level 19 XP keeps growing with no cap.
        UserPrefs.CurrentLevelXP += xp;
        int lastLevel = Constants.XpRequiredToCompleteLevel.Length - 1;
        bool levelUp = false;
        while (UserPrefs.CurrentLevel < lastLevel && UserPrefs.CurrentLevelXP >= LevelSpan(UserPrefs.CurrentLevel))
        {
            UserPrefs.CurrentLevelXP -= LevelSpan(UserPrefs.CurrentLevel);
            UserPrefs.CurrentLevel++;
            levelUp = true;
        }
        UserPrefs.Save();
        if (levelUp)
        {
            GameObject popUp = (GameObject)Instantiate(Resources.Load(LevelUpPopUpPath));
            popUp.GetComponent<PopUp>().XpPopUp = true;
            popUp.GetComponent<PopUp>().Value = (int)xp;
            // The level text is 1-based, so index 1 shows as 2.
            GameObject.Find("LevelText").GetComponentInChildren<Text>().text = (UserPrefs.CurrentLevel + 1).ToString();
        }
    }

    /// <summary>
    /// Returns the XP needed inside one level: level 0 gives 100, and level 3 gives 700 - 450 =
    /// 250.
    /// </summary>
    float LevelSpan(int level)
    {
        float previous = level > 0 ? Constants.XpRequiredToCompleteLevel[level - 1] : 0;
        return Constants.XpRequiredToCompleteLevel[level] - previous;
    }

    public void SetPlayerPosition(Vector3 position)
    {
        SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.GetComponent<MainMenu>().ExitMenu();
        StartCoroutine(Teleport(position));
    }

    IEnumerator Teleport(Vector3 position)
    {
        List<Controller> clan = ClanControllers();
        for (int i = 0; i < clan.Count; i++)
        {
            clan[i].EnableTeleportEffect(true);
            // Members are spaced 2 units apart along x, so the player, first in the list, lands
            // exactly on the target.
            clan[i].transform.position = position + new Vector3(2f * i, 0, 0);
            NavMeshAgent agent = clan[i].GetComponent<NavMeshAgent>();
            if (agent != null && agent.enabled)
            {
                // Turning an enabled NavMeshAgent off and on makes it start again from the moved
                // transform.
                agent.enabled = false;
                agent.enabled = true;
            }
        }
        yield return new WaitForSeconds(TeleportTime);
        foreach (Controller member in clan)
        {
            // A member destroyed during the wait compares equal to null, so it is skipped.
            if (member != null)
            {
                member.EnableTeleportEffect(false);
            }
        }
        SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
    }

    public IEnumerator EatClanAnimation()
    {
        List<Controller> clan = ClanControllers();
        foreach (Controller member in clan)
        {
            member.PlayAnimation("Eat");
        }
        yield return new WaitForSeconds(EatTime);
        foreach (Controller member in clan)
        {
            if (member != null)
            {
                member.PlayAnimation("Idle");
            }
        }
    }

    List<Controller> ClanControllers()
    {
        List<Controller> clan = new List<Controller>();
        // The player always comes first in the list; the call throws when no Player-tagged object
        // exists.
        clan.Add(GameObject.FindWithTag(Tags.Player).GetComponent<Controller>());
        foreach (GameObject partner in GameObject.FindGameObjectsWithTag(Tags.PlayerPartner))
        {
            clan.Add(partner.GetComponent<Controller>());
        }
        return clan;
    }
}
