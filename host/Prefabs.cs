/*
 * Builds the game's template objects in code and registers them with Engine under path keys such
 * as "WolfPrefabsRagdoll/Stag" or "UI/Quit". Register is the entry point: it raises
 * Engine.BuildingPrefabs, calls each builder in turn and lowers the flag in a finally block.
 * Creature is the shared full body for the player, the partner and the Leopard; Animal, Cub and
 * the UI builders assemble their own hierarchies from the small helpers Body, Effect, Flash,
 * Hidden, Arrow and Bar. Buttons are wired to handlers by method-name strings, so those strings
 * must match methods on the target components. NameField passes edited text from the player
 * entry's input field to PlayerHealthSystem.ChangeName.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;

public static class Prefabs
{
    /// <summary>
    /// Each name is both the object name and the last segment of its registration path. In Animal,
    /// names containing "Boss" become bosses, and only "Leopard" is built on the full Creature
    /// body.
    /// </summary>
    public static readonly string[] AnimalNames =
    {
        "Stag", "Eagle", "Deer", "Rabbit", "Gazelle", "Bear", "wilddog", "Elephant", "CROCODILE", "Fox", "Leopard",
        "PolarBear", "Seagull", "Goat", "Couger", "WolfMaleBoss"
    };

    /// <summary>
    /// Parallel to CreaturePointPlaces: entry i names the child placed at offset i. Creature loops
    /// over this array's length, so both arrays must keep the same length and order, and a shorter
    /// offset array would throw.
    /// </summary>
    static readonly string[] CreaturePoints = { "BloodPoint", "FollowTarget", "MatePosition", "PointA", "PointB", "PointC" };
    static readonly Vector3[] CreaturePointPlaces =
    {
        new Vector3(0, 1, 1), new Vector3(0, 1.5f, 0), new Vector3(0, 0, -1.5f), new Vector3(10, 0, 10), new Vector3(-10, 0, 10),
        new Vector3(0, 0, -12)
    };

    public static void Register()
    {
        // The flag is raised for the whole registration and lowered in finally, so it ends up
        // false even when a builder throws.
        Engine.BuildingPrefabs = true;
        try
        {
            // The player and the partner share the Creature build. The (player, enemy) flag pair
            // decides which controller, AI tree and stats setup is live.
            Engine.RegisterPrefab("Prefabs/SnowLeopardPlayer", Creature("SnowLeopardPlayer", Tags.Player, true, false));
            Engine.RegisterPrefab("Prefabs/SnowLeopard_Player_Partner", Creature("SnowLeopard_Player_Partner", Tags.PlayerPartner, false, false));
            foreach (string name in AnimalNames)
            {
                Engine.RegisterPrefab("WolfPrefabsRagdoll/" + name, Animal(name));
            }
            // Cub is the small, draggable form; CubGrown is scaled to 0.8 and cannot be dragged.
            Engine.RegisterPrefab("WolfPrefabsRagdoll/Cub", Cub("Cub", true));
            Engine.RegisterPrefab("WolfPrefabsRagdoll/CubGrown", Cub("CubGrown", false));
            // The second argument is a lifetime. Blood gets a DestroyWithTime of 1, while
            // RunEffect and bloodSpread pass 0 and get no timer.
            Engine.RegisterPrefab("Effects/RunEffect", Effect("RunEffect", 0));
            Engine.RegisterPrefab("Effects/Blood", Effect("Blood", 1));
            Engine.RegisterPrefab("Effects/bloodSpread", Effect("bloodSpread", 0));
            Engine.RegisterPrefab("UIPrefabs/EnemyHealthBar", EnemyHealthBar());
            Engine.RegisterPrefab("UIPrefabs/Player1", PlayerEntry());
            Engine.RegisterPrefab("UIPrefabs/Cub", CubEntry());
            Engine.RegisterPrefab("UIPrefabs/ElectricTarget", ElectricTarget());
            Engine.RegisterPrefab("UIPrefabs/PowerAttackTarget", PowerAttackTarget());
            // Pop-ups register themselves inside PopUpPrefab under "UI/" plus their name.
            RegisterPopUps();
            Engine.RegisterPrefab("UI/KidToClan", ClanRow("KidToClan", 0, true));
            Engine.RegisterPrefab("UI/NewKid", KidCard());
        }
        finally
        {
            Engine.BuildingPrefabs = false;
        }
    }

    /// <summary>
    /// Returns a new, named sprite with no image data, so every Bar image gets a sprite object of
    /// its own.
    /// </summary>
    public static Sprite Blank(string name = "blank")
    {
        Sprite sprite = new Sprite();
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// The flags choose a role. player=true disables the NavMeshAgent and the partner tree and
    /// marks the controller and stats as the active player. enemy=true enables only the Group 1
    /// tree and disables the stats system. With both false you get an AI partner: NavMeshAgent,
    /// partner tree and stats all enabled.
    /// </summary>
    public static GameObject Creature(string name, string tag, bool player, bool enemy)
    {
        GameObject body = Build.Obj(name, null, tag);
        Animator animator = body.AddComponent<Animator>();
        body.AddComponent<Rigidbody>();
        Body(body, 1f);
        body.AddComponent<NavMeshAgent>().enabled = !player;
        body.AddComponent<NavMeshObstacle>().enabled = false;
        body.AddComponent<AudioSource>();
        // Two BehaviorTree components sit on the same object. The controller tells them apart only
        // through PartnerAI and EnemeyAI, and the enemy tree is marked with Group 1.
        BehaviorTree partnerTree = body.AddComponent<BehaviorTree>();
        partnerTree.enabled = !player && !enemy;
        BehaviorTree enemyTree = body.AddComponent<BehaviorTree>();
        enemyTree.Group = 1;
        enemyTree.enabled = enemy;

        Controller controller = body.AddComponent<Controller>();
        // Every Creature starts with the same numbers whatever its role; Animal later sets
        // Charactor values but leaves these untouched.
        controller.speed = 3;
        controller.damge = 2;
        controller.Health = 15;
        controller.SprintSpeed = 6f;
        controller.isActive = player;
        controller.IsEnemy = enemy;
        controller.Name = name;
        controller.CharactorAnimator = animator;
        controller.PartnerAI = partnerTree;
        controller.EnemeyAI = enemyTree;

        PlayerCollisionSystem collision = body.AddComponent<PlayerCollisionSystem>();
        PlayerStatsSystem stats = body.AddComponent<PlayerStatsSystem>();
        stats.isActivePlayer = player;
        stats.enabled = !enemy;

        Build.Obj("LeopardMesh", body).AddComponent<SkinnedMeshRenderer>();
        // Adds the six named anchor children. For example, index 1 places FollowTarget at (0, 1.5,
        // 0) relative to the body.
        for (int i = 0; i < CreaturePoints.Length; i++)
        {
            Build.Obj(CreaturePoints[i], body).transform.localPosition = CreaturePointPlaces[i];
        }
        // The dust effect is nested under foot, and foot is switched off after both exist. Dust
        // therefore stays inactive in the hierarchy even though its own active flag is true.
        GameObject foot = Effect("foot", body, true);
        Effect("dust", foot, true);
        foot.SetActive(false);
        Effect("WaterEffect", body, false);
        GameObject colorCamera = Build.Obj("ColorCamera", body);
        colorCamera.AddComponent<Camera>();
        colorCamera.SetActive(false);
        // RagdollBones is an empty, inactive container handed to the collision system.
        collision.RaddollBones = Hidden("RagdollBones", body);
        controller.DragPoint = Build.Obj("DragPoint", body);
        // Places the drag anchor 0.8 up and 1.2 forward of the body origin.
        controller.DragPoint.transform.localPosition = new Vector3(0, 0.8f, 1.2f);
        controller.fur = Build.Obj("Fur", body);
        controller.TutorialArrow = Arrow(body);
        controller.TeleportEffect = Effect("TeleportEffect", body, false);
        controller.SpeedEffect = Effect("SpeedEffect", body, false);
        controller.PeeEffect = Effect("PeeEffect", body, false);
        controller.MateEffect = Effect("MateEffect", body, false);
        controller.FlyEffect = Effect("FlyEffect", body, false);
        // Flash effects start inactive and carry a DeactiveWithTime of 1, unlike the plain Effect
        // children above.
        controller.PuchEffect = Flash("PuchEffect", body);
        controller.PuchEffect2 = Flash("PuchEffect2", body);
        controller.BiteEffet = Flash("BiteEffect", body);
        // Only the player gets the 40-radius trigger sphere with ActiveObjectInRange.
        if (player)
        {
            GameObject range = Build.Obj("ActiveRange", body);
            SphereCollider sphere = range.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = 40f;
            range.AddComponent<ActiveObjectInRange>();
        }
        return body;
    }

    public static GameObject Animal(string name, string walkArea = null)
    {
        // The test is a case-sensitive substring match, so "WolfMaleBoss" is the only boss in
        // AnimalNames.
        bool boss = name.Contains("Boss");
        string tag = boss ? Tags.EnemyBoss : Tags.Enemy;
        GameObject body;
        Charactor charactor;
        // Leopard reuses the whole Creature body as an enemy and adds a Charactor on top. It
        // therefore carries both a Controller and a Charactor.
        if (name == "Leopard")
        {
            body = Creature(name, tag, false, true);
            charactor = body.AddComponent<Charactor>();
            // Points the Charactor at the Controller's enemy tree, so both components drive the
            // same Group 1 tree.
            charactor.EnemeyAI = body.GetComponent<Controller>().EnemeyAI;
        }
        else
        {
            // The other animals get a lighter body: one BehaviorTree, no Controller, and a capsule
            // radius of 2 for a boss, otherwise 1.
            body = Build.Obj(name, null, tag);
            body.AddComponent<Animator>();
            body.AddComponent<Rigidbody>();
            Body(body, boss ? 2f : 1f);
            body.AddComponent<NavMeshAgent>();
            body.AddComponent<BehaviorTree>();
            charactor = body.AddComponent<Charactor>();
        }
        charactor.speed = 3;
        // Boss values against normal ones: damage 3 against 1, health 30 against 10, HealthPack 3
        // against 1. DeadPack is 3 either way.
        charactor.damge = boss ? 3 : 1;
        charactor.Health = boss ? 30f : 10f;
        charactor.HealthPack = boss ? 3 : 1;
        charactor.DeadPack = 3;
        charactor.HealthBarDisplayHeight = new Vector3(0, 2, 0);
        // Without an explicit area, "Stag" gets "StagArea". Register never passes one, so every
        // registered animal uses this form.
        charactor.WalkAreaName = walkArea ?? name + "Area";
        charactor.AreaList = new SharedGameObjectList();
        charactor.HitEffect = Flash("HitEffect", body);
        charactor.ClawEffect = Flash("ClawEffect", body);
        // Worked positions: p1 at (0, 0.5, -0.5), p2 at (0, 1, 0), p3 at (0, 1.5, 0.5).
        for (int i = 1; i <= 3; i++)
        {
            Build.Obj("p" + i, body).transform.localPosition = new Vector3(0, 0.5f * i, 0.5f * (i - 2));
        }
        return body;
    }

    /// <summary>
    /// small=true gives the draggable cub at full scale; small=false gives a non-draggable cub
    /// scaled to 0.8.
    /// </summary>
    public static GameObject Cub(string name, bool small)
    {
        GameObject body = Build.Obj(name, null, Tags.Cub);
        Animator animator = body.AddComponent<Animator>();
        Rigidbody rigidbody = body.AddComponent<Rigidbody>();
        // The cub's rigidbody is kinematic, unlike the Creature and Animal bodies, so physics
        // forces do not move it.
        rigidbody.isKinematic = true;
        Body(body, 0.5f);
        body.AddComponent<NavMeshAgent>();
        body.AddComponent<BehaviorTree>();
        Cub cub = body.AddComponent<Cub>();
        cub.WalkAreaName = "Cub Area";
        cub.AreaList = new SharedGameObjectList();
        // GrabObject gets two joints: one on the body itself and one on the Pelvis child it also
        // receives.
        GrabObject grab = body.AddComponent<GrabObject>();
        grab.PlayerObject = body;
        grab.PelvisisObject = Build.Obj("Pelvis", body);
        grab.GrabJoin = body.AddComponent<CharacterJoint>();
        grab.PelvisisJoint = grab.PelvisisObject.AddComponent<CharacterJoint>();
        grab.ObjectAnimator = animator;
        grab.isDragAble = small;
        Build.Obj("LeopardMesh", body).AddComponent<SkinnedMeshRenderer>();
        if (!small)
        {
            body.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        return body;
    }

    static void Body(GameObject body, float radius)
    {
        // Every body gets a trigger capsule at (0, 0.6, 0.6), so it detects overlaps but does not
        // collide solidly.
        CapsuleCollider capsule = body.AddComponent<CapsuleCollider>();
        capsule.isTrigger = true;
        capsule.radius = radius;
        capsule.center = new Vector3(0f, 0.6f, 0.6f);
    }

    static GameObject Hidden(string name, GameObject parent)
    {
        // Creates an empty child and switches it off, for slots that other code turns on later.
        GameObject obj = Build.Obj(name, parent);
        obj.SetActive(false);
        return obj;
    }

    static GameObject Effect(string name, GameObject parent, bool active)
    {
        // Adds a particle child under parent, or at the root when parent is null, with the active
        // state requested.
        GameObject effect = Build.Obj(name, parent);
        effect.AddComponent<ParticleSystem>();
        effect.SetActive(active);
        return effect;
    }

    static GameObject Effect(string name, float life)
    {
        // Root-level, always active. A positive life adds a DestroyWithTime; zero or a negative
        // value adds nothing.
        GameObject effect = Effect(name, null, true);
        if (life > 0)
        {
            effect.AddComponent<DestroyWithTime>().time = life;
        }
        return effect;
    }

    static GameObject Flash(string name, GameObject parent)
    {
        // Starts inactive and gets DeactiveWithTime of 1, so it can be switched on for a short
        // burst.
        GameObject effect = Effect(name, parent, false);
        effect.AddComponent<DeactiveWithTime>().time = 1f;
        return effect;
    }

    static GameObject Arrow(GameObject parent)
    {
        // The arrow sits 3 units above its parent, carries a Direction with speed 5, and starts
        // hidden.
        GameObject arrow = Build.Obj("TutorialArrow", parent);
        arrow.transform.localPosition = new Vector3(0, 3, 0);
        arrow.AddComponent<Direction>().speed = 5f;
        Build.Obj("ArrowMesh", arrow).AddComponent<MeshRenderer>();
        arrow.SetActive(false);
        return arrow;
    }

    public static Image Bar(string name, GameObject parent, float fill = 1f)
    {
        // Each bar gets its own blank sprite. fill defaults to 1, so bars start full unless a
        // caller passes, for example, 0 for the stars.
        Image image = Build.Ui<Image>(name, parent);
        image.sprite = Blank();
        image.fillAmount = fill;
        return image;
    }

    static GameObject EnemyHealthBar()
    {
        // Three Point images under the health bar give a 3-slot counter next to the fill image.
        GameObject root = Build.Ui<RectTransform>("EnemyHealthBar", null).gameObject;
        HealthSystem health = Build.Ui<HealthSystem>("HealthBar", root);
        health.HealthBarFillImage = Bar("Fill", health.gameObject);
        health.Points = new Image[3];
        for (int i = 0; i < health.Points.Length; i++)
        {
            health.Points[i] = Bar("Point" + (i + 1), health.gameObject);
        }
        return root;
    }

    /// <summary>
    /// Builds one player row for the stats UI. Buttons are bound to entry by method name: Select to
    /// OnButtonPress, Open to OpenPanelAndCloseOtherPanel, Close to SaveData.
    /// </summary>
    static GameObject PlayerEntry()
    {
        PlayerHealthSystem entry = Build.Ui<PlayerHealthSystem>("Player1", null);
        GameObject root = entry.gameObject;
        root.AddComponent<Image>().sprite = Blank();
        entry.LionName = Build.Ui<Text>("Name", root);
        entry.DeathTimerText = Build.Ui<Text>("DeathTimer", root);
        Build.Button("Select", root, entry, "OnButtonPress");
        entry.OpenButton = Build.Button("Open", root, entry, "OpenPanelAndCloseOtherPanel").gameObject;
        entry.CloseButton = Build.Button("Close", root, entry, "SaveData").gameObject;
        // Close starts hidden and the stats panel starts closed, so Open is the first visible
        // control.
        entry.CloseButton.SetActive(false);
        entry.StatsPanel = Build.Panel("StatsPanel", root, false);
        // TopStats is created without any bars; only PlayerOwnStats gets the four bars inside the
        // stats panel.
        entry.TopStats = new PlayerHealthSystem.InternalHealthSystem();
        entry.PlayerOwnStats = new PlayerHealthSystem.InternalHealthSystem();
        entry.PlayerOwnStats.Speed = Bar("Speed", entry.StatsPanel);
        entry.PlayerOwnStats.Health = Bar("Health", entry.StatsPanel);
        entry.PlayerOwnStats.Hunger = Bar("Hunger", entry.StatsPanel);
        entry.PlayerOwnStats.Thirst = Bar("Thirst", entry.StatsPanel);
        Build.Button("Clan", entry.StatsPanel, entry, "OnClanButton");
        Build.Button("Remove", entry.StatsPanel, entry, "RemoveFromClan");
        // The input field and NameField share one object, which NameField.EndEdit relies on to
        // find the field.
        Build.Ui<InputField>("NameField", entry.StatsPanel).gameObject.AddComponent<NameField>().Entry = entry;
        return root;
    }

    static GameObject CubEntry()
    {
        Image entry = Bar("Cub", null);
        Build.Ui<Text>("Name", entry.gameObject, "Cub");
        return entry.gameObject;
    }

    static GameObject ElectricTarget()
    {
        Image mark = Bar("ElectricTarget", null);
        // Tagged, given a Button, and wired through ButtonCall to setFinalTarget on its
        // ElectricAttakMarkTarget. The Indicator panel starts hidden.
        mark.gameObject.tag = Tags.ElectricTarget;
        mark.gameObject.AddComponent<Button>();
        ElectricAttakMarkTarget target = mark.gameObject.AddComponent<ElectricAttakMarkTarget>();
        target.TargetMarkImage = mark;
        target.Indecator = Build.Panel("Indicator", mark.gameObject, false);
        Call(mark.gameObject, target, "setFinalTarget");
        return mark.gameObject;
    }

    static GameObject PowerAttackTarget()
    {
        Image mark = Bar("PowerAttackTarget", null);
        // Uses the ElectricTarget tag as well, and wires ButtonPress on its PowerAttackTarget
        // component.
        mark.gameObject.tag = Tags.ElectricTarget;
        mark.gameObject.AddComponent<Button>();
        PowerAttackTarget target = mark.gameObject.AddComponent<PowerAttackTarget>();
        target.TargetMarkImage = mark;
        Call(mark.gameObject, target, "ButtonPress");
        return mark.gameObject;
    }

    static void Call(GameObject button, MonoBehaviour target, string method)
    {
        // Stores the target and the method name on a ButtonCall, so the name must match a method
        // on target.
        ButtonCall call = button.AddComponent<ButtonCall>();
        call.Target = target;
        call.Method = method;
    }

    static void RegisterPopUps()
    {
        // Each button spec is "Label:Argument". An empty argument, as in "Free:", sends the button
        // to resurrectForFree instead of OnButtonPress.
        PopUpPrefab("Revive", "You are dead.", false, "Watch Video:WatchVideo", "Free:", "StartOver:StartOver", "Exit:Exit");
        PopUpPrefab("PlayerIsHungry", "You are hungry. Open the food storage?", false, "Yes:HungryYes", "No:No");
        PopUpPrefab("Quit", "Go back to the main menu?", false, "Yes:Exit", "No:No");
        PopUpPrefab("RateUs", "Rate the game?", false, "Review:Review", "Later:Later");
        PopUpPrefab("Unlocked Successfully", "Unlocked successfully.", false, "OK:Cancle");
        PopUpPrefab("Purchase Successfully", "Purchased successfully.", false, "OK:OK");
        PopUpPrefab("OutOfGems", "You do not have enough gems.", false, "BuyGems:BuyGems", "OK:Cancle");
        PopUpPrefab("Buy", "Buy", true, "Buy:Buy", "Cancel:Cancle");
        // MessagePopUp gets an empty message text for callers to fill in.
        PopUpPrefab("MessagePopUp", string.Empty, false, "OK:BackButton");
        PopUpPrefab("LevelUp", "Level up!", true, "OK:Cancle");
        PopUpPrefab("QuestComplete", "Quest complete!", true, "QuestCompleteCross:QuestCompleteCross");
    }

    static void PopUpPrefab(string name, string message, bool counter, params string[] buttons)
    {
        // The third argument, when true, adds Xp and Level texts, as for Buy, LevelUp and
        // QuestComplete.
        PopUp popUp = Build.Ui<PopUp>(name, null);
        GameObject root = popUp.gameObject;
        root.tag = Tags.PopUp;
        // Only the pop-up named exactly "Revive" is flagged as the revive pop-up.
        popUp.revive = name == "Revive";
        Build.Ui<Text>("Message", root, message);
        if (counter)
        {
            popUp.Xp = Build.Ui<Text>("Xp", root);
            popUp.CurrentLevel = Build.Ui<Text>("Level", root);
        }
        popUp.Gem = Build.Panel("Gem", root, false);
        foreach (string button in buttons)
        {
            // Each spec must contain a colon. Without one, Split returns a single part and
            // parts[1] throws.
            string[] parts = button.Split(':');
            if (parts[1].Length == 0)
            {
                Build.Button(parts[0], root, popUp, "resurrectForFree");
            }
            else
            {
                Build.Button(parts[0], root, popUp, "OnButtonPress", parts[1]);
            }
        }
        // Each pop-up registers itself here, so RegisterPopUps needs no registration calls of its
        // own.
        Engine.RegisterPrefab("UI/" + name, root);
    }

    public static GameObject ClanRow(string name, int index, bool kid)
    {
        // Builds one clan list row. index and kid are stored as given; Register builds it with
        // index 0 as the kid-to-clan row.
        ClanMemberInfo row = Build.Ui<ClanMemberInfo>(name, null);
        GameObject root = row.gameObject;
        root.AddComponent<CanvasGroup>();
        row.KidToClan = kid;
        row.index = index;
        row.nameText = Build.Ui<Text>("Name", root);
        row.remainingTimeText = Build.Ui<Text>("RemainingTime", root);
        row.processDescriptionText = Build.Ui<Text>("Process", root);
        row.remainingTimeText.gameObject.SetActive(false);
        row.processDescriptionText.gameObject.SetActive(false);
        row.ThirstBar = Bar("Thirst", root);
        row.HungerBar = Bar("Hunger", root);
        row.HealthBar = Bar("Health", root);
        row.genderImage = Bar("Gender", root);
        row.lockedSprite = Bar("Locked", root).gameObject;
        row.unlockPrice = 10;
        string[] actions = { "Mate", "Hatch", "RaiseKid", "Unlock", "Buy" };
        GameObject[] buttons = new GameObject[actions.Length];
        for (int i = 0; i < actions.Length; i++)
        {
            // Each action button calls ClanMemberAction with its own action name. Only Unlock and
            // Buy start visible; Mate, Hatch and RaiseKid start hidden.
            buttons[i] = Build.Button(actions[i], root, row, "ClanMemberAction", actions[i]).gameObject;
            buttons[i].SetActive(actions[i] == "Unlock" || actions[i] == "Buy");
        }
        // Only the first four buttons are stored, in action order, so reordering the array changes
        // which field gets which button.
        row.mateButton = buttons[0];
        row.hatchButton = buttons[1];
        row.raiseKidButton = buttons[2];
        row.unlockButton = buttons[3];
        // These four slots are empty inactive objects with no Button component.
        row.addToClanButton = Hidden("AddToClan", root);
        row.removeFromClanButton = Hidden("RemoveFromClan", root);
        row.finishButton = Hidden("Finish", root);
        row.revive = Hidden("Revive", root);
        return root;
    }

    public static GameObject KidCard()
    {
        // Every button calls OnButtonClick with a different argument: "Grow", "AddToClan",
        // "freegems", or "Dead" from the overlay.
        Kid kid = Build.Ui<Kid>("NewKid", null);
        GameObject root = kid.gameObject;
        root.AddComponent<CanvasGroup>();
        kid.HungerBar = Bar("Hunger", root);
        kid.HealthBar = Bar("Health", root);
        kid.GrowthBar = Bar("Growth", root);
        kid.timerText = Build.Ui<Text>("Timer", root);
        kid.GrowNowBtn = Build.Button("GrowNow", root, kid, "OnButtonClick", "Grow").gameObject;
        kid.AddToClanBtn = Build.Button("AddToClan", root, kid, "OnButtonClick", "AddToClan").gameObject;
        kid.FeedBtn = Build.Button("FreeGems", root, kid, "OnButtonClick", "freegems").gameObject;
        kid.AbilityBtn = Hidden("Ability", root);
        // The dead overlay starts closed, and its Remove button is reachable only once the overlay
        // is shown.
        kid.deadOverlay = Build.Panel("DeadOverlay", root, false);
        Build.Button("Remove", kid.deadOverlay, kid, "OnButtonClick", "Dead");
        return root;
    }
}

public class NameField : MonoBehaviour
{
    public PlayerHealthSystem Entry;

    /// <summary>
    /// Copies text into the InputField on this same object and then passes the field to
    /// Entry.ChangeName. This needs both the sibling InputField and an assigned Entry.
    /// </summary>
    public void EndEdit(string text)
    {
        InputField field = GetComponent<InputField>();
        field.text = text;
        Entry.ChangeName(field);
    }
}
