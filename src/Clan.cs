/*
 * Builds the clan menu. Each time it is enabled, it logs an analytics event, finds all objects
 * tagged PlayerPartner, appends one temporary kid card per pending UserPrefs.KidToClan count, and
 * then binds every card in ClanMembers to a live game object. Card 0 stands for the Player, and
 * every later card i is matched by comparing UserPrefs.ClanMemberStat[i].MemberID with each
 * partner's DataKey. Disabling the menu removes those kid cards again and saves UserPrefs, so
 * OnEnable and OnDisable must stay paired or kid cards would pile up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Clan : MonoBehaviour
{
    /// <summary>
    /// Index i of this list lines up with UserPrefs.ClanMemberStat[i], so that saved list needs at
    /// least as many entries as there are cards.
    /// </summary>
    public List<GameObject> ClanMembers = new List<GameObject>();
    public GameObject container;
    /// <summary>
    /// Refreshed on every OnEnable and searched by UpdateItemStatus to resolve saved member IDs to
    /// scene objects.
    /// </summary>
    private GameObject[] partners;

    private void OnEnable()
    {
        #region Add Event: Spouse Menu Shown
        SingletonForScripts<GAManager>.Instance.LogDesignEvent("Gameplay:SpouseMenuShown");
        #endregion

        partners = GameObject.FindGameObjectsWithTag("PlayerPartner");
        if (partners != null)
        {
            UpdateItemStatus();
        }
        #region Tutorial

        if (!UserPrefs.isMenuTutorialFinished && UserPrefs.QuestTutorial)
        {
            container.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 200, 0);
        }

        #endregion
    }

    private void OnDisable()
    {
        if (UserPrefs.KidToClan > 0)
        {
            // Walks back from the end over the last KidToClan entries, which are the kid cards
            // appended by UpdateItemStatus. Going backwards keeps earlier indices valid while
            // RemoveAt shifts the list.
            for (int i = ClanMembers.Count - 1; i >= ClanMembers.Count - UserPrefs.KidToClan; i--)
            {
                if (ClanMembers[i].GetComponent<ClanMemberInfo>().KidToClan)
                {
                    Destroy(ClanMembers[i]);
                    ClanMembers.RemoveAt(i);
                }
            }
        }
        UserPrefs.Save();
    }

    public void UpdateItemStatus()
    {
        #region Create Kids

        if (UserPrefs.KidToClan > 0)
        {
            for (int i = 0; i < UserPrefs.KidToClan; i++)
            {
                GameObject kid = (GameObject)Instantiate(Resources.Load("UI/KidToClan"));
                // Strips Unity's "(Clone)" suffix and appends the loop index, e.g. KidToClan0 and
                // KidToClan1 for two pending kids.
                kid.name = kid.name.Replace("(Clone)", string.Empty) + i;
                kid.transform.parent = container.transform;
                kid.transform.localScale = Vector3.one;

                ClanMembers.Add(kid);
            }
        }

        #endregion Create Kids

        {
            #region Add Clan Members

            if (ClanMembers.Count > 0)
            {
                for (int i = 0; i < ClanMembers.Count; i++)
                {
                    #region Index 0: Player

                    if (i == 0)
                    {
                        ClanMembers[i].GetComponent<ClanMemberInfo>().clanMemberGameObject = GameObject.FindGameObjectWithTag("Player");
                        ClanMembers[i].GetComponent<ClanMemberInfo>().gender = ClanMembers[i].GetComponent<ClanMemberInfo>().clanMemberGameObject.GetComponent<Controller>().isFemale ? "F" : "M";
                        ClanMembers[i].GetComponent<ClanMemberInfo>().nameText.text = ClanMembers[i].GetComponent<ClanMemberInfo>().clanMemberGameObject.GetComponent<Controller>().Name;
                    }

                    #endregion Index 0: Player

                    #region Other Clan Members

                    else
                    {
                        // Cleared first so a card whose partner is no longer in the scene does not
                        // keep an old reference.
                        ClanMembers[i].GetComponent<ClanMemberInfo>().clanMemberGameObject = null;
                        GameObject member = Array.Find(partners, partner => partner.GetComponent<Controller>().DataKey == UserPrefs.ClanMemberStat[i].MemberID);
                        // There are three outcomes. A saved partner found in the scene gets a
                        // full, clickable card. A saved ID with no matching object gets a faded
                        // (0.2), non-interactable card. An empty MemberID leaves the card's
                        // CanvasGroup as it was.
                        if (UserPrefs.ClanMemberStat[i].isAdded && member)
                        {
                            ClanMembers[i].GetComponent<ClanMemberInfo>().clanMemberGameObject = member;
                            ClanMembers[i].GetComponent<ClanMemberInfo>().gender = member.GetComponent<Controller>().isFemale ? "F" : "M";
                            ClanMembers[i].GetComponent<ClanMemberInfo>().nameText.text = member.GetComponent<Controller>().Name;
                            ClanMembers[i].GetComponent<CanvasGroup>().alpha = 1f;
                            ClanMembers[i].GetComponent<CanvasGroup>().interactable = true;
                        }
                        else if (UserPrefs.ClanMemberStat[i].MemberID != string.Empty)
                        {
                            ClanMembers[i].GetComponent<CanvasGroup>().alpha = 0.2f;
                            ClanMembers[i].GetComponent<CanvasGroup>().interactable = false;
                        }
                        ClanMembers[i].GetComponent<ClanMemberInfo>().index = i;
                        // The index must be set before this direct OnEnable call, because
                        // ClanMemberInfo reads UserPrefs.ClanMemberStat[index] to lay out its
                        // buttons.
                        ClanMembers[i].GetComponent<ClanMemberInfo>().OnEnable();
                    }
                    #endregion Other Clan Members
                }
            }

            #endregion Add Clan Members
        }
    }

    public void FreeGem()
    {
        #region Add Event: Free Gems
        SingletonForScripts<GAManager>.Instance.LogDesignEvent("Clan:FreeGems");
        #endregion

        UnityAdsHelper.ShowAd("rewardedVideo");
    }
}
