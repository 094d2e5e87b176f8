/*
 * Drives one clan animal as either the player-controlled leader or an AI partner, and
 * setPartnerOrPlayer switches between the two by swapping the tag, the BehaviorTree, the
 * NavMeshAgent and NavMeshObstacle, and rigidbody gravity. FixedUpdate does its work only for the
 * active, non-enemy instance: it steers an electric attack in progress, advances the eating and
 * drinking bars, reads joystick axes into _Move, moves the rigidbody, drains or refills stamina
 * and schedules rest mode. UI buttons arrive as strings through UIButtonPress, which starts
 * actions whose ends are timed with Invoke callbacks, so flags such as isPee, isMate, isAttacking
 * and isWakeUp stay set until those callbacks clear them. Saving goes through PlyerSaveData on the
 * LevelManager object, using a pipe-separated record that SetData reads and SaveData writes, while
 * clan membership and power-up charges live in UserPrefs.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using System.Linq;
using BehaviorDesigner.Runtime;

/// <summary>
/// Each instance keeps its own movement, stamina and action flags; the leader is the one with
/// isActive true and tag "Player", and other code finds partners by the "PlayerPartner" tag.
/// </summary>
public class Controller : Animal
{
    /// <summary>
    /// speed and Health go to setSpeed and setHealth in Start; Health also stays as the maximum
    /// passed with the current value to PlayerHealth.setHealth.
    /// </summary>
    public int speed;
    public int damge;
    public int Health;

    /// <summary>
    /// Set when health reaches zero in gethit and cleared by the two revive methods; while it is
    /// true, FixedUpdate disables this object's BehaviorTree on each step.
    /// </summary>
    public bool IsDeath;

    /// <summary>
    /// When true, Start and FixedUpdate return early; JoinClanAgain and AddToClan clear it before
    /// calling Start again so the full setup runs.
    /// </summary>
    public bool IsEnemy;

    public float RunSpeed;

    public GameObject SpeedEffect;

    public GameObject PeeEffect;

    public GameObject MateEffect;

    public GameObject FlyEffect;

    public GameObject PuchEffect;

    public GameObject PuchEffect2;

    public GameObject BiteEffet;


    public UnityStandardAssets.Utility.SmoothFollow CameraSmoothFollow;

    public AudioClip RoarSound;

    /// <summary>
    /// Copy of the walking speed taken in Start; ResetStamina, the Sprint toggle and releasing a
    /// grab put WalkSpeed back to it after a sprint changed it to SprintSpeed.
    /// </summary>
    float StoreRunSpeed;
    /// <summary>
    /// Per-step distance to LockedObject during an electric attack, compared against a threshold
    /// that depends on StarDistance.
    /// </summary>
    float ElectricObjDistance;


    public float JumpForce = 5f;

    /// <summary>
    /// The speed PlayerMovement multiplies by; it holds either the walking value or SprintSpeed,
    /// which Start sets equal to RunSpeed.
    /// </summary>
    public float WalkSpeed = 3f;
    public float SprintSpeed = 3f;


    public bool m_Jumping;

    public bool m_IsGrounded;

    private float runtime;

    public bool isSleeping;
    public bool isWakeUp;
    public bool isPee;
    public bool isMate;
    public bool isResting;

    /// <summary>
    /// True from ElectricAttackOnSelectedTarget until disableNavMesh; together with measureDistance
    /// it makes FixedUpdate steer the NavMeshAgent toward LockedObject.
    /// </summary>
    public bool isElectricAttack;

    public bool isGrabed;

    /// <summary>
    /// Target of a power attack (set by placePointonBody) or of an electric attack (set by
    /// ElectricAttackOnSelectedTarget); ResetPounceAttack and ResetSpecialAttack read it and then
    /// set it to null.
    /// </summary>
    public GameObject LockedObject;
    /// <summary>
    /// Cleared as soon as the jump is triggered, so ElectricJumpEffect fires once per electric
    /// attack.
    /// </summary>
    bool measureDistance;

    /// <summary>
    /// Guards a one-time design event logged on this instance's first forward move.
    /// </summary>
    bool FirstTimeMove;

    /// <summary>
    /// eating and drinking are set by the button checks in EatingProgress and DrinkingProgress and
    /// cleared when the progress bar fills; while either is set, FixedUpdate skips input and
    /// movement.
    /// </summary>
    public bool eating;
    bool drinking;

    /// <summary>
    /// One progress counter shared by eating and drinking; when each starts, maxEatUnits is set to
    /// 2 for eating and to 1 for drinking.
    /// </summary>
    public float CurrentEatUnits;
    public float maxEatUnits;

    /// <summary>
    /// True only for the leader; setPartnerOrPlayer sets it, and Start and FixedUpdate check it.
    /// </summary>
    public bool isActive;

    public bool isAIActive;
    
    /// <summary>
    /// Toggled by the ElectricAttack button; true while target markers are shown, and cleared once
    /// a target is chosen.
    /// </summary>
    public bool activeElectricAttack;
    /// <summary>
    /// Blocks movement and rest mode in FixedUpdate and lets Attack deal damage; attacks set it,
    /// and ResetAttack, ResetPounceAttack or ResetSpecialAttack clear it.
    /// </summary>
    bool isAttacking;

    Rigidbody PlayerRigidbody;

    CapsuleCollider m_Capsule;
    Vector3 PlayerPosition;

    Vector3 m_GroundContactNormal;

    GameObject RunEffect;
    GameObject FootEffect;

    /// <summary>
    /// Sprint flag for the camera: smoothTransition widens the field of view while it is true and
    /// narrows it while it is false.
    /// </summary>
    bool down;

    /// <summary>
    /// Last joystick axes read in FixedUpdate; y is forward and back, and x is refreshed only while
    /// not resting.
    /// </summary>
    Vector2 _Move;

    /// <summary>
    /// staminaRecord marks that sprint timing has started; delay is the number of seconds between
    /// stamina steps for the current level; currentTime and startTime are shared by the stamina
    /// drain and refill timers, and EatTimeChange also resets startTime.
    /// </summary>
    bool staminaRecord;
    float delay;
    float currentTime;
    float startTime;

    public float stickToGroundHelperDistance = 0.5f;
    public float groundCheckDistance = 0.01f;

    public bool canRun = true;

    LevelManager levelManager;

    public PlayerHealthSystem PlayerHealth;

    PlayerStatsSystem PlayerStats;


    PlayerCollisionSystem _collisionSystem;

    public BehaviorTree PartnerAI;

    public BehaviorTree EnemeyAI;
    
    public GameObject addToClan;

    public GameObject TutorialArrow;

    public string DataKey;
    public string Data;
    public string Name;


    public GameObject fur;

    public GameObject DragPoint;

    public GameObject TeleportEffect;
   
    public void EnableTeleportEffect(bool On)
    {

        if (On)
        {
            TeleportEffect.SetActive(true);
        }
        else
        {
            TeleportEffect.SetActive(false);
        }
    }
    
    string Gender;

    Vector3 StartPosition;

    string TintColor;

    float offset;

    float StarDistance;

    int ClawNumber;

    float eatStartTime;
    float eatCurrentTime;


    /// <summary>
    /// True shows the fur object and scales the body to 1.2 on every axis; false hides the fur and
    /// restores unit scale. Gender and isFemale are left unchanged.
    /// </summary>
    public void SetMaleFemale(bool gender)
    {
        fur.SetActive(gender);

        if (gender)
        {
            transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
        else
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Returns the letter read by SetData or written by SaveData; it is null until one of them has
    /// run.
    /// </summary>
    public string GetGender()
    {
        return Gender;
    }
   
    /// <summary>
    /// Sets up the instance once its components exist. It needs an object tagged LevelManager and a
    /// main camera with a SmoothFollow component.
    /// </summary>
    public void Start()
    {
        if (IsEnemy == true) return;
        // Enemies stop here, so PlayerStats, levelManager and the other cached references stay
        // unset for them until IsEnemy is cleared and Start runs again.
        _collisionSystem = GetComponent<PlayerCollisionSystem>();

        PlayerStats = GetComponent<PlayerStatsSystem> ();


        levelManager = GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>();

        levelManager.GetComponent<PlyerSaveData>().SetPride();

        // The run effect is loaded from Resources, parented to this animal so it follows the body,
        // and kept hidden until ShowRunEffect turns it on above half forward input.
        RunEffect = (GameObject)Object.Instantiate(Resources.Load("Effects/RunEffect"), transform.position, new Quaternion(180, 0, 0, 1));

        RunEffect.transform.parent = gameObject.transform;

        RunEffect.SetActive(false);

        // PartnerAI is replaced by the first BehaviorTree found on this object, whatever the
        // inspector held.
        PartnerAI = GetComponent<BehaviorTree>();

        // FootEffect is optional; ShowRunEffect checks for it before use.
        if (gameObject.transform.FindChild("foot"))
        {
            FootEffect = gameObject.transform.FindChild("foot").gameObject;
        }



        if (!UserPrefs.IsTutorialFinished)
        {
            TutorialArrow.SetActive(true);
        }
        else
        {
            if (TutorialArrow != null)
            {
                TutorialArrow.SetActive(false);
            }
        }


        CharactorAnimator = GetComponent<Animator>();
        // Only the first CapsuleCollider is kept when several are attached.
        m_Capsule = GetComponents<CapsuleCollider>()[0];
        PlayerRigidbody = GetComponent<Rigidbody>();

        CameraSmoothFollow = Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>();
        


        setSpeed(speed);
        setHealth(Health);
        // Damage and run speed change with the stored skill above or below 4: dexterity 6 adds 2
        // to Constants.PlayerMakeDamage, and Agility 3 takes 1 from Constants.PlayerRunSpeed.
        setDamageAmount(Constants.PlayerMakeDamage + (UserPrefs.dexterity - 4));
        RunSpeed = Constants.PlayerRunSpeed + (UserPrefs.Agility - 4);
        // SprintSpeed equals RunSpeed, so starting a sprint switches WalkSpeed to RunSpeed.
        SprintSpeed = RunSpeed;

        PlayerPosition = transform.position;

        // Saved here, before any sprint changes WalkSpeed.
        StoreRunSpeed = WalkSpeed;

        runtime = 2f;

        // StaminaDescreaseLevel is indexed by the current level, so it needs an entry for every
        // level number in use.
        delay = Constants.StaminaDescreaseLevel[UserPrefs.CurrentLevel];

        isSleeping = false;

        isMate = false;
        isPee = false;
        isWakeUp = true;

        // Partners point their BehaviorTree at themselves and at the current Player; the leader
        // instead turns on its NavMeshObstacle so agents steer around it.
        if (isActive == false)
        {

            PartnerAI.SetVariableValue("Self", gameObject);
            PartnerAI.SetVariableValue("MainPlayer", GameObject.FindWithTag("Player"));
        }
        else
        {
            GetComponent<UnityEngine.NavMeshObstacle>().enabled = true;

        }

       
        
        PlayerStats.setActivePlayerAtTop();

        // The health binding runs 0.1 s later through setHelathForAll rather than here.
        Invoke("setHelathForAll", 0.1f);
    }


    /// <summary>
    /// Parses Data in the form key|name|gender|(x,y,z)|colour, for example
    /// "key|Name|F|(1,0,2)|FF8800", and applies it: object name, isFemale, position and tint. With
    /// fewer than five fields the indexing throws IndexOutOfRangeException.
    /// </summary>
    public void SetData()
    {
        string[] data = Data.Split('|');

        DataKey = data[0];
        Name = data[1];
        Gender = data[2];
        StartPosition = getVector3 (data[3]);

        TintColor = data[4];

        name = Name;

        // Both checks run, so a gender string holding both letters ends with isFemale true, and
        // one holding neither leaves isFemale as it was.
        if (Gender.Contains("M") )
        {
            isFemale = false;

        }
        if (Gender.Contains("F"))
        {
            isFemale = true;
        }

        gameObject.transform.position = StartPosition;

        //tint color
        Color newColor;
        // When the colour text fails to parse, the tint is left unchanged.
        if (Color.TryParseHexString(TintColor, out newColor))
        {
            // The tint goes on the material of the first SkinnedMeshRenderer under the LeopardMesh
            // child.
            gameObject.transform.FindChild ("LeopardMesh").GetComponentInChildren<SkinnedMeshRenderer>().material.color = newColor;
        }
    }


    /// <summary>
    /// Writes this animal's key, name, gender letter, current position and mesh colour as RGB hex
    /// through PlyerSaveData.SaveUnit. A missing DataKey is made from the object name plus
    /// Random.Range(1,15), a number from 1 to 14.
    /// </summary>
    public void SaveData()
    {
        if (DataKey == null)
        {
            
            DataKey = name + Random.Range(1,15);
        }
        
        if (isFemale == true)
        {
            Gender = "F";

        }
        else
        {
            Gender = "M";
        }





        GameObject.FindWithTag("LevelManager").GetComponent<PlyerSaveData>().SaveUnit(
            DataKey,
            Name,
            Gender, transform.position,
            gameObject.transform.FindChild ("LeopardMesh").GetComponentInChildren<SkinnedMeshRenderer> ().material.color.ToHexStringRGB()
            );

    }

    /// <summary>
    /// Drops this animal's saved record by DataKey.
    /// </summary>
    public void RemoveData()
    {
        GameObject.FindWithTag("LevelManager").GetComponent<PlyerSaveData>().RemoveUnit(DataKey);
    }

    /// <summary>
    /// Drops the first and last characters (the brackets in Vector3.ToString style text) and parses
    /// three comma-separated floats: "(1.5, 0.0, -2.0)" gives 1.5, 0 and -2. Fewer than three parts
    /// throws.
    /// </summary>
    public Vector3 getVector3(string rString)
    {

        string[] parts = rString.Substring(1, rString.Length - 2).Split(',');
        float x = float.Parse(parts[0]);
        float y = float.Parse(parts[1]);
        float z = float.Parse(parts[2]);
        return new Vector3(x, y, z);
    }
   
    /// <summary>
    /// Rebinds the partner's BehaviorTree variables and cached components after the leader changes;
    /// it does nothing while PartnerAI is disabled.
    /// </summary>
    public void StartCallWhenPlayerChange()
    {
        if (PartnerAI.enabled == true)
        {
            PartnerAI.SetVariableValue("Self", gameObject);
            PartnerAI.SetVariableValue("MainPlayer", GameObject.FindWithTag("Player"));
            PlayerRigidbody = GetComponent<Rigidbody>();
            _collisionSystem = GetComponent<PlayerCollisionSystem>();
        }

    }



    /// <summary>
    /// Binds PlayerHealth to the stats handler and pushes current and maximum health to it; gethit
    /// and the revive methods call PlayerHealth, so they need this to have run first.
    /// </summary>
    void setHelathForAll()
    {
       
        PlayerHealth = PlayerStats.PlayerStatsHandler;
        PlayerHealth.setHealth(getHealth(), Health);
    }
    
    /// <summary>
    /// On each physics step for the leader, an electric attack in progress takes over the step.
    /// Otherwise ground snapping and eat and drink progress always run, any busy state stops the
    /// step, and only an idle leader reads input, moves, updates stamina and the camera's field of
    /// view, and schedules or cancels rest mode.
    /// </summary>
    void FixedUpdate()
    {
        // This runs before the enemy and active checks, so any dead instance, partner or enemy,
        // has its BehaviorTree switched off.
        if (IsDeath == true)
        {
            gameObject.GetComponent<BehaviorTree>().enabled = false;
        }

        if (IsEnemy == true) return;
        if (isActive == false) return;
       
        // During the electric dash the NavMeshAgent chases LockedObject on each step, and the jump
        // distance depends on the starting distance: beyond 80 it jumps inside 25, from 30 to 80
        // inside 18, and at 30 or less inside 9. A target first 50 away is struck once it is
        // nearer than 18.
        if (isElectricAttack == true && measureDistance == true)
        {
            CalculateElectricAttackPath(LockedObject.transform);
            


            if (LockedObject.transform.parent != null)
            {
                ElectricObjDistance = Vector3.Distance(transform.position, LockedObject.transform.position);

                GetComponent<UnityEngine.NavMeshAgent>().SetDestination(LockedObject.transform.position);
            }
            else
            {
                ElectricObjDistance = Vector3.Distance(transform.position, LockedObject.transform.position);

                GetComponent<UnityEngine.NavMeshAgent>().SetDestination(LockedObject.transform.position);
            }


            if (StarDistance > 80f && ElectricObjDistance < 25f)
            {
                measureDistance = false;
                ElectricJumpEffect();
            }


            if (StarDistance <= 80f && StarDistance > 30f && ElectricObjDistance < 18f )
            {
                measureDistance = false;
                ElectricJumpEffect();
            }

            // The else pairs only with this last check, so the step returns here unless the
            // short-range case fired; the step after a jump skips the whole block because
            // measureDistance is false.
            if (StarDistance <= 30f && ElectricObjDistance < 9f)
            {
                measureDistance = false;
                ElectricJumpEffect();
            }
            else
            {
                return;
            }
        }

        // Ground snapping and eat and drink progress run before the busy checks, so a bar keeps
        // filling while eating or drinking blocks everything below.
        GroundCheck();

        EatingProgress();
        DrinkingProgress();
        
        // Sleep, a running action or a ragdoll hit ends the step here, leaving _Move with its
        // previous values.
        if (isWakeUp == false || isSleeping == true || isPee == true || isMate == true ||  drinking  || eating == true || _collisionSystem.ishitRagdoll == true) return;

        if (isAttacking == true) return;
        
        // Stamina drains only while a sprint is being timed and the stick is pushed forward.
        if (staminaRecord == true && _Move.y > 0f )
        {  
            DescreasePlayerStamina();
        }


        // Empty stamina ends the sprint through ResetStamina.
        if (PlayerStats.getCurrentStamina () <= 0f)
        {
            ResetStamina();
        }

        // Space works as the attack button on a keyboard and fires on every physics step while
        // held.
        if (Input.GetKey(KeyCode.Space))
        {
            AttackButtonPress();
        }

        // Horizontal input is not refreshed while resting, so the last value stays in _Move.x.
        if (isResting == false)
        {
            _Move.x = CrossPlatformInputManager.GetAxis("Horizontal");
        }

        _Move.y = CrossPlatformInputManager.GetAxis("Vertical" );

        // During the tutorial, the first forward push above 0.3 completes the joystick step and,
        // if the run step is still open, moves the tutorial on to it.
        if (!UserPrefs.IsTutorialFinished && !UserPrefs.JoyStickTutorial)
        {
            if (_Move.y > 0.3f)
            {
                UserPrefs.JoyStickTutorial = true;
                UserPrefs.Save();
                if (!UserPrefs.IsTutorialFinished && !UserPrefs.runTutorial)
                {
                    GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().Tutorial = TutorialManager.TutorialState.run;
                    GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().ShowTutorialData();
                }

            }
        }

        if (isActive == true )
        {
            if (IsDeath == false)
            {
                if (isResting == false)
                {

                   
                  PlayerMovement(_Move);
                }

            }
        }



        smoothTransition();

        // Any busy state or an assigned TargetObject cancels a pending rest and, when already
        // resting, leaves rest 0.1 s later.
        if (isPee == true || _collisionSystem.isSwim == true || isMate == true || IsDeath == true || eating == true || isAttacking == true || _collisionSystem.TargetObject != null)
        {
            CancelInvoke("GoToRestMode");

            if (isResting == true)
            {
                if (!IsInvoking("ResetResting"))
                {
                    Invoke("ResetResting", 0.1f);
                }
            }
        }


        // && binds tighter than ||, so stamina refills when not sprinting, or when sprinting while
        // standing still.
        if (_collisionSystem.isSprint == true && _Move.y == 0 || _collisionSystem.isSprint == false)
        {
            IncreasePlayerStamina ();
            
        }



        // Standing still with nothing going on schedules rest mode after 10 s, and IsInvoking
        // keeps only one call pending. Any forward or backward input cancels it and leaves rest
        // 0.1 s later.
        if (_Move.y == 0f )
        {

            if (isResting == false && isPee == false && _collisionSystem.isSwim == false && isMate == false && IsDeath == false && eating == false && isAttacking == false && _collisionSystem.TargetObject == null && !IsInvoking("GoToRestMode"))
            {
                Invoke("GoToRestMode", 10);
            }
        }
        else
        {
            CancelInvoke("GoToRestMode");

            if (isResting == true)
            {
                if (!IsInvoking("ResetResting"))
                {
                    Invoke("ResetResting", 0.1f);
                }
            }
        }
    }


    /// <summary>
    /// Ends sprinting: clears the flag and the timing, restores the walking speed, lets
    /// smoothTransition narrow the field of view and shows the sprint-up sprite.
    /// </summary>
    public void ResetStamina ()
    {
        _collisionSystem.isSprint = false;
        staminaRecord = false;
        WalkSpeed = StoreRunSpeed;
        down = false;

        SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("Sprint", "sprint-up");
    }
    
    /// <summary>
    /// Eases the main camera's field of view toward 80 while down is set and back toward 70
    /// otherwise, at 20 degrees per second. With 0.02 s steps that is 0.4 per call, so going from
    /// 70 to 80 takes about half a second. The limits are checked before each step, so the value
    /// can end slightly past them.
    /// </summary>
    void smoothTransition()
    {


        if (down == true)
        {

            if (Camera.main.fieldOfView <= 80)
            {
                Camera.main.fieldOfView = Camera.main.fieldOfView + Time.deltaTime * 20;

                // skyCam and GroundCam get the new main value plus one more step, so they lead the
                // main camera by 20 times deltaTime; both objects must exist in the scene, because
                // GameObject.Find returns null otherwise.
                GameObject.Find("skyCam").GetComponent<Camera>().fieldOfView = Camera.main.fieldOfView + Time.deltaTime * 20;
                GameObject.Find("GroundCam").GetComponent<Camera>().fieldOfView = Camera.main.fieldOfView + Time.deltaTime * 20;
            }
        }

        if (down == false )
        {

            if (Camera.main.fieldOfView > 70f)
            {
                Camera.main.fieldOfView = Camera.main.fieldOfView - Time.deltaTime * 20;

                GameObject.Find("skyCam").GetComponent<Camera>().fieldOfView = Camera.main.fieldOfView - Time.deltaTime * 20;
                GameObject.Find("GroundCam").GetComponent<Camera>().fieldOfView = Camera.main.fieldOfView - Time.deltaTime * 20;
            }
        }
    }


    /// <summary>
    /// Moves a fraction 3 × deltaTime of the way toward a point 40 units further along world z; at
    /// 0.02 s that fraction is 6 percent, which is 2.4 units.
    /// </summary>
    void JumpForword()
    {
        Vector3 newPos = transform.position;
        newPos.z = newPos.z + 40;
        transform.position = Vector3.Lerp(transform.position, newPos, 3 * Time.deltaTime);
    }

    /// <summary>
    /// Casts 100 units down from the body and, on a Ground-tagged hit, measures the angle between
    /// forward and the hit normal. On level ground that angle is 90; if it is 80, the pitch gains
    /// 10 degrees. Differences within 1 degree are left alone.
    /// </summary>
    void RotateWithSurface()
    {
        RaycastHit hitInfo;
        if (Physics.Raycast(transform.position, -transform.up, out hitInfo, 100f))
        {
            if (hitInfo.collider.gameObject.tag == "Ground")
            {
                float AngleDiff = Vector3.Angle(transform.forward, hitInfo.normal);

                if ((90 - AngleDiff) > 1f || (90 - AngleDiff) < -1f)
                {

                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x + (90 - AngleDiff), transform.localEulerAngles.y, transform.localEulerAngles.z);
                }

            }
        }

    }

    /// <summary>
    /// Moves the follow camera's RotationY back toward zero at 25 degrees per second while the
    /// leader runs forward; starting from 120 it takes about 4.8 s.
    /// </summary>
    void ResetCameraRotationOnMove()
    {
        if (CameraSmoothFollow.RotationY > 0f)
        {
            CameraSmoothFollow.RotationY = CameraSmoothFollow.RotationY - (25 * Time.deltaTime);
        }
        else if (CameraSmoothFollow.RotationY < 0f)
        {
            CameraSmoothFollow.RotationY = CameraSmoothFollow.RotationY + (25 * Time.deltaTime);
        }

        else if (CameraSmoothFollow.RotationY < 1.0f && CameraSmoothFollow.RotationY > -1.0f)
        {
            CameraSmoothFollow.RotationY = 0f;
        }

    }

    /// <summary>
    /// Fires 10 s after being scheduled and checks again that the stick is centred and no attack is
    /// running before it enters rest, shows FlyEffect and plays the Rest animation.
    /// </summary>
    void GoToRestMode()
    {
        if ( _Move.y == 0f && !isAttacking)
        {
            isResting = true;

            if (FlyEffect)
            {
                FlyEffect.SetActive(true);
            }


            PlayAnimation("Rest");
        }
    }

    /// <summary>
    /// Hides the blood overlay 0.5 s after gethit.
    /// </summary>
    void ResetHit()
    {
        SingletonForScripts<UIReferenceManager>.Instance.HideButton("BloodSplash");

    }

    /// <summary>
    /// Scheduled 0.1 s after Attack, so the attack state blocks movement only briefly.
    /// </summary>
    void ResetAttack()
    {
        isAttacking = false;
    }

    /// <summary>
    /// Second step of sleeping, 2 s after the Sleep button: puts every partner to sleep and
    /// schedules EndTimeTravel 6 s later.
    /// </summary>
    void StartTimeTravel()
    {

        GameObject[] PartnerClans = GameObject.FindGameObjectsWithTag("PlayerPartner");

        foreach (GameObject clan in PartnerClans)
        {
            clan.GetComponent<Controller>().SleepPlayerPartner(true);
        }

        Invoke("EndTimeTravel", 6f);
    }

    /// <summary>
    /// Grants sleep XP, plays the wake-up animation, advances time through
    /// DayNightSystem.ChangeTime and reports the quest activity. ResetWakeup follows 1 s later, so
    /// isWakeUp stays false for about 9 s after the button.
    /// </summary>
    void EndTimeTravel()
    {


        levelManager.IncreaseInXp(Constants.XpSleep);
        Invoke("ResetWakeup", 1f);
        PlayAnimation("Wakeup");

        GameObject.Find("WeatherSystem").GetComponent<DayNightSystem>().ChangeTime();
        SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Survival", "Big Rocks");
    }

    /// <summary>
    /// Restores control and the HUD, and wakes every partner.
    /// </summary>
    void ResetWakeup()
    {

        isWakeUp = true;
        SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
        SingletonForScripts<UIReferenceManager>.Instance.HideButton("Sleep");

        GameObject[] PartnerClans = GameObject.FindGameObjectsWithTag("PlayerPartner");

        foreach (GameObject clan in PartnerClans)
        {
            clan.GetComponent<Controller>().SleepPlayerPartner(false);
        }


    }

    /// <summary>
    /// Called when the eating bar fills; it finishes the eat tutorial step if that step is open and
    /// clears eating so FixedUpdate resumes movement.
    /// </summary>
    void ResetEating()
    {
        if (!UserPrefs.IsTutorialFinished && !UserPrefs.EatTutorial)
        {
            GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().CompleteTutorial();
            UserPrefs.EatTutorial = true;
            UserPrefs.Save();
        }

        SingletonForScripts<UIReferenceManager>.Instance.HideButton("Store");
     
        eating = false;
    }


    /// <summary>
    /// Called when the drinking bar fills. A drink taken while thirst is below half the maximum
    /// earns 25 XP, otherwise 2, and thirst rises by 9 either way; both branches report the Water
    /// activity.
    /// </summary>
    void ResetDrinking()
    {
       

        if (PlayerStats.CurrentThirst < PlayerStats.MaxThirst * 2 / 4 )
        {
            levelManager.IncreaseInXp(25f);
        }
        else
        {
            levelManager.IncreaseInXp(2f);

        }
        PlayerStats.IncreaseInThirst(9f);

        if (!UserPrefs.IsTutorialFinished && !UserPrefs.DrinkTutorial)
        {
            SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Drink").transform.GetChild(0).gameObject.SetActive(false);
        }






        if (!UserPrefs.IsTutorialFinished && !UserPrefs.DrinkTutorial)
        {
          
            UserPrefs.DrinkTutorial = true;
            UserPrefs.Save();
            GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().CompleteTutorial();

            SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Survival", "Water");
        }
        else
        {
            SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Survival", "Water");
        }



        drinking = false;
    }

    /// <summary>
    /// Shows the pee effect; it is scheduled 0.5 s after the Pee button.
    /// </summary>
    void Startpee()
    {
        PeeEffect.SetActive(true);
    }

    /// <summary>
    /// Roar reuses isPee as its busy flag; this clears it 3 s after the roar.
    /// </summary>
    void ResetRoar()
    {
        isPee = false;
    }

    /// <summary>
    /// Ends marking 3 s after the Pee button: grants marking XP, hides the Pee button, shows the
    /// Sleep button, hides the effect and allows movement again.
    /// </summary>
    void ResetPee()
    {
        levelManager.IncreaseInXp(Constants.XpMarkArea);
        SingletonForScripts<UIReferenceManager>.Instance.HideButton("Pee");
      
        SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Sleep");

        PeeEffect.SetActive(false);
        
        isPee = false;
     
    }

    /// <summary>
    /// Undoes MateScene 3 s later: returns the mate to AI, collider and physics, and restores the
    /// HUD and the camera. All of it depends on MateEffect being assigned.
    /// </summary>
    void ResetMate()
    {
        if (MateEffect != null)
        {
   
            isMate = false;

            _collisionSystem.MateObject.GetComponent<Controller>().PartnerAI.enabled = true;
            _collisionSystem.MateObject.GetComponent<CapsuleCollider>().enabled = true;
            _collisionSystem.MateObject.GetComponent<Rigidbody>().isKinematic = false;

            MateEffect.SetActive(false);
            
            SingletonForScripts<UIReferenceManager>.Instance.ShowHud();

            Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().RotationY = 0f;
            Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance = 8f;
        }
     

    }

    /// <summary>
    /// Leaves rest mode; calling it when not resting only hides FlyEffect again.
    /// </summary>
    void ResetResting()
    {
        if (FlyEffect)
        {
            FlyEffect.SetActive(false);
        }
        isResting = false;
    }


    /// <summary>
    /// Moves the rigidbody along its facing at a speed chosen from the forward input. Below 0.5 it
    /// scales WalkSpeed by y; from 0.5 up it uses 1.3 × y, or y / 1.6 when sneaking or swimming;
    /// backward input moves back by |y| / 2 when sneaking and by |y| / 6 otherwise. With WalkSpeed
    /// 3 and y = 1 that is 3.9 units per second, or 1.875 when swimming, and y = -1 without
    /// sneaking moves back 0.5.
    /// </summary>
    void PlayerMovement(Vector2 Direction)
    {
        PlayerPosition = transform.position;
        PlayerPosition.y -= 10f;

        ShowRunEffect(Direction.y);

        // Forward input turns off the touch camera and recentres the view; no forward input turns
        // it back on and plays the stop sound.
        if (Direction.y > 0f)
        {
            if (_collisionSystem.isSwim == true)
            {
                SingletonForScripts<SoundManager>.Instance.playAnimalSound("Water");
            }
            else
            {
                SingletonForScripts<SoundManager>.Instance.playAnimalSound("Run");
            }
            Camera.main.GetComponent<TouchCamera>().enabled = false;
            ResetCameraRotationOnMove();


            if (FirstTimeMove == false )
            {
                FirstTimeMove = true;
                SingletonForScripts<GAManager>.Instance.LogDesignEvent("Tutorial:JoystickMove");
            }

        }
        else
        {
            Camera.main.GetComponent<TouchCamera>().enabled = true;

            SingletonForScripts<SoundManager>.Instance.playAnimalSound("Stop");

           
        }

        if (Direction.y > 0f && Direction.y < 0.5f)
        {
            PlayerRigidbody.MovePosition(transform.position + transform.forward * Time.deltaTime * WalkSpeed * Mathf.Abs(Direction.y));
        }

        else if (Direction.y >= 0.5f && _collisionSystem.isSneak == false && _collisionSystem.isSwim == false)
        {
            PlayerRigidbody.MovePosition(transform.position + transform.forward * Time.deltaTime * WalkSpeed * Mathf.Abs(Direction.y * 1.3f));
        }

        else if (Direction.y >= 0.5f && _collisionSystem.isSneak == true || Direction.y >= 0.5f && _collisionSystem.isSwim == true)
        {
            PlayerRigidbody.MovePosition(transform.position + transform.forward * Time.deltaTime * WalkSpeed * Mathf.Abs(Direction.y / 1.6f));
        }
        else if (Direction.y < 0f && _collisionSystem.isSneak == true)
        {
            PlayerRigidbody.MovePosition(transform.position + -transform.forward * Time.deltaTime * WalkSpeed * Mathf.Abs(Direction.y / 2));
        }
        else
        {
            PlayerRigidbody.MovePosition(transform.position + -transform.forward * Time.deltaTime * WalkSpeed * Mathf.Abs(Direction.y / 6));
        }

        // Rotation, animation and ground snapping run after the move on every call, including the
        // zero-input calls used to settle the leader.
        PlayerRotation();
        PlayAnimationWalk(Direction.y);
        StickToGroundHelper();
    }

    /// <summary>
    /// Foot particles show on any forward input, with their start rotation matched to the body's
    /// yaw in radians; the larger run effect needs more than half forward input and no grabbed
    /// object.
    /// </summary>
    void ShowRunEffect(float value)
    {
        if (RunEffect == null) return;

        if (FootEffect)
        {
            offset = transform.eulerAngles.y - FootEffect.GetComponent<ParticleSystem>().startRotation * Mathf.Rad2Deg;

            if (value > 0.0f)
            {

                FootEffect.SetActive(true);
                FootEffect.GetComponent<ParticleSystem>().startRotation = transform.eulerAngles.y * Mathf.Deg2Rad;
                FootEffect.transform.GetChild(0).GetComponent<ParticleSystem>().startRotation = transform.eulerAngles.y * Mathf.Deg2Rad;
            }
            else
            {
                FootEffect.SetActive(false);
            }


        }





        if (value > 0.5f && !isGrabed)
        {
        RunEffect.SetActive(true);
        }
        else
        {
            RunEffect.SetActive(false);
        }
    }


    /// <summary>
    /// Clears drag and vertical velocity first, so every jump gets the same JumpForce impulse
    /// whether the body was falling or rising.
    /// </summary>
    void PlayerJump()
    {
        PlayerRigidbody.drag = 0;

        PlayerRigidbody.velocity = new Vector3(PlayerRigidbody.velocity.x,0, PlayerRigidbody.velocity.z);

        PlayerRigidbody.AddForce(new Vector3(0.0f, JumpForce, 0.0f), ForceMode.Impulse);
    }

    
    /// <summary>
    /// If anything lies within 1 unit below the pivot, vertical velocity is forced to -5, pressing
    /// the body down. GroundCheck runs it on every step and PlayerMovement runs it again.
    /// </summary>
    void StickToGroundHelper()
    {
        RaycastHit hitInfo;

        if (Physics.Linecast(transform.position, new Vector3(transform.position.x, transform.position.y - 1, transform.position.z), out hitInfo))
        {

            PlayerRigidbody.velocity = new Vector3(PlayerRigidbody.velocity.x, -5.0f, PlayerRigidbody.velocity.z);

        }
    }

    
    void GroundCheck()
    {
       
        StickToGroundHelper ();


    }
    
    /// <summary>
    /// Yaw turns at 70 degrees per second times the Horizontal axis, read fresh here rather than
    /// from _Move; full stick at 0.02 s steps turns 1.4 degrees per step.
    /// </summary>
    void PlayerRotation()
    {
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y + (70 * Time.deltaTime ) * CrossPlatformInputManager.GetAxis("Horizontal"), transform.rotation.eulerAngles.z);
    }

    /// <summary>
    /// Without sprint the Walk parameter is capped at 0.5, so full forward input shows the walk
    /// blend, while sprinting passes the raw value up to 1. Sneak is ±0.5 by direction when
    /// sneaking, 1 when swimming and 0 otherwise.
    /// </summary>
    public void PlayAnimationWalk(float value)
    {
        

        if (_collisionSystem.isSprint == true)
        {
            
            CharactorAnimator.SetFloat("Walk", value);
        }
        else if (_collisionSystem.isSprint == false)
        {
            if (value > 0.5f)
            {
                CharactorAnimator.SetFloat("Walk", 0.5f);
            }
            else
            {
                CharactorAnimator.SetFloat("Walk", value);
            }
        }



        if (_collisionSystem.isSneak == true)
        {
            if (value > 0.0f) // Walk Forward
            {
                CharactorAnimator.SetFloat("Sneak", 0.5f);
            }
            else if (value < 0.0f) // Walk Backward
            {
                CharactorAnimator.SetFloat("Sneak", -0.5f);
            }
            else if (value == 0.0f) // Stanstill
            {
                CharactorAnimator.SetFloat("Sneak", 0.0f);
            }
        }
        else if (_collisionSystem.isSwim == true)
        {
            CharactorAnimator.SetFloat("Sneak", 1f);
        }
        else
        {
            CharactorAnimator.SetFloat("Sneak", 0.0f);
        }

        PlayWaterEffect(value);
    }

    /// <summary>
    /// The water splash shows only with forward input at a drinkable spot, and only when a
    /// WaterEffect child exists.
    /// </summary>
    void PlayWaterEffect(float value)
    {
        if (!gameObject.transform.FindChild("WaterEffect"))
        {
            return;
        }
        if (value > 0.0f && _collisionSystem.canDrink == true)
        {
            gameObject.transform.FindChild("WaterEffect").gameObject.SetActive(true);
        }
        else
        {
            gameObject.transform.FindChild("WaterEffect").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hits _collisionSystem.TargetObject only while isAttacking is set and the target's Charactor
    /// is not already dead, then schedules ResetAttack. Callers set isAttacking and call
    /// CreateSphareColliderOnAttack first to pick the target.
    /// </summary>
    public void Attack(float damageAmount)
    {

        if (SingletonForScripts<QualitySetting>.Instance.Blood == true)
        {
            GameObject BloodSplash = (GameObject)Object.Instantiate(Resources.Load("Effects/Blood"), transform.FindChild("BloodPoint").position, Quaternion.identity);
            BloodSplash.transform.parent = _collisionSystem.TargetObject.transform;
        }

        if (_collisionSystem.TargetObject)
        {
            if (isAttacking == true)
            {

                if (_collisionSystem.TargetObject.GetComponent<Charactor>().IsDeath == false)
                {



                    _collisionSystem.TargetObject.GetComponent<Charactor>().gethit(damageAmount);
                }
            }
            Invoke("ResetAttack", 0.1f);
        }



    }

    /// <summary>
    /// Takes damage: leaves rest, lowers health, updates the health display and hides the blood
    /// overlay after 0.5 s. At zero or below the animal dies: it is marked dead, its clan stat
    /// entry is replaced by one with flags false, false, false, true, its tag becomes deadPlayer,
    /// and setOtherLeader picks who leads next.
    /// </summary>
    public void gethit(float amount)
    {

        if (SingletonForScripts<QualitySetting>.Instance.Blood == true)
        {
            GameObject BloodSplash = (GameObject)Object.Instantiate(Resources.Load("Effects/Blood"), transform.position, Quaternion.identity);
            BloodSplash.transform.parent = gameObject.transform;

            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("BloodSplash");

        }

        ResetResting();
        setHealth(getHealth() - amount);
        PlayerHealth.setHealth(getHealth(), Health);

        Invoke("ResetHit", 0.5f);
        if (getHealth() <= 0f)
        {

            IsDeath = true;
            SingletonForScripts<SoundManager>.Instance.playAnimalSound("Roar");
            PlayAnimation("Death");

            // Only the first entry with this key is replaced, and the new entry goes to the end of
            // the list.
            for (int i = 0; i < UserPrefs.ClanMemberStat.Count; i++)
            {
                if (UserPrefs.ClanMemberStat[i].MemberID == DataKey)
                {
                    UserPrefs.ClanMemberStat.RemoveAt(i);
                    UserPrefs.ClanMemberStat.Add(new ClanMemberStat(false, false, false, true, DataKey));

                    break;
                }
            }

            // The tag changes before setOtherLeader runs, so that method's tag searches no longer
            // find this animal as Player or PlayerPartner.
            gameObject.tag = "deadPlayer";

            setOtherLeader();
        }
    }

    /// <summary>
    /// Each call updates the elapsed time; TimeChange returns 0.1 once more than delay seconds have
    /// passed and restarts the timer, so with delay 2 a sprint costs 0.1 stamina every 2 s.
    /// </summary>
    public void DescreasePlayerStamina()
    {
        currentTime = Time.time - startTime;

        if (PlayerStats.getCurrentStamina () > 0f)
        {
            PlayerStats.DescreaseInSpeedStamina(TimeChange(delay));
        }

    }

    /// <summary>
    /// Uses the same timing as the drain, but TimeChangeIncrease returns 0.2, so with delay 2
    /// stamina refills by 0.2 every 2 s.
    /// </summary>
    public void IncreasePlayerStamina()
    {
        currentTime = Time.time - startTime;
       
        PlayerStats.IncreaseInSpeedStamina(TimeChangeIncrease(delay));
    }
    
    /// <summary>
    /// Returns the step and restarts the clock from now when currentTime exceeds _delay; otherwise
    /// it returns 0 and leaves the clock running.
    /// </summary>
    public float TimeChange(float _delay)
    {
        if (currentTime > _delay)
        {
            currentTime = 0;

            startTime = Time.time;
            return 0.1f;
        }
        return 0;
    }

    public float TimeChangeIncrease(float _delay)
    {
        if (currentTime > _delay)
        {
            currentTime = 0;

            startTime = Time.time;
            return 0.2f; // used for Increase 
        }
        return 0;
    }


    /// <summary>
    /// Callers pass the current value, so this flips the sneak flag.
    /// </summary>
    void SneakToggal(bool currentSneak)
    {
        _collisionSystem.isSneak = !currentSneak;
    }

    void SleepToggal()
    {

        isSleeping = !isSleeping;

    }
    
    //UI Controlls Button
    public void UIButtonPress(string source)
    {
        

        // Each key is tested with Contains in its own if, so one source string can start several
        // actions; matching branches run in the order below.
        if (source.Contains("Sneak"))
        {
            SneakToggal(_collisionSystem.isSneak);
        }

        // JumpAttack schedules the pounce hit 0.5 s later; if a TargetObject is already set, it
        // starts the jump sequence through ElectricJumpEffect, otherwise it plays the jump
        // animation.
        if (source.Contains("JumpAttack"))
        {
            SingletonForScripts<SoundManager>.Instance.playAnimalSound("Attack");
            if (PuchEffect)
            {
                PuchEffect.SetActive(true);
            }
            if (PuchEffect2)
            {
                PuchEffect2.SetActive(true);
            }

            Invoke("PounceAttack", 0.5f);

            if (_collisionSystem.TargetObject)
            {
                ElectricJumpEffect();
            }
            else
            {
                PlayAnimation("JumpAttack");

            }
            

        }

        // PowerAttack acts on the first Enemy or EnemyBoss collider within 3 units and stops
        // there. Each use spends one PowerAttack charge while any are left, and at zero
        // GameManager refreshes the special attack buttons.
        if (source.Contains("PowerAttack"))
        {

            GameObject hud = GameObject.FindWithTag("InGameHud");

            Collider[] hitColliders = Physics.OverlapSphere(transform.position, 3f);
            foreach (var hitCollider in hitColliders)
            {
                if (hitCollider.gameObject.tag == "Enemy" || hitCollider.gameObject.tag == "EnemyBoss")
                {

                    if (UserPrefs.PowerAttack > 0)
                    {
                        UserPrefs.PowerAttack -= 1;
                        UserPrefs.Save();
                    }

                    if (UserPrefs.PowerAttack == 0)
                    {
                        UserPrefs.Save();
                        SingletonForScripts<GameManager>.Instance.SpecialAttackButtons();
                    }


                    // Three markers go on the target's p1, p2 and p3 placements; each call also
                    // sets LockedObject to the target.
                    placePointonBody(hud, hitCollider.gameObject, "p1");
                    placePointonBody(hud, hitCollider.gameObject, "p2");
                    placePointonBody(hud, hitCollider.gameObject, "p3");
                    
                    // Input is zeroed both in _Move and in CrossPlatformInputManager, and the
                    // controls are hidden, so the leader stands still while the camera swings to
                    // the target.
                    _Move.y = 0;
                    Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = hitCollider.transform;
                    Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().RotationY = 120f;
                    Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance = 8f;

                    PlayerMovement(Vector2.zero);
                    _Move = Vector2.zero;
                    CrossPlatformInputManager.SetAxis("Horizontal", 0);
                    CrossPlatformInputManager.SetAxis("Vertical", 0);

                    SingletonForScripts<UIReferenceManager>.Instance.HideSpecificHud("Controlls");

                    // SpecialPounceAttackForPowerAttack slows time 0.2 s later; the jump animation
                    // plays now.
                    Invoke("SpecialPounceAttackForPowerAttack", 0.2f);

                    PlayAnimation("JumpAttack");

                    break;
                }



            }




        }

        // ElectricAttack flips activeElectricAttack. When on, it marks up to 10 Enemy-tagged
        // colliders within 100 units with ElectricTarget markers under the HUD; when off, it
        // removes all markers.
        if (source.Contains("ElectricAttack"))
        {
            if (activeElectricAttack == false)
            {
                activeElectricAttack = true;
            }
            else
            {
                activeElectricAttack = false;
            }




            if (activeElectricAttack == true)
            {


                if (!UserPrefs.IsTutorialFinished && !UserPrefs.UseElectricAttackTutorial)
                {
                    SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("ElectricAttack").transform.GetChild(0).gameObject.SetActive(false);
                }


                SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("ElectricAttack", "electric-attack-p");

                GameObject hud = GameObject.FindWithTag("InGameHud");


                Collider[] hitColliders = Physics.OverlapSphere(transform.position, 100f);
                int markedCount = 0;
                foreach (var hitCollider in hitColliders)
                {
                    if (hitCollider.gameObject.tag == "Enemy" && markedCount < 10)
                    {
                        bool blocked = Physics.Linecast(transform.position, hitCollider.gameObject.transform.position);
                        if (blocked == true)
                        {
                            markedCount++;

                            GameObject targetMarker = (GameObject)Object.Instantiate(Resources.Load("UIPrefabs/ElectricTarget"));
                            targetMarker.transform.SetParent(hud.transform);

                            targetMarker.transform.localScale = new Vector3(1, 1, 1);
                            targetMarker.GetComponent<ElectricAttakMarkTarget>().Target = hitCollider.transform;
                        }
                    }
                }



            }
            else
            {
                HideTargetButton();
            }

        }

        if (source.Contains("Pee"))
        {

            // Marking at a den claims it and saves the record before the effect plays.
            if (_collisionSystem.DenObject)
            {
               

                _collisionSystem.DenObject.GetComponent<DenScript>().OwnDen = true;
                _collisionSystem.DenObject.GetComponent<DenScript>().saveRecord ();

                _collisionSystem.DenObject.GetComponent<DenScript>().DisplayStats();

            }

            SingletonForScripts<SoundManager>.Instance.playAnimalSound("Pee");

            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Pee");

            if (!UserPrefs.IsTutorialFinished && !UserPrefs.MarkDenTutorial)
            {
                UserPrefs.MarkDenTutorial = true;
                GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().ShowTutorialData();
                SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Sleep").transform.GetChild(0).gameObject.SetActive(true);
            }


            // isPee blocks movement until ResetPee 3 s later; the effect appears at 0.5 s.
            PlayAnimation("Pee");
            Invoke("Startpee", 0.5f);
            isPee = true;
            Invoke("ResetPee", 3f);

        }

        if (source.Contains("JoinClan"))
        {

            // The clan holds at most 4 active members; once it has 4, only a popup shows.
            if (UserPrefs.ActiveClanMembers < 4)
            {

                if (_collisionSystem.ClanObject)
                {

                    // A partner tagged PlayerPartnerUnJoined is recruited through JoinClanAgain;
                    // any other clan object joins through its Charactor.JoinClan.
                    if (_collisionSystem.ClanObject.tag == "PlayerPartnerUnJoined")
                    {
                        JoinClanAgain();
                    }
                    else
                    {
                        SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Clan", "Join");
                        _collisionSystem.ClanObject.GetComponent<Charactor>().JoinClan();
                        SingletonForScripts<UIReferenceManager>.Instance.HideButton("JoinClan");
                    }

                    UserPrefs.ActiveClanMembers += 1;
                    UserPrefs.KidToClan += 1;

                    // The new stat entry's key is the first '|' field of the PlayerRecord entry
                    // whose key is the record count as text; with 3 records it reads entry "3".
                    UserPrefs.ClanMemberStat.Add(new ClanMemberStat(false, false, true, true, UserPrefs.PlayerRecord[UserPrefs.PlayerRecord.Count.ToString()].ToString().Split('|')[0]));
                    UserPrefs.Save();

                }

            }

            else
            {
                levelManager.ShowPopup("Clan reached it's limit");
            }

        }

        if (source.Contains("Roar"))
        {

            // Roar plays the roar clip and calls far partners: any partner more than 20 units away
            // is moved 5 units behind the leader and 2 units up.
            GetComponent<AudioSource>().clip = RoarSound;
            GetComponent<AudioSource>().Play();


            GameObject[] PartnerClans = GameObject.FindGameObjectsWithTag("PlayerPartner");

            foreach (GameObject clan in PartnerClans)
            {
                if (Vector3.Distance (transform.position, clan.transform.position) > 20f)
                {
                    clan.transform.position = transform.position + transform.forward * -5 + new Vector3(0, 2, 0);
                }

            }

            PlayAnimation("Roar");


            // isPee doubles as the busy flag for the roar, blocking movement until ResetRoar runs
            // 3 s later.
            isPee = true;
            Invoke("ResetRoar", 3f);
        }

        if (source.Contains("Grab"))
        {

            // Grab toggles: the first press attaches the TargetEatObject and ends any sprint; the
            // next press releases it and restores the walking speed.
            if (!isGrabed)
            {
                SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");

                ResetStamina();

                PlayAnimation("Eat");


                _collisionSystem.TargetEatObject.GetComponent<GrabObject>().JoinObject();

                isGrabed = true;

            }
            else if (isGrabed)
            {


                _collisionSystem.TargetEatObject.GetComponent<GrabObject>().UnJoinObject();
                isGrabed = false;
                WalkSpeed = StoreRunSpeed;
            }
        }

        if (source.Contains("Mate"))
        {


            // Mating needs a MateObject from the collision system; ResetMate undoes the scene 3 s
            // later.
            if (_collisionSystem.MateObject)
            {
                MateScene();
                Invoke("ResetMate", 3f);
            }


        }
        

        // Sleep hides the HUD, plays the animation and blocks control through isWakeUp;
        // StartTimeTravel, EndTimeTravel and ResetWakeup run the rest of the cycle.
        if (source.Contains("Sleep"))
        {
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Sleep");
            SingletonForScripts<UIReferenceManager>.Instance.HideHud();

            if (!UserPrefs.IsTutorialFinished && !UserPrefs.SleepTutorial)
            {
                UserPrefs.SleepTutorial = true;
                UserPrefs.Save();
                GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().CompleteTutorial();

                SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Sleep").transform.GetChild(0).gameObject.SetActive(false);
            }

            PlayAnimation("Sleep");
            isWakeUp = false;            
            Invoke("StartTimeTravel", 2f);
        }

        // Store adds one to StoredFood and destroys the currently targeted food object.
        if (source.Contains("Store"))
        {

            Debug.Log("Write Storing Code here !!");
            UserPrefs.StoredFood += 1;

            

            
            Destroy(_collisionSystem.TargetEatObject);
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Store");
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");


        }









        // Sprint flips isSprint at the end of this branch. Starting a sprint needs stamina above
        // zero: it starts stamina timing, widens the view and switches WalkSpeed to SprintSpeed.
        // Stopping restores the walking speed and restarts the timer.
        if (source.Contains("Sprint"))
        {

            if (!UserPrefs.IsTutorialFinished && !UserPrefs.runTutorial)
            {

                SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Sprint").transform.GetChild(0).gameObject.SetActive(false);
                UserPrefs.runTutorial = true;
                UserPrefs.Save();
                GameObject.FindWithTag("LevelManager").GetComponent<QuestManager>().questStat.LoadTutorial();
            }


            // With zero stamina the flag is still flipped to true below; FixedUpdate's stamina
            // check then calls ResetStamina the next time it gets that far.
            if (_collisionSystem.isSprint == false && PlayerStats.getCurrentStamina() > 0f)
            {

                if (staminaRecord == false)
                {
                    startTime = Time.time;
                    staminaRecord = true;
                }

                down = true;

                WalkSpeed = SprintSpeed;

                SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("Sprint", "run-p");


            }


            // This test sees the flag before the flip, so starting and stopping never both run in
            // one press.
            if (_collisionSystem.isSprint == true)
            {
                staminaRecord = false;
                startTime = Time.time;
                WalkSpeed = StoreRunSpeed;
                down = false;
                SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("Sprint", "run-up");
            }


            _collisionSystem.isSprint = !_collisionSystem.isSprint;

        }
    }

    /// <summary>
    /// Destroys every object tagged Target and restores the electric-attack button sprite; the
    /// special attacks call it to clear their markers.
    /// </summary>
    void HideTargetButton()
    {


        if (GameObject.FindGameObjectsWithTag("Target").Length > 0)
        {
            foreach (GameObject target  in GameObject.FindGameObjectsWithTag("Target"))
            {
                Destroy(target.gameObject);
            }

        }



        SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("ElectricAttack", "electric-attack-up");


    }

    /// <summary>
    /// Starts the electric dash at the chosen target: spends one charge, records the starting
    /// distance in StarDistance, freezes the target by disabling its AI, agent and Charactor, and
    /// sends this animal's NavMeshAgent toward it at speed 100. FixedUpdate then tracks the
    /// distance and triggers the jump.
    /// </summary>
    public void ElectricAttackOnSelectedTarget(Transform target)
    {
        
        // The obstacle is turned off before the agent is turned on, so the two components are
        // never active together.
        if (GetComponent<UnityEngine.NavMeshObstacle>())
        {
            GetComponent<UnityEngine.NavMeshObstacle>().enabled = false;
        }

        if (UserPrefs.ElectricAttack > 0)
        {
            UserPrefs.ElectricAttack -= 1;
            UserPrefs.Save();
        }

        if (UserPrefs.ElectricAttack == 0)
        {
            UserPrefs.Save();
            SingletonForScripts<GameManager>.Instance.SpecialAttackButtons();
        }




        LockedObject = target.gameObject;

        Vector3 targetPosition;
        if (LockedObject.transform.parent != null)
        {
            targetPosition = target.position;
        }
        else
        {
            targetPosition = target.position;
        }

        StarDistance = Vector3.Distance(transform.position, targetPosition);

        // Restores the normal time scale before the dash starts.
        Time.timeScale = 1f;
        GetComponent<UnityEngine.NavMeshAgent>().enabled = true;

        SingletonForScripts<UIReferenceManager>.Instance.HideSpecificHud("Controlls");


        isElectricAttack = true;
        measureDistance = true;

        if (LockedObject.GetComponent<Controller>())
        {
            LockedObject.GetComponent<Controller>().EnemeyAI.enabled = false;
        }
        else
        {
            LockedObject.GetComponent<BehaviorTree>().enabled = false;
        }

        if (LockedObject)
        {

            // The target is flagged dead now; ResetSpecialAttack later re-enables its Charactor
            // and calls QuickDeath.
            LockedObject.GetComponent<Charactor>().IsDeath = true;
            LockedObject.GetComponent<Charactor>().enabled = false;

            LockedObject.GetComponent<UnityEngine.NavMeshAgent>().enabled = false;

        }


        

        GetComponent<UnityEngine.NavMeshAgent>().SetDestination(targetPosition);
        GetComponent<UnityEngine.NavMeshAgent>().speed = 100f;
        GetComponent<UnityEngine.NavMeshAgent>().acceleration = 12f;

        // The animator is driven directly here because FixedUpdate returns before PlayerMovement
        // during the dash.
        CharactorAnimator.SetFloat("Walk", 1f);
        CharactorAnimator.SetFloat("Sneak", 0f);

        // Widens the view as a sprint does; ResetSpecialAttack sets down back to false.
        down = true;
        smoothTransition();

        activeElectricAttack = false;
        HideTargetButton();
    }

    /// <summary>
    /// Runs 0.5 s after JumpAttack: picks a target within 2 units and, if one is found, hits it
    /// with pounce damage and points every partner at it. The pounce uses four times the dexterity
    /// bonus of a normal attack, so dexterity 6 adds 8 instead of 2.
    /// </summary>
    void PounceAttack()
    {

        CreateSphareColliderOnAttack();
        if (_collisionSystem.TargetObject)
        {
            isAttacking = true;
            Attack(Constants.PlayerMakeDamage + (UserPrefs.dexterity - 4) * 4);
            setEnemyToPartner();
        }
    }


    /// <summary>
    /// Slows time to 1 percent for the power-attack strike. Invoke runs on scaled time, so the 0.05
    /// s delay before ResetPounceAttack lasts about 5 real seconds.
    /// </summary>
    void SpecialPounceAttackForPowerAttack()
    {

        SingletonForScripts<GAManager>.Instance.LogDesignEvent("PowerUps:PowanceAttack");

        Time.timeScale = 0.01f;
        isAttacking = true;
        Invoke("ResetPounceAttack", 0.05f);




    }

    /// <summary>
    /// Ends the power attack: restores the camera target and distance, moves the leader onto
    /// LockedObject's position, clears LockedObject, restores time and controls, and reports the
    /// quest activity once the tutorial is done.
    /// </summary>
    void ResetPounceAttack()
    {
        SingletonForScripts<SoundManager>.Instance.playAnimalSound("Attack2");

        SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
        Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = gameObject.transform.FindChild("FollowTarget").transform;
        Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance = 6f;
        Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().RotationY = 0f;

        // LockedObject must still hold the target set by placePointonBody here; it is cleared
        // right after.
        transform.position = LockedObject.transform.position;

        LockedObject = null;

        Time.timeScale = 1f;
        isAttacking = false;

        HideTargetButton();
        SingletonForScripts<UIReferenceManager>.Instance.ShowSpecificHud("Controlls");

        if (UserPrefs.IsTutorialFinished)
        {
            SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Fight", "PowerAttack");
        }

        PlayerMovement(Vector2.zero);

    }


    /// <summary>
    /// Starts the strike: swings the camera to 120, plays the jump, and 0.3 s later
    /// SpecialPounceAttack slows time.
    /// </summary>
    void ElectricJumpEffect()
    {

        SingletonForScripts<GAManager>.Instance.LogDesignEvent("PowerUps:ElectricAttack");


        Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().RotationY = 120f;

        PlayAnimation("JumpAttack");

        Invoke("SpecialPounceAttack", 0.3f);


        SingletonForScripts<SoundManager>.Instance.playAnimalSound("Attack2");
        

    }




    /// <summary>
    /// At time scale 0.01, the 0.02 s delay before ResetSpecialAttack lasts about 2 real seconds.
    /// </summary>
    void SpecialPounceAttack()
    {
       
        Time.timeScale = 0.01f;
        isAttacking = true;
        Invoke("ResetSpecialAttack", 0.02f);

        if (PuchEffect)
        {
            PuchEffect.SetActive(true);
            PuchEffect2.SetActive(true);

            BiteEffet.SetActive(true);

        }
    }

    /// <summary>
    /// Ends the electric strike: restores the view, controls, camera and time, turns to face
    /// LockedObject and kills it with QuickDeath, plays the pounce animation and stops the agent;
    /// disableNavMesh finishes the cleanup 0.4 s later.
    /// </summary>
    void ResetSpecialAttack()
    {

        down = false;
        smoothTransition();
        
        SingletonForScripts<UIReferenceManager>.Instance.ShowSpecificHud("Controlls");


        if (LockedObject)
        {
        LockedObject.GetComponent<Charactor>().enabled = true;

            LockedObject.GetComponent<Charactor>().IsDeath = true;
            LockedObject.GetComponent<Charactor>().QuickDeath();

            gameObject.transform.LookAt(LockedObject.transform);
        }

        Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().RotationY = 0f;

        Time.timeScale = 1f;
        isAttacking = false;
       

        CharactorAnimator.SetFloat("Walk", 0);
        CharactorAnimator.SetFloat("Sneak", 0f);


        PlayAnimation("PounceAttack");

        Invoke("disableNavMesh", 0.4f);
        GetComponent<UnityEngine.NavMeshAgent>().Stop();


        HideTargetButton();

        LockedObject = null;
    }


    /// <summary>
    /// Ends the electric attack state, stops the agent and returns its speed and acceleration to
    /// 3.5 and 8 from the 100 and 12 set for the dash, then switches back from the agent to the
    /// obstacle.
    /// </summary>
    void disableNavMesh()
    {

        isElectricAttack = false;



        GetComponent<UnityEngine.NavMeshAgent>().velocity = Vector3.zero;
        GetComponent<UnityEngine.NavMeshAgent>().Stop();


        GetComponent<UnityEngine.NavMeshAgent>().speed = 3.5f;
        GetComponent<UnityEngine.NavMeshAgent>().acceleration = 8f;
        GetComponent<UnityEngine.NavMeshAgent>().enabled = false;


        GetComponent<UnityEngine.NavMeshObstacle>().enabled = true;
    }


    /// <summary>
    /// Builds the button name from ClawNumber, for example ClawSplash2 when ClawNumber is 2.
    /// </summary>
    void DisableClaw()
    {
        SingletonForScripts<UIReferenceManager>.Instance.HideButton("ClawSplash" + ClawNumber);
    }

    /// <summary>
    /// Activates the bite particles again and restarts them from the beginning.
    /// </summary>
    public void BiteEffect()
    {

        if (BiteEffet)
        {
            BiteEffet.SetActive(true);
            BiteEffet.GetComponent<ParticleSystem>().Play();
        }





    }


    /// <summary>
    /// Normal attack from the button or from Space: leaves rest, plays a random attack sound and
    /// the claw effects, picks a target within 2 units and, if one is found, hits it for
    /// Constants.PlayerMakeDamage plus the dexterity bonus and points partners at it. Forward input
    /// above 0.8 plays the jump attack, otherwise a random left or right swipe. Any sprint ends.
    /// </summary>
    public void AttackButtonPress()
    {
       

        ResetResting();
        CharactorAnimator.SetFloat("Walk", 0.1f);


        if (isResting == false)
        {

        // Random.Range with ints excludes the upper bound, so this picks 0 or 1.
        switch (Random.Range(0, 2))
        {
            case 0: SingletonForScripts<SoundManager>.Instance.playAnimalSound("Attack"); break;
            case 1: SingletonForScripts<SoundManager>.Instance.playAnimalSound("Attack2"); break;
        }

        }
        






        if (PuchEffect)
        {
            PuchEffect.SetActive(true);
        }
        if (PuchEffect2)
        {
            PuchEffect2.SetActive(true);
        }


        CreateSphareColliderOnAttack();

        if (_collisionSystem.TargetObject)
        {
            isAttacking = true;
            Attack(Constants.PlayerMakeDamage + (UserPrefs.dexterity - 4));
            setEnemyToPartner();

            if (_Move.y > 0.8f)
            {
                PlayAnimation("JumpAttack");
            }
            else
            {
                switch (Random.Range(0, 2))
                {
                    case 0:
                        PlayAnimation("AttackRightStill");
                        break;
                    case 1:
                        PlayAnimation("AttackLeftStill");
                        break;
                }

            }


        }
        else
        {
            if (_Move.y > 0.8f)
            {
                PlayAnimation("JumpAttack");
            }
            else
            {
                switch (Random.Range(0, 2))
                {
                    case 0:
                        PlayAnimation("AttackRightStill");
                        break;
                    case 1:
                        PlayAnimation("AttackLeftStill");
                        break;
                }

            }

        }

        ResetStamina();
        down = false;
    }

    /// <summary>
    /// Clears the target, then scans 2 units around the body; with several Enemy or EnemyBoss
    /// colliders in range, the last one in the returned array becomes TargetObject. With nothing in
    /// range it stays null.
    /// </summary>
    void CreateSphareColliderOnAttack()
    {
        _collisionSystem.TargetObject = null;


        Collider[] hitColliders = Physics.OverlapSphere(transform.position, 2f );

        foreach (var hitCollider in hitColliders)
        {
            if (hitCollider.gameObject.tag == "Enemy")
            {
                _collisionSystem.canAttack = true;
                _collisionSystem.TargetObject = hitCollider.gameObject;
            }


            if (hitCollider.gameObject.tag == "EnemyBoss")
            {
                _collisionSystem.canAttack = true;
                _collisionSystem.TargetObject = hitCollider.gameObject;
            }
        }
    }

    /// <summary>
    /// Gives every partner's BehaviorTree the current target as EnemyTarget; ResetEnemyToPartner
    /// sets it back to null.
    /// </summary>
    void setEnemyToPartner()
    {
        if (_collisionSystem.TargetObject != null && GameObject.FindWithTag("PlayerPartner"))
        {
            GameObject[] PartnerClans = GameObject.FindGameObjectsWithTag("PlayerPartner");

            foreach (GameObject clan in PartnerClans)
            {
                clan.GetComponent<Controller>().PartnerAI.SetVariableValue("EnemyTarget", _collisionSystem.TargetObject);
            }
        }
    }

    public void ResetEnemyToPartner()
    {
        if (GameObject.FindWithTag("PlayerPartner"))
        {
            GameObject[] PartnerClans = GameObject.FindGameObjectsWithTag("PlayerPartner");

            foreach (GameObject clan in PartnerClans)
            {
                clan.GetComponent<Controller>().PartnerAI.SetVariableValue("EnemyTarget", null);
            }
        }
    }


    /// <summary>
    /// Switches this animal between leader and partner. As leader it is followed by the camera,
    /// driven by physics with gravity and avoided through its NavMeshObstacle; as partner it is
    /// driven by its BehaviorTree and NavMeshAgent with gravity off. Both branches change the tag,
    /// which other code uses to find the leader and the partners.
    /// </summary>
    public void setPartnerOrPlayer(bool setPlayer)
    {
        if (setPlayer)
        {
            Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = gameObject.transform.FindChild("FollowTarget").transform;
            GetComponent<UnityEngine.NavMeshAgent>().enabled = false;
            PartnerAI.enabled = false;

            GetComponent<PlayerStatsSystem>().isActivePlayer = true;

            m_Capsule = GetComponents<CapsuleCollider>()[0];
            m_Capsule.enabled = true;
            gameObject.tag = "Player";
            PlayerMovement(Vector2.zero);
            GetComponent<Rigidbody>().isKinematic = false;
            GetComponent<Rigidbody>().useGravity = true;

            GetComponent<UnityEngine.NavMeshObstacle>().enabled = true;
            isActive = true;
        }
        else if (!setPlayer)
        {
            // Obstacle off before agent on, the reverse of the order in the leader branch.
            GetComponent<UnityEngine.NavMeshObstacle>().enabled = false;
            GetComponent<UnityEngine.NavMeshAgent>().enabled = true;
            PartnerAI.enabled = true;
            gameObject.tag = "PlayerPartner";
            isActive = false;


            GetComponent<PlayerStatsSystem>().isActivePlayer = false;

            GetComponent<Rigidbody>().isKinematic = false;
            GetComponent<Rigidbody>().useGravity = false;
            StartCallWhenPlayerChange();

            // A sleeping animal that becomes a partner wakes up, and any pending rest is
            // cancelled.
            if (isSleeping == true)
            {
                isSleeping = false;
                Invoke("ResetWakeup", 2f);
                PlayAnimation("Wakeup");
            }

            CancelInvoke("GoToRestMode");
            
            Invoke("ResetResting", 0.1f);
            
        }


    }

    /// <summary>
    /// Partners sleep with their agent and AI off and wake with both back on.
    /// </summary>
    public void SleepPlayerPartner(bool sleep)
    {
        if (sleep)
        {
            GetComponent<UnityEngine.NavMeshAgent>().enabled = false;
            PartnerAI.enabled = false;
            PlayAnimation("Sleep");
        }
        else if (!sleep)
        {
            GetComponent<UnityEngine.NavMeshAgent>().enabled = true;
            PartnerAI.enabled = true;
            PlayAnimation("Wakeup");
        }
    }

    /// <summary>
    /// Runs after this animal dies and its tag has become deadPlayer. If a partner is left and
    /// nothing is tagged Player, a partner is promoted to leader. With no partner, and not the case
    /// of another animal still leading, ReviveDelay shows the revive prompt after 6 s.
    /// </summary>
    public void setOtherLeader()
    {
        if (IsDeath == true)
        {
            // The second condition holds when a partner dies while the leader lives: the lead stays
            // and no revive popup comes.
            if (GameObject.FindGameObjectWithTag("PlayerPartner") || (GameObject.FindGameObjectWithTag("deadPlayer") && GameObject.FindGameObjectWithTag("Player")))
            {
                if (!GameObject.FindGameObjectWithTag("Player"))
                {
                    GameObject.FindGameObjectWithTag("PlayerPartner").GetComponent<Controller>().setPartnerOrPlayer(true);
                }
            }
            else
            {
                Invoke("ReviveDelay", 6f);

            }
        }
    }

    /// <summary>
    /// Promotes a partner if one appeared in the meantime, then opens the Revive popup unless an
    /// object tagged PopUp already exists.
    /// </summary>
    void ReviveDelay()
    {
        
        if (GameObject.FindGameObjectWithTag("PlayerPartner"))
        {
            GameObject.FindGameObjectWithTag("PlayerPartner").GetComponent<Controller>().setPartnerOrPlayer(true);
        }

        if (!GameObject.FindWithTag("PopUp"))
        {
            Object.Instantiate(Resources.Load("UI/Revive"));
        }
    }

    /// <summary>
    /// Full revive as leader: health and hunger back to maximum, wake-up animation played.
    /// </summary>
    public void AliveAfterWatchVideo()
    {
        Debug.Log("Got Alive");
        IsDeath = false;
        setHealth(Health);
        PlayerHealth.setHealth(getHealth(), Health);
        PlayerStats.CurrentHunger = PlayerStats.MaxHunger;
        PlayAnimation("Wakeup");
        setPartnerOrPlayer(true);
    }

    /// <summary>
    /// Revives this animal as a partner with full health and hunger.
    /// </summary>
    public void SetPlayerAlive()
    {
        PlayAnimation("Wakeup");
        IsDeath = false;

        // Swaps the revived member's stat entry for a fresh one with its key, the same kind of
        // entry a new recruit gets.
        for (int i = 0; i < UserPrefs.ClanMemberStat.Count; i++)
        {
            if (UserPrefs.ClanMemberStat[i].MemberID == DataKey)
            {
                UserPrefs.ClanMemberStat.RemoveAt(i);
                UserPrefs.ClanMemberStat.Add(new ClanMemberStat(false, false, true, true, DataKey));
                break;
            }
        }

        setHealth(Health);
        PlayerHealth.setHealth(getHealth(), Health);
        PlayerStats.CurrentHunger = PlayerStats.MaxHunger;
        setPartnerOrPlayer(false);
    }




    /// <summary>
    /// Starting needs the Drink button this step, a drinkable spot and no drink already running,
    /// and it sets maxEatUnits to 1. While drinking, EatTimeChange adds 0.03 per step once more
    /// than 0.01 s has passed since startTime, so with 0.02 s steps the bar fills in 34 steps,
    /// about 0.68 s.
    /// </summary>
    void DrinkingProgress()
    {

        if ((CrossPlatformInputManager.GetButtonDown("Drink")) && _collisionSystem.canDrink && !drinking )
        {
            drinking = true;

            CancelInvoke("GoToRestMode");
            Invoke("ResetResting", 0.1f);

            PlayAnimation("Eat");
            CurrentEatUnits = 0f;
            maxEatUnits = 1f;
            eatStartTime = Time.time;


            SingletonForScripts<SoundManager>.Instance.playAnimalSound("Drink");
           

        }




        if (drinking)
        {
            // This reads startTime, which the stamina timers also use and EatTimeChange resets.
            eatCurrentTime = Time.time - startTime;
            IncreaseInDrinkProgress(EatTimeChange(0.01f));

        }
    }

    /// <summary>
    /// Fills the Drink button's FillAmount image as a fraction; on reaching the maximum it clamps
    /// the counter, clears drinking, empties the image and runs ResetDrinking.
    /// </summary>
    void IncreaseInDrinkProgress(float value)
    {

        if (CurrentEatUnits < maxEatUnits)
        {

            CurrentEatUnits += value;

            SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Drink").transform.FindChild("FillAmount").GetComponent<UnityEngine.UI.Image>().fillAmount = CurrentEatUnits / maxEatUnits;


            if (CurrentEatUnits >= maxEatUnits)
            {

                CurrentEatUnits = maxEatUnits;
                drinking = false;


                SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Drink").transform.FindChild("FillAmount").GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
             
                ResetDrinking();


            }
        }

    }



    /// <summary>
    /// Starting needs the Eat button this step, canEat, a TargetEatObject and no meal already
    /// running, and it clears isHungry. maxEatUnits is 2, so at 0.03 per step the bar fills in 67
    /// steps, about 1.34 s with 0.02 s steps.
    /// </summary>
    void EatingProgress()
    {

        if ((CrossPlatformInputManager.GetButtonDown("Eat")) && _collisionSystem.canEat && _collisionSystem.TargetEatObject && !eating)
        {
            eating = true;

            CancelInvoke("GoToRestMode");
            Invoke("ResetResting", 0.1f);

            PlayAnimation("Eat");
            SingletonForScripts<SoundManager>.Instance.playAnimalSound("Eat1");
            CurrentEatUnits = 0f;

            if (_collisionSystem.TargetEatObject)
            {
                maxEatUnits = 2;
            }

            eatStartTime = Time.time;

            GetComponent<PlayerStatsSystem>().isHungry = false;

        }




        if (eating)
        {
            eatCurrentTime = Time.time - startTime;
            IncreaseInEatProgress(EatTimeChange(0.01f));

        }
    }

    /// <summary>
    /// When the bar is full, the food's Charactor.EatObject runs, hunger rises by 9, 25 XP is
    /// granted and ResetEating clears the eating state.
    /// </summary>
    void IncreaseInEatProgress(float value)
    {

        if (CurrentEatUnits < maxEatUnits)
        {

            CurrentEatUnits += value;

            SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Eat").transform.FindChild("Bar").transform.FindChild("FillAmount").GetComponent<UnityEngine.UI.Image>().fillAmount = CurrentEatUnits / maxEatUnits;


            if (CurrentEatUnits >= maxEatUnits)
            {

                CurrentEatUnits = maxEatUnits;
                eating = false;

                if (_collisionSystem.TargetEatObject)
                {
                    _collisionSystem.TargetEatObject.GetComponent<Charactor>().EatObject();
                }

                SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Eat").transform.FindChild("Bar").transform.FindChild("FillAmount").GetComponent<UnityEngine.UI.Image>().fillAmount = 0;

                PlayerStats.IncreaseInHunger(9f);
                levelManager.IncreaseInXp(25f);

                ResetEating();


            }
        }

    }

    /// <summary>
    /// Returns 0.03 and restarts startTime when eatCurrentTime exceeds _delay; otherwise it returns
    /// 0.
    /// </summary>
    public float EatTimeChange(float _delay)
    {
        if (eatCurrentTime > _delay)
        {
            eatCurrentTime = 0;

            startTime = Time.time;
            return 0.03f; // used for Increase 
        }
        return 0;
    }

    /// <summary>
    /// Runs only with a MatePosition child: stops the mate's AI, triggers its Mate animation, makes
    /// it kinematic with its collider off and snaps it to MatePosition, then hides the HUD and
    /// swings the camera. The first mating spawns a Cub and records hasCub, so later matings spawn
    /// none.
    /// </summary>
    void MateScene()
    {
        if (gameObject.transform.FindChild("MatePosition"))
        {
            SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:Mate");

            _collisionSystem.MateObject.GetComponent<Controller>().PartnerAI.enabled = false;

            _collisionSystem.MateObject.GetComponent<Animator>().SetTrigger("Mate"); 
            _collisionSystem.MateObject.GetComponent<CapsuleCollider>().enabled = false;
            _collisionSystem.MateObject.GetComponent<Rigidbody>().isKinematic = true;

            _collisionSystem.MateObject.transform.position = gameObject.transform.FindChild("MatePosition").transform.position;
            _collisionSystem.MateObject.transform.eulerAngles = gameObject.transform.FindChild("MatePosition").transform.eulerAngles;

            PlayAnimation("Mate");

            SingletonForScripts<UIReferenceManager>.Instance.HideHud();
            Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().RotationY = 120f;
            Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance = 5.5f;

            MateEffect.SetActive(true);

            isMate = true;

            if (!UserPrefs.hasCub)
            {
                Object.Instantiate(Resources.Load("WolfPrefabsRagdoll/Cub"), transform.position, Quaternion.identity);
                UserPrefs.hasCub = true;
                UserPrefs.Save();
            }

            SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Clan", "Mate");
        }
    }

    /// <summary>
    /// Random.Range(0, 3) picks 0, 1 or 2, choosing the PointA, PointB or PointC child.
    /// </summary>
    public GameObject GetRandomPoint()
    {

        switch (Random.Range(0, 3))
        {
            case 0:
                return transform.FindChild("PointA").gameObject;
            case 1:
                return transform.FindChild("PointB").gameObject;
            case 2:
                return transform.FindChild("PointC").gameObject;
            default:
                return null;
        }
    }

    /// <summary>
    /// Creates a PowerAttackTarget marker under the HUD for one placement name on the body and
    /// locks onto that body.
    /// </summary>
    void placePointonBody(GameObject hud, GameObject body, string placement)
    {


        GameObject marker = (GameObject)Object.Instantiate(Resources.Load("UIPrefabs/PowerAttackTarget"));
        marker.transform.parent = hud.transform;
        marker.transform.localScale = new Vector3(1, 1, 1);

        marker.GetComponent<PowerAttackTarget>().inSidePlacement = placement;
        marker.GetComponent<PowerAttackTarget>().Target = body.gameObject;
        LockedObject = body.gameObject;

    }

    /// <summary>
    /// Recruits the ClanObject: gives it a random name from Constants.Lion_Names, clears IsEnemy
    /// before calling its Start so the setup is not skipped, enables its AI and stats, tags it
    /// PlayerPartner, and sets a key of name plus a number from 1 to 14. DataKey is set before
    /// SaveData, so the save uses this key.
    /// </summary>
    public void JoinClanAgain()
    {
        string randomName = Constants.Lion_Names[Random.Range(0, Constants.Lion_Names.Length)];

        _collisionSystem.ClanObject.GetComponent<Controller>().Name = randomName;
        _collisionSystem.ClanObject.GetComponent<Controller>().name = randomName;
        _collisionSystem.ClanObject.GetComponent<Controller>().IsEnemy = false;
        _collisionSystem.ClanObject.GetComponent<Controller>().Start();
        _collisionSystem.ClanObject.GetComponent<BehaviorTree>().enabled = true;
        _collisionSystem.ClanObject.GetComponent<Controller>().PlayAnimation("Rest");
        _collisionSystem.ClanObject.gameObject.tag = "PlayerPartner";



        _collisionSystem.ClanObject.GetComponent<PlayerStatsSystem>().enabled = true;
        // Awake is called by hand after the stats component is enabled.
        _collisionSystem.ClanObject.GetComponent<PlayerStatsSystem>().Awake();



        _collisionSystem.ClanObject.GetComponent<Controller>().DataKey = randomName + Random.Range(1,15);

        _collisionSystem.ClanObject.GetComponent<Controller>().SaveData ();

        SingletonForScripts<UIReferenceManager>.Instance.HideButton("JoinClan");
    }



    /// <summary>
    /// Applies the same recruitment as JoinClanAgain to this object itself, without the extra Awake
    /// call on PlayerStatsSystem.
    /// </summary>
    public void AddToClan()
    {
        string randomName = Constants.Lion_Names[Random.Range(0, Constants.Lion_Names.Length)];

        gameObject.GetComponent<Controller>().Name = randomName;
        gameObject.GetComponent<Controller>().name = randomName;
        gameObject.GetComponent<Controller>().IsEnemy = false;
        gameObject.GetComponent<Controller>().Start();
        gameObject.GetComponent<BehaviorTree>().enabled = true;
        gameObject.GetComponent<Controller>().PlayAnimation("Rest");
        gameObject.gameObject.tag = "PlayerPartner";



        gameObject.GetComponent<PlayerStatsSystem>().enabled = true;



        gameObject.GetComponent<Controller>().DataKey = randomName + Random.Range(1, 15);

        gameObject.GetComponent<Controller>().SaveData();

        SingletonForScripts<UIReferenceManager>.Instance.HideButton("JoinClan");
    }


    /// <summary>
    /// Path object that CalculateElectricAttackPath rebuilds for drawing the dash route.
    /// </summary>
    NavMeshPath path;
    /// <summary>
    /// elapsed adds frame time, and a new NavMesh path is computed once it passes 1 s, keeping the
    /// remainder; the corners are drawn as red debug lines, which show only in the editor.
    /// </summary>
    private void CalculateElectricAttackPath( Transform target)
    {
        

        path = new NavMeshPath();

        
       

        elapsed += Time.deltaTime;
        if (elapsed > 1.0f)
        {
            elapsed -= 1.0f;
            NavMesh.CalculatePath(transform.position, target.position, NavMesh.AllAreas, path);
        }
        for (var i = 0; i < path.corners.Length - 1; i++)
        {
            Debug.DrawLine(path.corners[i], path.corners[i + 1], Color.red);
        }

    }

    /// <summary>
    /// Seconds since the last path calculation.
    /// </summary>
    float elapsed;

}
