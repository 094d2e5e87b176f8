/*
 * Holds the player's progress, clan, tutorial, activity, settings and ad flags in static fields,
 * and stores them in Unity PlayerPrefs under keys equal to the field names. The static constructor
 * and Load both start from the NewGame defaults. Load then overwrites only the fields whose key
 * exists, so a fresh install, or a key that is not yet stored, keeps its default. Save writes back
 * every field except the read-only isAmazonBuild and ends with PlayerPrefs.Save. Bools are stored
 * as 0/1 ints, dates as round-trip "o" text, and the clan, kid, food-jar and record collections as
 * JSON text built with System.Text.Json nodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class UserPrefs
{
    /// <summary>
    /// Fixed at false and left out of both Save and Load, so no stored value can change it.
    /// </summary>
    public static readonly bool isAmazonBuild = false;

    public static int Gems;
    public static int CurrentLevel;
    public static float CurrentLevelXP;
    public static int Agility;
    public static int dexterity;
    public static int vitality;
    public static int PowerAttack;
    public static int ElectricAttack;
    public static int StoredFood;

    public static int ActiveClanMembers;
    public static int Kids;
    public static int KidToClan;
    public static bool hasCub;
    public static bool isGrownCubUp;
    /// <summary>
    /// NewGame replaces this field and the other collections below with new instances, and so does
    /// Load when their keys exist, so code that caches one of them keeps the old instance.
    /// </summary>
    public static List<ClanMemberStat> ClanMemberStat;
    public static List<KidStat> KidStat;
    public static FoodContainer[] FoodContainers;
    /// <summary>
    /// Values come back as text: WriteTable stores each key and value through ToString, and
    /// ReadTable returns string keys and string values. An int 5 put here is read back as the
    /// string "5" after Save and Load.
    /// </summary>
    public static Hashtable PlayerRecord;
    public static Hashtable DenRecord;

    public static bool FirstTimeGameRun;
    public static bool IsTutorialFinished;
    public static bool isMenuTutorialFinished;
    public static bool QuestTutorial;
    public static int TutorialQuestNumber;
    public static bool JoyStickTutorial;
    public static bool runTutorial;
    public static bool DrinkTutorial;
    public static bool EatTutorial;
    public static bool MarkDenTutorial;
    public static bool SleepTutorial;
    public static bool AttackAnimalTutorial;
    public static bool UseElectricAttackTutorial;

    public static int CompletedActivities;
    public static string ActivityName;
    public static bool InProcess;
    /// <summary>
    /// Both hold DateTime.Now from NewGame until they are loaded; they are saved as round-trip
    /// text, so their Local kind survives a reload.
    /// </summary>
    public static DateTime ActivityTimer;
    public static DateTime SkipTime;

    public static bool isSound;
    public static bool isMusic;
    public static int GameVolume;
    public static bool isShadow;
    public static bool isBlood;

    public static bool ShowAdToggle;
    public static bool isIgnoreAds;
    public static bool isUpsightConfigured;
    public static bool hasRated;

    private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    /// <summary>
    /// Runs NewGame before any member is first used, so the fields hold defaults even if Load is
    /// never called.
    /// </summary>
    static UserPrefs()
    {
        NewGame();
    }

    /// <summary>
    /// Sets every mutable field to its first-play value and is also the baseline that Load builds
    /// on; the collections get new instances rather than being cleared.
    /// </summary>
    private static void NewGame()
    {
        Gems = 10;
        CurrentLevel = 0;
        CurrentLevelXP = 0f;
        Agility = 4;
        dexterity = 4;
        vitality = 4;
        PowerAttack = 1;
        ElectricAttack = 1;
        StoredFood = 0;

        ActiveClanMembers = 1;
        Kids = 0;
        KidToClan = 0;
        hasCub = false;
        isGrownCubUp = false;
        // Four slots: the first is built with the four-argument constructor and the other three
        // with defaults. Once a save exists, Load replaces the list with as many entries as the
        // stored JSON holds.
        ClanMemberStat = new List<ClanMemberStat>
        {
            new ClanMemberStat(false, false, true, true),
            new ClanMemberStat(),
            new ClanMemberStat(),
            new ClanMemberStat()
        };
        KidStat = new List<KidStat>();
        FoodContainers = new FoodContainer[5];
        // Gives five jars with only the first unlocked: i == 0 is true for index 0 and false for
        // indexes 1 to 4.
        for (int i = 0; i < FoodContainers.Length; i++)
        {
            FoodContainers[i] = new FoodContainer();
            FoodContainers[i].IsUnlocked = i == 0;
        }
        PlayerRecord = new Hashtable();
        DenRecord = new Hashtable();

        FirstTimeGameRun = false;
        IsTutorialFinished = false;
        isMenuTutorialFinished = false;
        QuestTutorial = false;
        TutorialQuestNumber = 8;
        JoyStickTutorial = false;
        runTutorial = false;
        DrinkTutorial = false;
        EatTutorial = false;
        MarkDenTutorial = false;
        SleepTutorial = false;
        AttackAnimalTutorial = false;
        UseElectricAttackTutorial = false;

        CompletedActivities = 0;
        ActivityName = string.Empty;
        InProcess = false;
        ActivityTimer = DateTime.Now;
        SkipTime = DateTime.Now;

        isSound = true;
        isMusic = true;
        GameVolume = 19;
        isShadow = true;
        isBlood = true;

        ShowAdToggle = false;
        isIgnoreAds = false;
        isUpsightConfigured = false;
        hasRated = false;
    }

    public static void Load()
    {
        // Resetting first means a key missing from PlayerPrefs leaves the default rather than a
        // value left over from earlier in the session. Each key is the field's nameof, so renaming
        // a field loses the value saved under its old name.
        NewGame();

        Read(nameof(Gems), ref Gems);
        Read(nameof(CurrentLevel), ref CurrentLevel);
        Read(nameof(CurrentLevelXP), ref CurrentLevelXP);
        Read(nameof(Agility), ref Agility);
        Read(nameof(dexterity), ref dexterity);
        Read(nameof(vitality), ref vitality);
        Read(nameof(PowerAttack), ref PowerAttack);
        Read(nameof(ElectricAttack), ref ElectricAttack);
        Read(nameof(StoredFood), ref StoredFood);

        Read(nameof(ActiveClanMembers), ref ActiveClanMembers);
        Read(nameof(Kids), ref Kids);
        Read(nameof(KidToClan), ref KidToClan);
        Read(nameof(hasCub), ref hasCub);
        Read(nameof(isGrownCubUp), ref isGrownCubUp);
        // The collections are checked here rather than through Read because their text is parsed
        // as JSON. Malformed text, or an entry whose properties are missing or of the wrong type,
        // throws out of Load. Fields read before that point keep their loaded values, and every
        // field after it keeps its NewGame default.
        if (PlayerPrefs.HasKey(nameof(ClanMemberStat)))
        {
            ClanMemberStat = ReadClanMemberStats(PlayerPrefs.GetString(nameof(ClanMemberStat)));
        }
        if (PlayerPrefs.HasKey(nameof(KidStat)))
        {
            KidStat = ReadKidStats(PlayerPrefs.GetString(nameof(KidStat)));
        }
        if (PlayerPrefs.HasKey(nameof(FoodContainers)))
        {
            FoodContainers = ReadFoodContainers(PlayerPrefs.GetString(nameof(FoodContainers)));
        }
        if (PlayerPrefs.HasKey(nameof(PlayerRecord)))
        {
            PlayerRecord = ReadTable(PlayerPrefs.GetString(nameof(PlayerRecord)));
        }
        if (PlayerPrefs.HasKey(nameof(DenRecord)))
        {
            DenRecord = ReadTable(PlayerPrefs.GetString(nameof(DenRecord)));
        }

        Read(nameof(FirstTimeGameRun), ref FirstTimeGameRun);
        Read(nameof(IsTutorialFinished), ref IsTutorialFinished);
        Read(nameof(isMenuTutorialFinished), ref isMenuTutorialFinished);
        Read(nameof(QuestTutorial), ref QuestTutorial);
        Read(nameof(TutorialQuestNumber), ref TutorialQuestNumber);
        Read(nameof(JoyStickTutorial), ref JoyStickTutorial);
        Read(nameof(runTutorial), ref runTutorial);
        Read(nameof(DrinkTutorial), ref DrinkTutorial);
        Read(nameof(EatTutorial), ref EatTutorial);
        Read(nameof(MarkDenTutorial), ref MarkDenTutorial);
        Read(nameof(SleepTutorial), ref SleepTutorial);
        Read(nameof(AttackAnimalTutorial), ref AttackAnimalTutorial);
        Read(nameof(UseElectricAttackTutorial), ref UseElectricAttackTutorial);

        Read(nameof(CompletedActivities), ref CompletedActivities);
        Read(nameof(ActivityName), ref ActivityName);
        Read(nameof(InProcess), ref InProcess);
        Read(nameof(ActivityTimer), ref ActivityTimer);
        Read(nameof(SkipTime), ref SkipTime);

        Read(nameof(isSound), ref isSound);
        Read(nameof(isMusic), ref isMusic);
        Read(nameof(GameVolume), ref GameVolume);
        Read(nameof(isShadow), ref isShadow);
        Read(nameof(isBlood), ref isBlood);

        Read(nameof(ShowAdToggle), ref ShowAdToggle);
        Read(nameof(isIgnoreAds), ref isIgnoreAds);
        Read(nameof(isUpsightConfigured), ref isUpsightConfigured);
        Read(nameof(hasRated), ref hasRated);
    }

    /// <summary>
    /// Writes the same keys that Load reads. Ints and the float go straight to PlayerPrefs, while
    /// bools and dates go through the Write overloads. Each collection is serialized in full every
    /// time, so the collections must be non-null, and so must every KidStat's Abilities, because
    /// the writers enumerate them.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.SetInt(nameof(Gems), Gems);
        PlayerPrefs.SetInt(nameof(CurrentLevel), CurrentLevel);
        PlayerPrefs.SetFloat(nameof(CurrentLevelXP), CurrentLevelXP);
        PlayerPrefs.SetInt(nameof(Agility), Agility);
        PlayerPrefs.SetInt(nameof(dexterity), dexterity);
        PlayerPrefs.SetInt(nameof(vitality), vitality);
        PlayerPrefs.SetInt(nameof(PowerAttack), PowerAttack);
        PlayerPrefs.SetInt(nameof(ElectricAttack), ElectricAttack);
        PlayerPrefs.SetInt(nameof(StoredFood), StoredFood);

        PlayerPrefs.SetInt(nameof(ActiveClanMembers), ActiveClanMembers);
        PlayerPrefs.SetInt(nameof(Kids), Kids);
        PlayerPrefs.SetInt(nameof(KidToClan), KidToClan);
        Write(nameof(hasCub), hasCub);
        Write(nameof(isGrownCubUp), isGrownCubUp);
        PlayerPrefs.SetString(nameof(ClanMemberStat), WriteClanMemberStats(ClanMemberStat));
        PlayerPrefs.SetString(nameof(KidStat), WriteKidStats(KidStat));
        PlayerPrefs.SetString(nameof(FoodContainers), WriteFoodContainers(FoodContainers));
        PlayerPrefs.SetString(nameof(PlayerRecord), WriteTable(PlayerRecord));
        PlayerPrefs.SetString(nameof(DenRecord), WriteTable(DenRecord));

        Write(nameof(FirstTimeGameRun), FirstTimeGameRun);
        Write(nameof(IsTutorialFinished), IsTutorialFinished);
        Write(nameof(isMenuTutorialFinished), isMenuTutorialFinished);
        Write(nameof(QuestTutorial), QuestTutorial);
        PlayerPrefs.SetInt(nameof(TutorialQuestNumber), TutorialQuestNumber);
        Write(nameof(JoyStickTutorial), JoyStickTutorial);
        Write(nameof(runTutorial), runTutorial);
        Write(nameof(DrinkTutorial), DrinkTutorial);
        Write(nameof(EatTutorial), EatTutorial);
        Write(nameof(MarkDenTutorial), MarkDenTutorial);
        Write(nameof(SleepTutorial), SleepTutorial);
        Write(nameof(AttackAnimalTutorial), AttackAnimalTutorial);
        Write(nameof(UseElectricAttackTutorial), UseElectricAttackTutorial);

        PlayerPrefs.SetInt(nameof(CompletedActivities), CompletedActivities);
        PlayerPrefs.SetString(nameof(ActivityName), ActivityName);
        Write(nameof(InProcess), InProcess);
        Write(nameof(ActivityTimer), ActivityTimer);
        Write(nameof(SkipTime), SkipTime);

        Write(nameof(isSound), isSound);
        Write(nameof(isMusic), isMusic);
        PlayerPrefs.SetInt(nameof(GameVolume), GameVolume);
        Write(nameof(isShadow), isShadow);
        Write(nameof(isBlood), isBlood);

        Write(nameof(ShowAdToggle), ShowAdToggle);
        Write(nameof(isIgnoreAds), isIgnoreAds);
        Write(nameof(isUpsightConfigured), isUpsightConfigured);
        Write(nameof(hasRated), hasRated);

        // Flushes the values set above to disk, so they persist even if the app is later closed
        // without another save.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The overload is chosen by the type of the ref field, so each field is read with the getter
    /// that matches the setter Save used. The field is assigned only when its key exists; otherwise
    /// it keeps its NewGame default.
    /// </summary>
    private static void Read(string key, ref int value)
    {
        if (PlayerPrefs.HasKey(key))
        {
            value = PlayerPrefs.GetInt(key);
        }
    }

    private static void Read(string key, ref float value)
    {
        if (PlayerPrefs.HasKey(key))
        {
            value = PlayerPrefs.GetFloat(key);
        }
    }

    private static void Read(string key, ref bool value)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // Any nonzero stored int counts as true; Write stores only 1 or 0.
            value = PlayerPrefs.GetInt(key) != 0;
        }
    }

    private static void Read(string key, ref string value)
    {
        if (PlayerPrefs.HasKey(key))
        {
            value = PlayerPrefs.GetString(key);
        }
    }

    /// <summary>
    /// Stored text that DateTime.Parse cannot read makes it throw a FormatException, which escapes
    /// Load.
    /// </summary>
    private static void Read(string key, ref DateTime value)
    {
        if (PlayerPrefs.HasKey(key))
        {
            value = ParseDate(PlayerPrefs.GetString(key));
        }
    }

    private static void Write(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    private static void Write(string key, DateTime value)
    {
        PlayerPrefs.SetString(key, FormatDate(value));
    }

    /// <summary>
    /// The "o" format is culture-independent, keeps all seven fractional-second digits and marks
    /// the Kind: "Z" for Utc, an offset for Local, and nothing for Unspecified.
    /// </summary>
    private static string FormatDate(DateTime value)
    {
        return value.ToString("o", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// RoundtripKind reads the Kind marker that FormatDate wrote. A Local value saved with its
    /// offset comes back as the same local time with Kind Local, and a "Z" value comes back as Utc.
    /// </summary>
    private static DateTime ParseDate(string text)
    {
        return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
    }

    /// <summary>
    /// Writes one JSON object per stat, in list order. The property names are the exact strings
    /// that ReadClanMemberStats looks up, including "isMembmerUnlocked", so any rename must be made
    /// identically in both methods or loading will throw.
    /// </summary>
    private static string WriteClanMemberStats(List<ClanMemberStat> stats)
    {
        JsonArray array = new JsonArray();
        foreach (ClanMemberStat stat in stats)
        {
            array.Add(new JsonObject
            {
                ["isMate"] = stat.isMate,
                ["isHatch"] = stat.isHatch,
                ["isAdded"] = stat.isAdded,
                ["isMembmerUnlocked"] = stat.isMembmerUnlocked,
                ["isSendingNotification"] = stat.isSendingNotification,
                ["raisingKid"] = stat.raisingKid,
                ["MemberID"] = stat.MemberID,
                ["StartTime"] = FormatDate(stat.StartTime)
            });
        }
        return array.ToJsonString(JsonOptions);
    }

    /// <summary>
    /// Builds a new list the same length as the stored array, so the slot count is whatever was
    /// last saved. Each stat starts from the parameterless constructor and then has all eight
    /// stored properties set. A missing or mistyped property makes its cast throw.
    /// </summary>
    private static List<ClanMemberStat> ReadClanMemberStats(string text)
    {
        List<ClanMemberStat> stats = new List<ClanMemberStat>();
        foreach (JsonNode node in JsonNode.Parse(text).AsArray())
        {
            ClanMemberStat stat = new ClanMemberStat();
            stat.isMate = (bool)node["isMate"];
            stat.isHatch = (bool)node["isHatch"];
            stat.isAdded = (bool)node["isAdded"];
            stat.isMembmerUnlocked = (bool)node["isMembmerUnlocked"];
            stat.isSendingNotification = (bool)node["isSendingNotification"];
            stat.raisingKid = (int)node["raisingKid"];
            stat.MemberID = (string)node["MemberID"];
            stat.StartTime = ParseDate((string)node["StartTime"]);
            stats.Add(stat);
        }
        return stats;
    }

    /// <summary>
    /// Abilities is copied into a nested JSON array of bools. The property names must match those
    /// read in ReadKidStats.
    /// </summary>
    private static string WriteKidStats(List<KidStat> stats)
    {
        JsonArray array = new JsonArray();
        foreach (KidStat stat in stats)
        {
            JsonArray abilities = new JsonArray();
            foreach (bool ability in stat.Abilities)
            {
                abilities.Add(ability);
            }
            array.Add(new JsonObject
            {
                ["GrowthLevel"] = stat.GrowthLevel,
                ["HealthLevel"] = stat.HealthLevel,
                ["HungerLevel"] = stat.HungerLevel,
                ["isGrowing"] = stat.isGrowing,
                ["isDead"] = stat.isDead,
                ["isHungery"] = stat.isHungery,
                ["isDying"] = stat.isDying,
                ["IsInprocess"] = stat.IsInprocess,
                ["isGrown"] = stat.isGrown,
                ["isSendingNotification"] = stat.isSendingNotification,
                ["StartTime"] = FormatDate(stat.StartTime),
                ["HungerTime"] = FormatDate(stat.HungerTime),
                ["HealthTime"] = FormatDate(stat.HealthTime),
                ["AbilityLearnTime"] = FormatDate(stat.AbilityLearnTime),
                ["AbilityCounter"] = stat.AbilityCounter,
                ["Abilities"] = abilities
            });
        }
        return array.ToJsonString(JsonOptions);
    }

    private static List<KidStat> ReadKidStats(string text)
    {
        List<KidStat> stats = new List<KidStat>();
        foreach (JsonNode node in JsonNode.Parse(text).AsArray())
        {
            KidStat stat = new KidStat();
            stat.GrowthLevel = (float)node["GrowthLevel"];
            stat.HealthLevel = (float)node["HealthLevel"];
            stat.HungerLevel = (float)node["HungerLevel"];
            stat.isGrowing = (bool)node["isGrowing"];
            stat.isDead = (bool)node["isDead"];
            stat.isHungery = (bool)node["isHungery"];
            stat.isDying = (bool)node["isDying"];
            stat.IsInprocess = (bool)node["IsInprocess"];
            stat.isGrown = (int)node["isGrown"];
            stat.isSendingNotification = (bool)node["isSendingNotification"];
            stat.StartTime = ParseDate((string)node["StartTime"]);
            stat.HungerTime = ParseDate((string)node["HungerTime"]);
            stat.HealthTime = ParseDate((string)node["HealthTime"]);
            stat.AbilityLearnTime = ParseDate((string)node["AbilityLearnTime"]);
            stat.AbilityCounter = (int)node["AbilityCounter"];
            // The array is sized from the stored JSON, so an Abilities array of any length
            // round-trips unchanged.
            JsonArray abilities = node["Abilities"].AsArray();
            stat.Abilities = new bool[abilities.Count];
            for (int i = 0; i < abilities.Count; i++)
            {
                stat.Abilities[i] = (bool)abilities[i];
            }
            stats.Add(stat);
        }
        return stats;
    }

    /// <summary>
    /// Every jar is stored, locked or not, with the same four property names that
    /// ReadFoodContainers reads.
    /// </summary>
    private static string WriteFoodContainers(FoodContainer[] containers)
    {
        JsonArray array = new JsonArray();
        foreach (FoodContainer container in containers)
        {
            array.Add(new JsonObject
            {
                ["CurrentJarCapasity"] = container.CurrentJarCapasity,
                ["IsUnlocked"] = container.IsUnlocked,
                ["IsFull"] = container.IsFull,
                ["JarPrice"] = container.JarPrice
            });
        }
        return array.ToJsonString(JsonOptions);
    }

    private static FoodContainer[] ReadFoodContainers(string text)
    {
        JsonArray array = JsonNode.Parse(text).AsArray();
        // The number of jars comes from the JSON, not from the five that NewGame creates, so a
        // save restores exactly as many jars as it held.
        FoodContainer[] containers = new FoodContainer[array.Count];
        for (int i = 0; i < array.Count; i++)
        {
            containers[i] = new FoodContainer();
            containers[i].CurrentJarCapasity = (int)array[i]["CurrentJarCapasity"];
            containers[i].IsUnlocked = (bool)array[i]["IsUnlocked"];
            containers[i].IsFull = (bool)array[i]["IsFull"];
            containers[i].JarPrice = (float)array[i]["JarPrice"];
        }
        return containers;
    }

    /// <summary>
    /// Keys and values are flattened to strings through ToString, so a null value throws. Two keys
    /// with the same text collide: an int 1 and a string "1" both become the property "1", and the
    /// entry enumerated later overwrites the other.
    /// </summary>
    private static string WriteTable(Hashtable table)
    {
        JsonObject json = new JsonObject();
        foreach (DictionaryEntry entry in table)
        {
            json[entry.Key.ToString()] = entry.Value.ToString();
        }
        return json.ToJsonString(JsonOptions);
    }

    /// <summary>
    /// Every value must be a JSON string, as WriteTable writes, because the string cast throws on
    /// numbers or other JSON types.
    /// </summary>
    private static Hashtable ReadTable(string text)
    {
        Hashtable table = new Hashtable();
        foreach (KeyValuePair<string, JsonNode> entry in JsonNode.Parse(text).AsObject())
        {
            table.Add(entry.Key, (string)entry.Value);
        }
        return table;
    }
}
