/*
 * Saved state for one clan slot, indexed like the clan menu cards, with StartTime holding the
 * finish moment of the running timer.
 */
using System;
using UnityEngine;

public class ClanMemberStat
{
    public bool isMate;

    public bool isHatch;
    public bool isAdded;
    public bool isMembmerUnlocked;
    public bool isSendingNotification;
    public int raisingKid;
    public string MemberID;
    public DateTime StartTime;

    public ClanMemberStat()
    {
        isMate = isHatch = isAdded = isMembmerUnlocked = isSendingNotification = false;
        // A raisingKid of -1 means no kid is being raised, and an empty MemberID means no partner
        // is stored.
        raisingKid = -1;
        MemberID = string.Empty;
        // new DateTime() is DateTime.MinValue, which is always in the past, so no timer counts as
        // running.
        StartTime = new DateTime();
    }

    public ClanMemberStat(bool mate, bool hatch, bool added, bool membmerUnlocked, string memberId = "")
    {
        isMate = mate;
        isHatch = hatch;
        isAdded = added;
        isMembmerUnlocked = membmerUnlocked;
        isSendingNotification = false;
        raisingKid = -1;
        MemberID = memberId;
        StartTime = new DateTime();
    }
}
