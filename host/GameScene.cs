/*
 * Builds the whole playable scene in code. Build first makes the level manager with its save,
 * quest and quality components, then the world, dens and animals, then a Canvas holding the HUD,
 * clan and kid menus, food storage, quest panel, tutorial, main menu and loading screen. The order
 * matters because later steps find earlier objects. Hud finds the TouchCamera and EffectReferance
 * from World, FoodStorage finds the ControllerUi and Store button from Hud, Menu uses ui.Huds and
 * the InGameHud tag, and Pride reads the spouse and kid menus. Fixed arrays pair names with places
 * or actions by index, and helpers at the bottom build repeated pieces.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Utility;
using Make = Build;

public static class GameScene
{
    /// <summary>
    /// Paired index for index with AreaPlaces: World loops over AreaNames.Length and indexes
    /// AreaPlaces with the same i. Animals looks up name + "Area" here, and Map passes these exact
    /// strings as blip arguments, so spelling and case must agree, as in "wilddogArea" and
    /// "CROCODILEArea".
    /// </summary>
    static readonly string[] AreaNames =
    {
        "StagArea", "EagleArea", "DeerArea", "RabbitArea", "GazelleArea", "BearArea", "wilddogArea", "ElephantArea",
        "CROCODILEArea", "FoxArea", "LeopardArea", "PolarBearArea", "SeagullArea", "GoatArea", "CougerArea"
    };
    static readonly Vector3[] AreaPlaces =
    {
        new Vector3(120, 0, 80), new Vector3(-150, 0, 200), new Vector3(60, 0, -140), new Vector3(-25, 0, 0),
        new Vector3(250, 0, -50), new Vector3(-300, 0, -200), new Vector3(350, 0, 250), new Vector3(-400, 0, 100),
        new Vector3(0, 0, 120), new Vector3(-60, 0, 60), new Vector3(-80, 0, -60), new Vector3(500, 0, 500),
        new Vector3(100, 0, 300), new Vector3(-200, 0, -400), new Vector3(300, 0, -300)
    };
    /// <summary>
    /// Local offsets of the three child points, Point1 to Point3, that Area puts under every area
    /// object.
    /// </summary>
    static readonly Vector3[] AreaPoints = { new Vector3(10, 0, 0), new Vector3(-10, 0, 10), new Vector3(0, 0, -10) };
    /// <summary>
    /// Paired by index with DenPlaces. Dens builds one den per name, numbered from 2. Map reads
    /// dens[0] to dens[2] by index.
    /// </summary>
    static readonly string[] DenNames = { "Big Rocks", "Ice Cave", "Old Pines" };
    static readonly Vector3[] DenPlaces = { new Vector3(15, 0, 0), new Vector3(200, 0, 150), new Vector3(-250, 0, 300) };
    static readonly Vector3 WaterPlace = new Vector3(0, 0, 20);
    static readonly Vector3 BossPlace = new Vector3(0, 0, -80);
    /// <summary>
    /// Paired by index with NearPlaces. These animals are placed at fixed spots near the origin
    /// instead of beside their area. NearPlaces[0] is also where the tutorial rabbit goes.
    /// </summary>
    static readonly string[] NearAnimals = { "Rabbit", "Leopard" };
    static readonly Vector3[] NearPlaces = { new Vector3(-12, 0, 0), new Vector3(-15, 0, -15) };

    /// <summary>
    /// Each of these becomes an Act button that Hud adds to ui.Buttons, so it can be looked up by
    /// name. OtherActions buttons are built the same way but are not added.
    /// </summary>
    static readonly string[] ListedActions =
    {
        "Mate", "Pee", "Sleep", "Sprint", "Sneak", "JoinClan", "Grab", "PowerAttack", "ElectricAttack"
    };
    static readonly string[] OtherActions = { "JumpAttack", "Roar" };
    /// <summary>
    /// Every name in these three lists is resolved through ui.GetButtonReferance after ui.Buttons
    /// is set. Locked buttons get a hidden "lock" child, hinted buttons get a hidden "Hint" child,
    /// and hidden buttons are deactivated at start.
    /// </summary>
    static readonly string[] LockedButtons = { "PowerAttack", "ElectricAttack" };
    static readonly string[] HintedButtons = { "Drink", "Pee", "Sleep", "Sprint", "ElectricAttack" };
    static readonly string[] HiddenButtons =
    {
        "Store", "Sneak", "JoinClan", "Grab", "NightVision", "BloodSplash", "ClawSplash0", "DenStats"
    };
    /// <summary>
    /// Turned into ui.SpriteStates by Sprites with no suffix, so each sprite carries exactly one of
    /// these names.
    /// </summary>
    static readonly string[] ButtonSprites =
    {
        "female-selected", "female-up", "male-selected", "male-up", "run-p", "run-up", "sprint-up",
        "electric-attack-p", "electric-attack-up"
    };
    /// <summary>
    /// Drives the tab buttons and both sprite arrays, so index i of MenuButtons, UnSelected and
    /// Selected all refer to the same tab.
    /// </summary>
    static readonly string[] MenuTabs = { "Evolve", "Map", "Customization", "Store", "Settings", "Info", "Pride", "Storage" };
    static readonly string[] InfoTabs = { "General", "Controls", "Upgrades", "Bonding", "Breeding" };
    /// <summary>
    /// Names of the sound, music, blood and shadow toggle buttons, ordered as On/Off pairs, which
    /// the i ^ 1 pairing in Settings and the field assignments rely on.
    /// </summary>
    static readonly string[] SettingIds =
    {
        "SoundOn", "SoundOff", "MusicOn", "MusicOff", "BloodOn", "BloodOff", "ShadowOn", "ShadowOff"
    };
    /// <summary>
    /// The OnButtonPress argument for the button at the same index in SettingIds. For Sound and
    /// Music the argument equals the button name. For Blood and Shadow each button sends its
    /// partner's name, so the BloodOn button sends "BloodOff".
    /// </summary>
    static readonly string[] SettingActions =
    {
        "SoundOn", "SoundOff", "MusicOn", "MusicOff", "BloodOff", "BloodOn", "ShadowOff", "ShadowOn"
    };
    static readonly string[] Swatches = { "White", "Gold", "Grey", "Brown" };
    /// <summary>
    /// Paired by index with Swatches; the same color tints the swatch button and is stored on its
    /// Swatch.
    /// </summary>
    static readonly Color[] SwatchColors =
    {
        Color.white, new Color(1f, 0.8f, 0.4f, 1f), new Color(0.6f, 0.6f, 0.6f, 1f), new Color(0.5f, 0.3f, 0.2f, 1f)
    };
    /// <summary>
    /// Each becomes a food storage button that sends its own name to FoodStorage.StorageActions.
    /// </summary>
    static readonly string[] StorageActions = { "Refill", "Eat", "FreeGems" };
    /// <summary>
    /// Four clan rows, five meat jars with ContainerIndex 0 to 4, and twenty bars in every stepped
    /// bar built by Steps.
    /// </summary>
    const int ClanRows = 4;
    const int JarCount = 5;
    const int StepBars = 20;

    public static void Build()
    {
        // The level manager object also carries the save, quest and quality components that later
        // steps fill in.
        GameObject manager = Make.Obj("LevelManager", null, Tags.LevelManager);
        LevelManager level = manager.AddComponent<LevelManager>();
        PlyerSaveData save = manager.AddComponent<PlyerSaveData>();
        QuestManager quests = manager.AddComponent<QuestManager>();
        QualitySetting quality = manager.AddComponent<QualitySetting>();
        level.female = Prefabs.Blank("female");
        level.male = Prefabs.Blank("male");

        // World runs before the UI because Hud, Settings and Loading later find the TouchCamera,
        // EffectReferance, Config and GameManager it creates, using FindObjectOfType.
        GameObject water = World(save, quality);
        // Dens come before the HUD: MiniMap wires each den's MapMarker, Map uses the den names for
        // home blips, and the tutorial points at dens[0].
        GameObject[] dens = Dens();
        Animals(save);

        GameObject canvas = Make.Panel("Canvas", null);
        UIReferenceManager ui = Make.Obj("UIReferenceManager").AddComponent<UIReferenceManager>();
        ui.SpriteStates = Sprites(ButtonSprites);
        // Hud sets ui.Huds and ui.Buttons, which FoodStorage, Customization and Menu read.
        // SpouseMenu and KidMenu must be stored on ui before Menu, because Pride copies them.
        Hud(canvas, ui, level, dens);
        ui.SpouseMenu = SpouseMenu(canvas, ui);
        ui.KidMenu = KidMenu(canvas, ui);
        ui.FoodContainer = FoodStorage(canvas, ui);
        ui.Quest = QuestPanel(canvas, quests);
        Tutorial(canvas, save.tutorialAnimals, water, dens[0]);
        // The menu tutorial panel starts hidden and keeps a single hint label.
        level.MenuTutorial = Make.Panel("MenuTutorial", canvas, false);
        Label("Text", level.MenuTutorial, "Unlock a clan member here.");
        ui.MainMenuReferance = Menu(canvas, ui, save, dens);
        // Loading runs last; it hands the loading screen to the GameManager made in World.
        Loading(canvas);
    }

    static GameObject World(PlyerSaveData save, QualitySetting quality)
    {
        save.PlayerStartPosition = Make.At("PlayerStartPosition", Vector3.zero).transform;
        quality.Sun = Make.At("Sun", new Vector3(0, 100, 0)).AddComponent<Light>();

        // The main camera is tagged MainCamera. CameraCollision gets the same SmoothFollow that
        // this camera uses, and a 0.5 radius trigger sphere goes on the camera itself.
        GameObject cameraObject = Make.Obj("Main Camera", null, Tags.MainCamera);
        cameraObject.AddComponent<Camera>().fieldOfView = 70f;
        SmoothFollow follow = cameraObject.AddComponent<SmoothFollow>();
        follow.distance = 8f;
        follow.height = 3f;
        cameraObject.AddComponent<TouchCamera>();
        cameraObject.AddComponent<CameraCollision>().CameraSmoothFollow = follow;
        cameraObject.AddComponent<ScreenOverlay>().enabled = false;
        Trigger(cameraObject, 0.5f);
        // The sky and ground cameras are children of the main camera, so they move with it, and
        // they share its 70 degree field of view.
        Make.Obj("skyCam", cameraObject).AddComponent<Camera>().fieldOfView = 70f;
        Make.Obj("GroundCam", cameraObject).AddComponent<Camera>().fieldOfView = 70f;

        GameObject miniMapCamera = Make.At("MiniMapCamera", new Vector3(0, 100, 0));
        miniMapCamera.AddComponent<Camera>();
        miniMapCamera.AddComponent<MoveWithCamera>();

        DayNightSystem day = Make.Obj("WeatherSystem").AddComponent<DayNightSystem>();
        // Four named sky materials and matching tint colors, from warm dawn to dark blue night.
        day.Dawn = Sky("Dawn");
        day.Noon = Sky("Noon");
        day.Evening = Sky("Evening");
        day.Night = Sky("Night");
        day.Dawn_C = new Color(1f, 0.8f, 0.6f, 1f);
        day.Noon_C = Color.white;
        day.Evening_C = new Color(1f, 0.5f, 0.3f, 1f);
        day.Night_C = new Color(0.1f, 0.1f, 0.3f, 1f);
        Make.Obj("UniStormSystemEditor").AddComponent<UniStormMobileWeatherSystem_C>();

        EffectReferance effects = Make.Obj("Effects").AddComponent<EffectReferance>();
        // Effects are indexed as 0 for DustStorm and 1 for NightVision. Both start inactive
        // through Effect. The NightVision HUD button passes its name to ShowEffect.
        effects.Effects = new GameObject[] { Effect("DustStorm", effects.gameObject), Effect("NightVision", effects.gameObject) };

        Make.Obj("KidTimeControl").AddComponent<KidTimeControl>();
        Make.Obj("GameManager", null, Tags.GameManager).AddComponent<GameManager>();
        Make.Obj("Config").AddComponent<Config>();
        Sound();

        // Map later finds the terrain with GameObject.Find("Terrain"), which only returns active
        // objects, so it must keep this name and stay active.
        Make.At("Terrain", new Vector3(-1000, 0, -1000));
        // Every named area is tagged AnimalArea and gets three child points. "Cub Area" is passed
        // a null tag, so no tag is set on it.
        for (int i = 0; i < AreaNames.Length; i++)
        {
            Area(AreaNames[i], AreaPlaces[i], Tags.AnimalArea);
        }
        Area("Cub Area", new Vector3(20, 0, -10), null);
        // The water zone is returned so the tutorial can point an arrow at it.
        GameObject water = Zone("Water", WaterPlace, 6f, Tags.Water);
        Zone("SneakArea", new Vector3(0, 0, -25), 4f, Tags.SneakArea);
        Zone("Graveyard", new Vector3(25, 0, -25), 3f, Tags.Graveyard);
        Zone("PowerAttackPickup", new Vector3(10, 0, 10), 1f, Tags.PowerAttack);
        Zone("ElectricAttackPickup", new Vector3(-10, 0, 10), 1f, Tags.ElectricAttack);
        // Zone always makes a trigger, so the rock switches it off to become a solid 3 unit
        // sphere.
        Zone("Rock", new Vector3(-30, 3, 30), 3f, Tags.Ground).GetComponent<SphereCollider>().isTrigger = false;
        // The boss area is left untagged. It has a 20 unit trigger, an AudioSource holding a clip
        // named BossMusic, and the boss fight component.
        GameObject bossArea = Zone("WolfMaleBossArea", BossPlace, 20f, null);
        bossArea.AddComponent<AudioSource>().clip = Clip("BossMusic");
        bossArea.AddComponent<BossFightInRange>();
        return water;
    }

    static GameObject[] Dens()
    {
        GameObject[] dens = new GameObject[DenNames.Length];
        for (int i = 0; i < dens.Length; i++)
        {
            // i = 0 gives object "DenArea2", DenID "Den2" and name "Big Rocks" at (15, 0, 0). Map
            // passes these object names as the home blip arguments.
            dens[i] = Zone("DenArea" + (i + 2), DenPlaces[i], 4f, Tags.DenArea);
            DenScript den = dens[i].AddComponent<DenScript>();
            den.DenID = "Den" + (i + 2);
            den.DenName = DenNames[i];
            den.OwnSprite = Prefabs.Blank("den-owned");
            // Only the marker sprite is set here; MiniMap later gives each marker its image and
            // calls SetMarkerImage.
            dens[i].AddComponent<MapMarker>().markerSprite = Prefabs.Blank("den");
            GameObject sign = Make.Obj("Sign", dens[i]);
            // The sign sits 4 units above its den and carries a camera-facing billboard.
            sign.transform.localPosition = new Vector3(0, 4, 0);
            sign.AddComponent<MeshRenderer>();
            sign.AddComponent<CameraFacingBillboard>();
        }
        return dens;
    }

    static void Animals(PlyerSaveData save)
    {
        save.AllAnimals = Make.Obj("AllAnimals");
        foreach (string name in Prefabs.AnimalNames)
        {
            // A near animal is placed first. Otherwise the animal goes 5 units off its area on x
            // and z, and a name with neither goes to BossPlace. "Rabbit" goes to (-12, 0, 0)
            // although RabbitArea exists. "Deer" goes to (60, 0, -140) + (5, 0, 5) = (65, 0,
            // -135).
            int near = System.Array.IndexOf(NearAnimals, name);
            int area = System.Array.IndexOf(AreaNames, name + "Area");
            Vector3 place = near >= 0 ? NearPlaces[near] : area >= 0 ? AreaPlaces[area] + new Vector3(5, 0, 5) : BossPlace;
            Place(Prefabs.Animal(name), place, save.AllAnimals);
        }
        // The unjoined female leopard is placed at (10, 0, -10) under AllAnimals with the
        // PlayerPartnerUnJoined tag.
        GameObject loner = Prefabs.Creature("Leopardess", Tags.PlayerPartnerUnJoined, false, true);
        Place(loner, new Vector3(10, 0, -10), save.AllAnimals).GetComponent<Controller>().isFemale = true;
        // Deactivating the parent makes every animal inactive in the hierarchy, so Show and
        // FindNth skip them until AllAnimals is activated.
        save.AllAnimals.SetActive(false);

        save.tutorialAnimals = Make.Obj("tutorialAnimals");
        Place(Prefabs.Animal("Rabbit"), NearPlaces[0], save.tutorialAnimals);
        Place(Prefabs.Animal("Fox"), new Vector3(-20, 0, -20), save.tutorialAnimals);
        // The tutorial deer is a carcass: tagged Dead and marked dead on its Charactor. Tutorial
        // later looks up children named Deer, Rabbit and Fox under this parent.
        GameObject carcass = Place(Prefabs.Animal("Deer"), new Vector3(0, 0, -12), save.tutorialAnimals);
        carcass.tag = Tags.Dead;
        carcass.GetComponent<Charactor>().IsDeath = true;
        save.tutorialAnimals.SetActive(false);
    }

    static void Hud(GameObject canvas, UIReferenceManager ui, LevelManager level, GameObject[] dens)
    {
        // The HUD is tagged so Menu can find it with FindWithTag, which only sees active objects,
        // so the HUD must still be active when Menu runs.
        GameObject hud = Make.Panel("InGameHud", canvas);
        hud.tag = Tags.InGameHud;
        Image statsArea = Prefabs.Bar("PlayerStatsArea", hud);
        statsArea.gameObject.AddComponent<CanvasGroup>();
        PlayerSelectionSystem top = Make.Ui<PlayerSelectionSystem>("TopStats", hud);
        top.Speed = Prefabs.Bar("Speed", top.gameObject);
        top.Health = Prefabs.Bar("Health", top.gameObject);
        top.Hunger = Prefabs.Bar("Hunger", top.gameObject);
        top.Thirst = Prefabs.Bar("Thirst", top.gameObject);

        // ui.Huds[0] is the controls group and ui.Huds[1] is the status group; Menu reads both by
        // index. Each group carries a CanvasGroup, which Alpha multiplies in.
        GameObject controls = Group("Controlls", hud);
        ControllerUi input = controls.AddComponent<ControllerUi>();
        GameObject status = Group("StatusHud", hud);
        ui.Huds = new GameObject[] { controls, status };

        Image touch = Prefabs.Bar("TouchPanel", status);
        // The touch panel is 1280 by 720 and centred at (640, 360). With the default centred pivot
        // it covers 0 to 1280 by 0 to 720, and it becomes the TouchCamera's touch box.
        touch.rectTransform.sizeDelta = new Vector2(1280, 720);
        touch.rectTransform.position = new Vector3(640, 360, 0);
        Object.FindObjectOfType<TouchCamera>().TouchBox = touch.rectTransform;
        Prefabs.Bar("Joystick", controls);
        // The Attack button is not added to ui.Buttons, so it cannot be looked up by name.
        Make.Button("Attack", controls, input, "AttackButton");
        // ui.Buttons ends up ordered as stats area, Drink, Eat, Store, the nine listed actions,
        // NightVision, BloodSplash, ClawSplash0, DenStats and the touch panel.
        List<Image> buttons = new List<Image> { statsArea, Pressed("Drink", controls), Pressed("Eat", controls) };
        buttons.Add(Make.Button("Store", controls, ui, "ShowFoodContainer").GetComponent<Image>());
        foreach (string name in ListedActions)
        {
            buttons.Add(Act(name, controls, input));
        }
        foreach (string name in OtherActions)
        {
            Act(name, controls, input);
        }
        EffectReferance effects = Object.FindObjectOfType<EffectReferance>();
        buttons.Add(Make.Button("NightVision", controls, effects, "ShowEffect", "NightVision").GetComponent<Image>());
        buttons.Add(Prefabs.Bar("BloodSplash", status));
        buttons.Add(Prefabs.Bar("ClawSplash0", status));
        buttons.Add(DenStats(status, level));
        buttons.Add(touch);
        // The array must be set before the GetButtonReferance lookups below, since those resolve
        // names through it.
        ui.Buttons = buttons.ToArray();
        foreach (string name in HintedButtons)
        {
            Prefabs.Bar("Hint", ui.GetButtonReferance(name)).gameObject.SetActive(false);
        }
        // Drink gets its fill image directly, while Eat's sits inside an extra "Bar" panel. Both
        // start at 0 fill.
        Prefabs.Bar("FillAmount", ui.GetButtonReferance("Drink"), 0f);
        Prefabs.Bar("FillAmount", Make.Panel("Bar", ui.GetButtonReferance("Eat")), 0f);
        foreach (string name in LockedButtons)
        {
            // Each locked action gets a hidden "lock" button that calls OnLockButtonPress with the
            // action's name.
            Make.Button("lock", ui.GetButtonReferance(name), input, "OnLockButtonPress", name).gameObject.SetActive(false);
        }
        foreach (string name in HiddenButtons)
        {
            // Buttons are hidden only after their children are added. They stay in ui.Buttons, so
            // FoodStorage can still find the hidden Store button.
            ui.GetButtonReferance(name).SetActive(false);
        }

        GameObject levelText = Prefabs.Bar("LevelText", status).gameObject;
        // The level display starts at "1".
        Label("Value", levelText, "1");
        Make.Button("Quest", status, ui, "ShowQuest");
        ClockUniStorm clock = Make.Ui<ClockUniStorm>("Clock", status);
        clock.ClockText = Label("Time", clock.gameObject);
        clock.DateText = Label("Date", clock.gameObject);
        clock.WeatherText = Label("Weather", clock.gameObject);
        clock.TempText = Label("Temperature", clock.gameObject);
        // MiniMap needs the dens' MapMarker components, which Dens added.
        MiniMap(status, dens);
    }

    static Image DenStats(GameObject parent, LevelManager level)
    {
        Image stats = Prefabs.Bar("DenStats", parent);
        Label("Stats", stats.gameObject);
        // The den stats panel is stored on the level manager and also goes into ui.Buttons, which
        // is how HiddenButtons hides it.
        level.DenStats = stats.gameObject;
        return stats;
    }

    static void MiniMap(GameObject parent, GameObject[] dens)
    {
        GameObject map = Make.Ui<InnerMap>("MiniMap", parent).gameObject;
        map.GetComponent<Image>().sprite = Prefabs.Blank("minimap");
        GameObject markers = Make.Ui<MarkerGroup>("Markers", map).gameObject;
        // The player arrow gets its own Image with the "arrow" sprite inside the markers group.
        Make.Ui<MapArrow>("PlayerArrow", markers).gameObject.AddComponent<Image>().sprite = Prefabs.Blank("arrow");
        foreach (GameObject den in dens)
        {
            MapMarker marker = den.GetComponent<MapMarker>();
            // Each den gets a marker image named after the den object, such as "DenArea2".
            marker.markerImage = Prefabs.Bar(den.name, markers);
            marker.SetMarkerImage();
        }
    }

    static GameObject SpouseMenu(GameObject canvas, UIReferenceManager ui)
    {
        GameObject menu = Make.Panel("SpouseMenu", canvas);
        Clan clan = menu.AddComponent<Clan>();
        clan.container = Make.Panel("Members", menu);
        for (int i = 0; i < ClanRows; i++)
        {
            // Rows get their index 0 to 3, are reparented under the container keeping local
            // values, and are recorded in ClanMembers in the same order.
            GameObject row = Prefabs.ClanRow("Member" + i, i, false);
            row.transform.SetParent(clan.container.transform, false);
            clan.ClanMembers.Add(row);
        }
        Make.Button("FreeGems", menu, clan, "FreeGem");
        Make.Button("Close", menu, ui, "HideSpouseMenu");
        // Menus are built active and hidden at the end. Components added along the way, including
        // each ButtonCall, are therefore awakened as they are created, so the button listeners are
        // registered immediately.
        menu.SetActive(false);
        return menu;
    }

    static GameObject KidMenu(GameObject canvas, UIReferenceManager ui)
    {
        GameObject menu = Make.Panel("KidMenu", canvas);
        Kids kids = menu.AddComponent<Kids>();
        kids.container = Make.Panel("Cards", menu);
        Label("Header", kids.container, "Kids");
        // The "No kids yet." panel starts hidden.
        kids.deadBg = Make.Panel("NoKids", menu, false);
        Label("Text", kids.deadBg, "No kids yet.");
        Make.Button("FreeGems", menu, kids, "FreeGem");
        Make.Button("Close", menu, ui, "HideKidMenu");
        menu.SetActive(false);
        return menu;
    }

    static GameObject FoodStorage(GameObject canvas, UIReferenceManager ui)
    {
        GameObject panel = Make.Panel("FoodStorage", canvas);
        FoodStorage storage = panel.AddComponent<FoodStorage>();
        panel.AddComponent<Animator>();
        storage.HungerBar = Prefabs.Bar("Hunger", panel);
        // The storage bar starts with no steps lit and is not an evolve bar.
        storage.StorageBar = Steps("StorageBar", panel, 0, false);
        storage.storageBarText = Label("StorageText", panel);
        storage.meatJars = new MeatJar[JarCount];
        for (int i = 0; i < JarCount; i++)
        {
            // Jar names are 1-based and indices 0-based, so "Jar1" has ContainerIndex 0.
            MeatJar jar = Make.Ui<MeatJar>("Jar" + (i + 1), panel);
            jar.ContainerIndex = i;
            jar.MeatFill = Prefabs.Bar("Fill", jar.gameObject, 0f);
            jar.Lock = Prefabs.Bar("Lock", jar.gameObject).gameObject;
            // The drop animation moves a Meat image toward the jar's fill image, whose
            // RectTransform is also its LastPosition.
            FoodContainerAnimation drop = Make.Ui<FoodContainerAnimation>("Drop", jar.gameObject);
            drop.Meat = Prefabs.Bar("Meat", drop.gameObject).gameObject;
            drop.target = jar.MeatFill.gameObject;
            drop.LastPosition = jar.MeatFill.rectTransform;
            storage.meatJars[i] = jar;
        }
        foreach (string action in StorageActions)
        {
            Make.Button(action, panel, storage, "StorageActions", action);
        }
        // First adds a further onClick listener next to the ButtonCall one. Closing therefore both
        // calls ShowHud and hides the food container.
        First(Make.Button("Close", panel, ui, "ShowHud"), () => ui.HideFoodContainer());
        ControllerUi input = Object.FindObjectOfType<ControllerUi>();
        // The HUD Store button already calls ShowFoodContainer. This extra listener also reports
        // the press to the ControllerUi found just above and sets the storage state.
        First(ui.GetButtonReferance("Store").GetComponent<Button>(), () =>
        {
            input.onButtonPress("Store");
            storage.SetStorageTrue();
        });
        panel.SetActive(false);
        return panel;
    }

    static GameObject QuestPanel(GameObject canvas, QuestManager quests)
    {
        GameObject panel = Make.Panel("Quest", canvas);
        // The quest panel is tagged QuestStat and becomes the quest manager's questStat.
        panel.tag = Tags.QuestStat;
        quests.questStat = panel.AddComponent<QuestStat>();
        panel.AddComponent<ActivityInfo>();
        ActivityUIControl control = panel.AddComponent<ActivityUIControl>();
        control.ActivityIcon = Prefabs.Bar("Icon", panel);
        control.DescriptionText = Label("Description", panel);
        control.Stars = new Image[3];
        for (int i = 0; i < control.Stars.Length; i++)
        {
            // The three stars are named Star1 to Star3 and start empty, at 0 fill.
            control.Stars[i] = Prefabs.Bar("Star" + (i + 1), panel, 0f);
        }
        control.EmptyStar = Prefabs.Blank("star-empty");
        control.FillStar = Prefabs.Blank("star-full");
        // The health, hunger, clan, locked and selected sub-panels all start hidden.
        control.HealthStat = Make.Panel("HealthStat", panel, false);
        control.HealthIcon = Prefabs.Bar("Icon", control.HealthStat);
        control.HealthText = Label("Value", control.HealthStat);
        control.HungerStat = Make.Panel("HungerStat", panel, false);
        control.HungerText = Label("Value", control.HungerStat);
        control.ClanStat = Make.Panel("ClanStat", panel, false);
        control.ClanSizeText = Label("Value", control.ClanStat);
        control.Locked = Make.Panel("Locked", panel, false);
        control.Selected = Make.Panel("Selected", panel, false);
        control.PlayBtn = Make.Button("Play", panel, quests, "PlayActivity").gameObject;
        control.QuitBtn = Make.Button("Quit", panel, quests, "QuitActivity").gameObject;
        panel.SetActive(false);
        return panel;
    }

    static void Tutorial(GameObject canvas, GameObject tutorialAnimals, GameObject water, GameObject den)
    {
        GameObject panel = Make.Panel("Tutorial", canvas);
        TutorialManager tutorial = Make.Ui<TutorialManager>("TutorialManager", panel);
        tutorial.gameObject.tag = Tags.TutorialManager;
        tutorial.TutorialText = Label("Text", tutorial.gameObject);
        // Tutorial arrows hang 3 units up on a holder that follows the camera.
        GameObject holder = Make.At("TutorialArrows", new Vector3(0, 3, 0));
        holder.AddComponent<MoveWithCamera>();
        tutorial.DirectionalArrows = new GameObject[8];
        Transform animals = tutorialAnimals.transform;
        // Index i matches TutorialState value i. Indices 0 and 1 have no target, so their
        // DirectionalArrows entries stay null. Both den entries point at the same first den.
        Transform[] targets =
        {
            null, null, water.transform, animals.Find("Deer"), den.transform, den.transform, animals.Find("Rabbit"), animals.Find("Fox")
        };
        for (int i = 0; i < targets.Length; i++)
        {
            if (targets[i] != null)
            {
                // Each arrow is named after its enum member plus "Arrow" and starts inactive.
                tutorial.DirectionalArrows[i] = Arrow(((TutorialManager.TutorialState)i).ToString(), holder, targets[i]);
            }
        }
    }

    static GameObject Menu(GameObject canvas, UIReferenceManager ui, PlyerSaveData save, GameObject[] dens)
    {
        MainMenu menu = Make.Ui<MainMenu>("MainMenu", canvas);
        GameObject root = menu.gameObject;
        menu.Controll = ui.Huds[0];
        // FindWithTag only finds active objects, and the HUD is still active here.
        menu.InGameHud = GameObject.FindWithTag(Tags.InGameHud);
        menu.CurrentLevelText = Label("CurrentLevel", root);
        // With the suffix, "Evolve" becomes sprite "EvolveTab-up", matching tab button
        // "EvolveTab".
        menu.UnSelected = Sprites(MenuTabs, "Tab-up");
        menu.Selected = Sprites(MenuTabs, "Tab-selected");
        menu.MenuButtons = new Button[MenuTabs.Length];
        for (int i = 0; i < MenuTabs.Length; i++)
        {
            // The Pride tab's button and sprites use "Pride", but it sends "Clan" to
            // OnButtonPress.
            menu.MenuButtons[i] = Make.Button(MenuTabs[i] + "Tab", root, menu, "OnButtonPress", MenuTabs[i] == "Pride" ? "Clan" : MenuTabs[i]);
        }
        Make.Button("Exit", root, menu, "ExitMenu");
        Make.Button("Home", root, menu, "LoadMainMenu");

        // Each sub-panel is built active and hides itself. Store and Storage are created already
        // hidden.
        menu.Evolove = Evolve(root);
        menu.Map = Map(root, menu, dens);
        menu.Setting = Settings(root);
        menu.Customization = Customization(root, ui);
        menu.Info = Info(root);
        menu.Clan = Pride(root, ui, save);
        menu.Store = Make.Panel("Store", root, false);
        Label("Text", menu.Store, "Store");
        menu.Storage = Make.Panel("Storage", root, false);
        // Storage's Open button sits under a panel created inactive, so its ButtonCall wakes only
        // when Storage is shown. Its extra listener exits the menu.
        First(Make.Button("Open", menu.Storage, ui, "ShowFoodContainer"), () => menu.ExitMenu());

        // The Menu button lives on the status HUD. A press calls the menu's public Start and also
        // activates the menu root.
        First(Make.Button("Menu", ui.Huds[1], menu, "Start"), () => root.SetActive(true));
        root.SetActive(false);
        return root;
    }

    static GameObject Evolve(GameObject root)
    {
        Evolve evolve = Make.Ui<Evolve>("Evolve", root);
        GameObject panel = evolve.gameObject;
        evolve.EvolveText = Label("Stats", panel);
        evolve.EvolveValue = Label("Values", panel);
        // Each evolve bar starts with 4 of 20 steps lit and has its evolve flag set.
        evolve.AgilityVolume = Steps("Agility", panel, 4, true);
        evolve.DexterityVolume = Steps("Dexterity", panel, 4, true);
        evolve.VitalityVolume = Steps("Vitality", panel, 4, true);
        foreach (VolumeSetting bar in new[] { evolve.AgilityVolume, evolve.DexterityVolume, evolve.VitalityVolume })
        {
            bar.UpgradText = Label("Upgrade", bar.gameObject);
            // The method name is built from the bar's object name, so "Agility" calls
            // IncreaseAgility.
            Make.Button("Add", bar.gameObject, evolve, "Increase" + bar.name);
        }
        panel.SetActive(false);
        return panel;
    }

    static GameObject Map(GameObject root, MainMenu menu, GameObject[] dens)
    {
        GameObject tab = Make.Panel("Map", root);
        LevelMap map = Make.Ui<LevelMap>("LevelMap", tab);
        map.TerrainObject = GameObject.Find("Terrain").transform;
        map.MapCloseButton = Make.Button("Close", tab, menu, "ExitMenu").gameObject;
        map.UnselectedHome = Prefabs.Blank("home");
        map.SelectedHome = Prefabs.Blank("home-selected");
        GameObject scroll = Make.Ui<ScrollRect>("Scroll", map.gameObject).gameObject;
        // The map image is 1024 by 1024 inside a scroll rect, and every blip is parented to it.
        map.Map = Prefabs.Bar("MapImage", scroll).rectTransform;
        map.Map.sizeDelta = new Vector2(1024, 1024);
        map.PlayerBlip = Blip("PlayerBlip", map, null);
        Make.Ui<RectTransform>("Arrow", map.PlayerBlip.gameObject);
        map.stagBlip = Blip("StagBlip", map, "StagArea");
        map.eagleBlip = Blip("EagleBlip", map, "EagleArea");
        map.DeerBlip = Blip("DeerBlip", map, "DeerArea");
        map.RabbitBlip = Blip("RabbitBlip", map, "RabbitArea");
        map.GazelleBlip = Blip("GazelleBlip", map, "GazelleArea");
        map.WildDogBlip = Blip("WildDogBlip", map, "wilddogArea");
        map.ElephantBlip = Blip("ElephantBlip", map, "ElephantArea");
        map.CrocoDileBlip = Blip("CrocodileBlip", map, "CROCODILEArea");
        map.FoxBlip = Blip("FoxBlip", map, "FoxArea");
        map.LeopardBlip = Blip("LeopardBlip", map, "LeopardArea");
        // The field names and blip object names differ for some animals. Show and FindNth see the
        // object name, such as "PolarBearBlip".
        map.BoarBlip = Blip("PolarBearBlip", map, "PolarBearArea");
        map.SeagullBlip = Blip("SeagullBlip", map, "SeagullArea");
        map.CheetehBlip = Blip("CougerBlip", map, "CougerArea");
        map.goatBlip = Blip("GoatBlip", map, "GoatArea");
        map.BearBlip = Blip("BearBlip", map, "BearArea");
        // Home blips pass den object names such as "DenArea2" to OnClickButton.
        map.homeBlip1 = Blip("HomeBlip1", map, dens[0].name);
        map.homeBlip2 = Blip("HomeBlip2", map, dens[1].name);
        map.homeBlip3 = Blip("HomeBlip3", map, dens[2].name);
        map.CubBlip = Blip("CubBlip", map, null);
        tab.SetActive(false);
        return tab;
    }

    static RectTransform Blip(string name, LevelMap map, string area)
    {
        GameObject parent = map.Map.gameObject;
        // A blip with an area is a button that sends that area to OnClickButton. Without one, as
        // for the player and cub blips, it is a plain image. Every blip is 20 by 20.
        RectTransform blip = area == null ? Prefabs.Bar(name, parent).rectTransform : Make.Button(name, parent, map, "OnClickButton", area).GetComponent<Image>().rectTransform;
        blip.sizeDelta = new Vector2(20, 20);
        return blip;
    }

    static GameObject Settings(GameObject root)
    {
        SettingUI setting = Make.Ui<SettingUI>("Setting", root);
        GameObject panel = setting.gameObject;
        // The volume bar starts with 19 of 20 steps lit.
        VolumeSetting volume = Steps("Volume", panel, 19, false);
        setting.VolumeController = volume.gameObject;
        // Each volume button both sends "add" or "less" to OnVolumeButton and changes the bar
        // directly.
        First(Make.Button("VolumeUp", panel, setting, "OnVolumeButton", "add"), () => volume.IncreaseInVolume());
        First(Make.Button("VolumeDown", panel, setting, "OnVolumeButton", "less"), () => volume.DescreaseInVolume());
        GameObject[] toggles = new GameObject[SettingIds.Length];
        for (int i = 0; i < SettingIds.Length; i++)
        {
            toggles[i] = Make.Button(SettingIds[i], panel, setting, "OnButtonPress", SettingActions[i]).gameObject;
        }
        for (int i = 0; i < toggles.Length; i++)
        {
            GameObject pressed = toggles[i];
            // i ^ 1 pairs indices 0 with 1, 2 with 3, 4 with 5 and 6 with 7. Pressing either
            // toggle hides it and shows its partner. pressed and other are declared inside the
            // loop, so each closure keeps its own pair.
            GameObject other = toggles[i ^ 1];
            First(pressed.GetComponent<Button>(), () =>
            {
                pressed.SetActive(false);
                other.SetActive(true);
            });
        }
        // These assignments follow the On/Off order of SettingIds.
        setting.SoundOn = toggles[0];
        setting.SoundOff = toggles[1];
        setting.MusicOn = toggles[2];
        setting.MusicOff = toggles[3];
        setting.BloodOn = toggles[4];
        setting.BloodOff = toggles[5];
        setting.ShadowOn = toggles[6];
        setting.ShadowOff = toggles[7];
        // Control and quality buttons each send their own name, and each has a selected and an
        // unselected sprite below.
        setting.Free = Make.Button("Free", panel, setting, "OnButtonPress", "Free").GetComponent<Image>();
        setting.locked = Make.Button("Locked", panel, setting, "OnButtonPress", "Locked").GetComponent<Image>();
        setting.high = Make.Button("High", panel, setting, "OnButtonPress", "High").GetComponent<Image>();
        setting.medium = Make.Button("Medium", panel, setting, "OnButtonPress", "Medium").GetComponent<Image>();
        setting.low = Make.Button("Low", panel, setting, "OnButtonPress", "Low").GetComponent<Image>();
        setting.FreeSelected = Prefabs.Blank("free-selected");
        setting.FreeUnSelected = Prefabs.Blank("free-up");
        setting.LockSelected = Prefabs.Blank("locked-selected");
        setting.LockUnSelected = Prefabs.Blank("locked-up");
        setting.HighSelected = Prefabs.Blank("high-selected");
        setting.HighUnSelected = Prefabs.Blank("high-up");
        setting.MediumSelected = Prefabs.Blank("medium-selected");
        setting.MediumUnSelected = Prefabs.Blank("medium-up");
        setting.LowSelected = Prefabs.Blank("low-selected");
        setting.LowUnSelected = Prefabs.Blank("low-up");
        // The Config found here is the one World created.
        Make.Button("Leaderboard", panel, Object.FindObjectOfType<Config>(), "signin");
        panel.SetActive(false);
        return panel;
    }

    static GameObject Customization(GameObject root, UIReferenceManager ui)
    {
        ColorPicker picker = Make.Ui<ColorPicker>("Customization", root);
        GameObject panel = picker.gameObject;
        picker.ColorImage = Prefabs.Bar("Palette", panel);
        picker.SetColor = Prefabs.Bar("Preview", panel);
        for (int i = 0; i < Swatches.Length; i++)
        {
            // The button is built without a target and then pointed at the Swatch added to it.
            // This works because ButtonCall reads Target only when clicked.
            Button button = Make.Button(Swatches[i], panel, null, "Pick");
            button.GetComponent<Image>().color = SwatchColors[i];
            Swatch swatch = button.gameObject.AddComponent<Swatch>();
            swatch.Picker = picker;
            swatch.Color = SwatchColors[i];
            button.GetComponent<ButtonCall>().Target = swatch;
        }
        Make.Button("Apply", panel, picker, "Apply");
        Make.Button("Reset", panel, picker, "ResetColor");
        // "true" and "false" are converted to Gender's parameter type by ButtonCall. Both images
        // are appended after the HUD buttons, so they can be found by name.
        Image male = Make.Button("Male", panel, picker, "Gender", "true").GetComponent<Image>();
        Image female = Make.Button("Female", panel, picker, "Gender", "false").GetComponent<Image>();
        ui.Buttons = Append(ui.Buttons, male, female);
        panel.SetActive(false);
        return panel;
    }

    static GameObject Info(GameObject root)
    {
        InfoMenu info = Make.Ui<InfoMenu>("Info", root);
        GameObject panel = info.gameObject;
        info.UnSelected = Sprites(InfoTabs, "Tab-up");
        info.Selected = Sprites(InfoTabs, "Tab-selected");
        info.MenuButtons = new Button[InfoTabs.Length];
        GameObject[] pages = new GameObject[InfoTabs.Length];
        for (int i = 0; i < InfoTabs.Length; i++)
        {
            info.MenuButtons[i] = Make.Button(InfoTabs[i] + "Tab", panel, info, "OnButtonPress", InfoTabs[i]);
            // Each page starts hidden with a label showing its tab name. The General to Breeding
            // fields are assigned by InfoTabs order.
            pages[i] = Make.Panel(InfoTabs[i], panel, false);
            Label("Text", pages[i], InfoTabs[i]);
        }
        info.General = pages[0];
        info.Controls = pages[1];
        info.Upgrades = pages[2];
        info.Bonding = pages[3];
        info.Breeding = pages[4];
        panel.SetActive(false);
        return panel;
    }

    static GameObject Pride(GameObject root, UIReferenceManager ui, PlyerSaveData save)
    {
        Pride pride = Make.Ui<Pride>("Clan", root);
        GameObject panel = pride.gameObject;
        // ui.SpouseMenu and ui.KidMenu must already be set; Build assigns them before calling
        // Menu.
        pride.Clan = ui.SpouseMenu;
        pride.Kids = ui.KidMenu;
        pride.LoadPrideData = save;
        pride.ClanSelected = Prefabs.Blank("clan-selected");
        pride.ClanDeselected = Prefabs.Blank("clan-up");
        pride.KidsSelected = Prefabs.Blank("kids-selected");
        pride.KidsDeselected = Prefabs.Blank("kids-up");
        pride.ClanButton = Make.Button("ClanButton", panel, ui, "ShowSpouse").gameObject;
        pride.KidsButton = Make.Button("KidsButton", panel, ui, "ShowKidMenu").gameObject;
        panel.SetActive(false);
        return panel;
    }

    static void Loading(GameObject canvas)
    {
        // A second MainMenu serves as the loading screen. It is tagged Loading, flagged as the
        // loading screen, starts hidden and is handed to the GameManager from World.
        MainMenu loading = Make.Ui<MainMenu>("LoadingScreen", canvas);
        loading.gameObject.tag = Tags.Loading;
        loading.isLoadingScreen = true;
        loading.LoadingScreenText = Label("Tip", loading.gameObject);
        loading.gameObject.SetActive(false);
        Object.FindObjectOfType<GameManager>().LoadingScreen = loading.gameObject;
    }

    static void Sound()
    {
        GameObject obj = Make.Obj("SoundManager", null, Tags.SoundManager);
        SoundManager sound = obj.AddComponent<SoundManager>();
        // Four separate AudioSources on one object. The three clip arrays share a single empty
        // array instance.
        sound.BackgroundSoundSource = obj.AddComponent<AudioSource>();
        sound.EffectSoundSource = obj.AddComponent<AudioSource>();
        sound.AnimalSoundSource = obj.AddComponent<AudioSource>();
        sound.LoopSoundSource = obj.AddComponent<AudioSource>();
        sound.EffectSounds = sound.AnimalSounds = sound.LoopSounds = new AudioClip[0];
    }

    static Image Act(string name, GameObject parent, ControllerUi input)
    {
        // The button's name is also the argument sent to onButtonPress. The Image is returned so
        // Hud can put it in ui.Buttons.
        return Make.Button(name, parent, input, "onButtonPress", name).GetComponent<Image>();
    }

    static Image Pressed(string name, GameObject parent)
    {
        Image image = Prefabs.Bar(name, parent);
        // These buttons have no ButtonCall. A click sets the virtual button named after the object
        // down, as the "press" command does.
        image.gameObject.AddComponent<Button>().onClick.AddListener(() => CrossPlatformInputManager.SetButtonDown(name));
        return image;
    }

    static void First(Button button, UnityAction first)
    {
        button.onClick.AddListener(first);
    }

    static VolumeSetting Steps(string name, GameObject parent, int current, bool evolve)
    {
        // The value is the number of lit steps: 4 lights Bar1 to Bar4 and leaves Bar5 to Bar20
        // dark, 19 leaves only Bar20 dark, and 0 leaves all dark.
        VolumeSetting steps = Make.Ui<VolumeSetting>(name, parent);
        steps.Evolve = evolve;
        steps.CurrentVolume = current;
        steps.FillBar = Make.Panel("Bars", steps.gameObject);
        steps.AllBars = new CanvasGroup[StepBars];
        for (int i = 0; i < StepBars; i++)
        {
            steps.AllBars[i] = Prefabs.Bar("Bar" + (i + 1), steps.FillBar).gameObject.AddComponent<CanvasGroup>();
            steps.AllBars[i].alpha = i < current ? 1f : 0f;
        }
        return steps;
    }

    static GameObject Group(string name, GameObject parent)
    {
        GameObject group = Make.Panel(name, parent);
        group.AddComponent<CanvasGroup>();
        return group;
    }

    static Text Label(string name, GameObject parent, string text = null)
    {
        return Make.Ui<Text>(name, parent, text);
    }

    /// <summary>
    /// With the default empty suffix the names are used as they are; "Map" with "Tab-selected"
    /// becomes "MapTab-selected".
    /// </summary>
    static Sprite[] Sprites(string[] names, string suffix = "")
    {
        Sprite[] sprites = new Sprite[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            sprites[i] = Prefabs.Blank(names[i] + suffix);
        }
        return sprites;
    }

    static Image[] Append(Image[] images, params Image[] more)
    {
        // Builds a new array with the existing images first and the extra ones after, in order.
        Image[] all = new Image[images.Length + more.Length];
        images.CopyTo(all, 0);
        more.CopyTo(all, images.Length);
        return all;
    }

    static GameObject Place(GameObject obj, Vector3 position, GameObject parent)
    {
        // The parent must not be null. Local values are kept on parenting, then the world position
        // is set, so the final position does not depend on the parent.
        obj.transform.SetParent(parent.transform, false);
        obj.transform.position = position;
        return obj;
    }

    static void Area(string name, Vector3 position, string tag)
    {
        GameObject area = Make.At(name, position, null, tag);
        for (int i = 0; i < AreaPoints.Length; i++)
        {
            Make.Obj("Point" + (i + 1), area).transform.localPosition = AreaPoints[i];
        }
    }

    static GameObject Zone(string name, Vector3 position, float radius, string tag)
    {
        GameObject zone = Make.At(name, position, null, tag);
        Trigger(zone, radius);
        return zone;
    }

    static void Trigger(GameObject obj, float radius)
    {
        // Every zone and the main camera use a trigger sphere of the given radius; Rock switches
        // it back to solid afterwards.
        SphereCollider sphere = obj.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = radius;
    }

    static GameObject Effect(string name, GameObject parent)
    {
        // Effects start inactive and are only named objects with a ParticleSystem.
        GameObject effect = Make.Obj(name, parent);
        effect.AddComponent<ParticleSystem>();
        effect.SetActive(false);
        return effect;
    }

    static GameObject Arrow(string name, GameObject parent, Transform target)
    {
        GameObject arrow = Make.Obj(name + "Arrow", parent);
        // The arrow follows its target at speed 5, draws through a child mesh, and starts
        // inactive.
        Direction direction = arrow.AddComponent<Direction>();
        direction.target = target;
        direction.speed = 5f;
        Make.Obj("ArrowMesh", arrow).AddComponent<MeshRenderer>();
        arrow.SetActive(false);
        return arrow;
    }

    static Material Sky(string name)
    {
        // Sky materials and clips carry only a name; nothing else is set.
        Material material = new Material();
        material.name = name;
        return material;
    }

    static AudioClip Clip(string name)
    {
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }
}

public class Swatch : MonoBehaviour
{
    public ColorPicker Picker;
    public Color Color;

    /// <summary>
    /// A public, parameterless method, so a ButtonCall with no argument finds it. It copies this
    /// swatch's color into the picker.
    /// </summary>
    public void Pick()
    {
        Picker.color = Color;
    }
}
