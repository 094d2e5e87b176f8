/*
 * Controls a non-player animal's life cycle on top of Animal: Start copies the inspector values
 * into Animal's state, passes the player, walk points and leader to the behavior tree, then
 * disables the tree, animator and nav agent. gethit (limited to one hit per second) and
 * getPowerhit (no limit) lower health, show a short-lived health bar and refill health from packs,
 * and on the final death grant XP, report quests, schedule a respawn on the LevelManager and tag
 * the object "JoinClan" or "Dead". A "Dead" body is used up through EatObject, and a "JoinClan"
 * one becomes a partner through JoinClan. FixedUpdate slowly regenerates health, using the timer
 * that each hit restarts. Start must run before any hit, because Player and levelManager are set
 * there.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using UnityStandardAssets.Utility;
public class Charactor : Animal
{
	public int speed;
	public int damge;
	/// <summary>
	/// Acts as the maximum health: hits refill to it when a pack is used, and regeneration is
	/// capped at it.
	/// </summary>
	public float Health;
	/// <summary>
	/// Number of full refills left. When health drops to zero or below and packs remain, one is
	/// used and health goes back to Health.
	/// </summary>
	public int HealthPack;
	/// <summary>
	/// Number of EatObject calls the body allows before it is removed.
	/// </summary>
	public int DeadPack;
	public bool IsDeath;
	public bool IsAiActive;
	/// <summary>
	/// Blocks gethit until ResetHit clears it one second later. QuickDeath also sets it.
	/// </summary>
	public bool ishit;
	public bool isAttacked;

	public Vector3 HealthBarDisplayHeight;
	public GameObject Follower;
	public string WalkAreaName;
	public SharedGameObjectList AreaList;
	private Controller Player;
	private GameObject HealthSystem;
	private SharedGameObjectList PlayerList;
	public GameObject HitObject;
	public GameObject HitEffect;
	public GameObject ClawEffect;
	private LevelManager levelManager;
	public BehaviorTree PartnerAI;
    public BehaviorTree EnemeyAI;
     
	// deference health indiaction
	private float HealthStartTime ;
	private float Healthdelay;
	private float HealthcurrentTime ;
	private float storeSpeed;
	/// <summary>
	/// Health added per regeneration tick. A tick happens once every Healthdelay seconds.
	/// </summary>
	private float HealthIncreaseby = 0.01f;
	// Use this for initialization
	void Start ()
	{
		// An object already marked dead skips all setup, so Player and levelManager stay unset.
		if (IsDeath == true) {
			return;
		}
		setHealthPack (HealthPack);
		setSpeed (speed);
		setHealth (Health);
		setDamageAmount (damge);
		CharactorAnimator = gameObject.GetComponent<Animator> ();
		Player = GameObject.FindWithTag ("Player").GetComponent<Controller> ();
		if (GameObject.FindWithTag ("LevelManager")) {
			levelManager = GameObject.FindWithTag ("LevelManager").GetComponent<LevelManager> ();
		}
		// If this object also has a Controller, the EnemeyAI field receives the target. Otherwise
		// the BehaviorTree on this object does.
		if (gameObject.GetComponent<Controller> () != null) {

			EnemeyAI.SetVariableValue ("PlayerTarget", Player.gameObject);
		} else if (transform.GetComponent<BehaviorTree> () != null) {

			transform.GetComponent<BehaviorTree> ().SetVariableValue ("PlayerTarget", Player.gameObject);
		}
			if (WalkAreaName != string.Empty) {
				// GetComponentsInChildren also returns the area's own transform, so the area root
				// is added as a walk point along with its children.
				Transform[] WalkPoints = GameObject.Find (WalkAreaName).transform.GetComponentsInChildren<Transform> ();
				foreach (Transform Child in WalkPoints) {
					AreaList.Value.Add (Child.gameObject);
				}
				transform.GetComponent<BehaviorTree> ().SetVariable ("WalkArea", AreaList);	
			}
				
			if (Follower != null) {

				transform.GetComponent<BehaviorTree> ().SetVariableValue ("Leader", Follower);
			}

		// The tree, animator and nav agent are left disabled. Nothing in this class turns them
		// back on.
		if (transform.GetComponent<BehaviorTree> () != null) {
			GetComponent<BehaviorTree> ().enabled = false;
		}
		GetComponent<Animator>().enabled = false;
		if (transform.GetComponent<NavMeshAgent> () != null) {
			GetComponent<NavMeshAgent> ().enabled = false;
		}

	}
	/// <summary>
	/// Kills at once, skipping health packs and the one-second hit guard. The ElectricAttack
	/// activity is reported in every branch, and the tutorial step is completed only the first
	/// time.
	/// </summary>
	public void QuickDeath()
	{
			SingletonForScripts<SoundManager>.Instance.playAnimalSound("Roar");
		setHealth (0);
		ishit = true;
		IsDeath = true;
		QuestKillDataSend ();
		if (!UserPrefs.IsTutorialFinished) 
		{
			if(!UserPrefs.UseElectricAttackTutorial && GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().Tutorial == TutorialManager.TutorialState.UseElectricAttack)
			{
				UserPrefs.UseElectricAttackTutorial = true;
				UserPrefs.Save ();
				GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().CompleteTutorial();
				SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Survival", "ElectricAttack");
			}
			else
			{
				SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Survival", "ElectricAttack");
			}
		}
		else
		{
			SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Survival", "ElectricAttack");
		}
		// The coroutine runs on the LevelManager rather than on this object, so it is not tied to
		// this object's lifetime. It receives the name as a string.
		levelManager.StartCoroutine (initNewAndDestroyOld (name));
		gameObject.tag = "Dead";
		PlayAnimation ("Death");
		GetComponent<CapsuleCollider> ().enabled = true;
		GetComponent<Rigidbody> ().isKinematic = true;
		gameObject.GetComponent<NavMeshAgent> ().enabled = false;
		if (SingletonForScripts<QualitySetting>.Instance.Blood == true) {
			// The blood effect is parented to the body, so it follows the body and is destroyed
			// with it.
			var NewBlood = (GameObject)Instantiate (Resources.Load ("Effects/bloodSpread"), transform.position, Quaternion.identity);
			NewBlood.transform.parent = gameObject.transform; 
		}
	}
	/// <summary>
	/// Example: Health 100, HealthPack 1. A hit for 60 leaves 40. A later hit for 60 reaches -20,
	/// uses the pack and refills to 100. Only once health reaches zero again with no packs left
	/// does the death branch run.
	/// </summary>
	public void gethit (float damageAmount)
	{

		if (ishit == false) {
			Start_Helath ();
			PlaySound ();
			if (HealthSystem == null) {
				// Only the first hit creates a bar, and it is destroyed two seconds later. Hits
				// while the bar exists just update it.
				HealthSystem = (GameObject)Instantiate (Resources.Load ("UIPrefabs/EnemyHealthBar"), Vector3.zero, Quaternion.identity);
				Invoke ("DestroyHealthSystem", 2f);
			}
			ishit = true;
			isAttacked = true;
			setHealth (getHealth () - damageAmount);
			// The integer Random.Range excludes its upper bound, so each hit gives 3 to 6 XP.
			levelManager.IncreaseInXp (Random.Range (3, 7));
			Invoke ("ResetHit", 1f);
			if (HealthSystem != null) {
				HealthSystem.transform.GetChild (0).GetComponent<HealthSystem> ().SetReferanceHealth (Health, getHealth (), HealthPack, getHealthPack ());

			}
			if (getHealth () <= 0f) {
				if (getHealthPack () > 0) {
					setHealthPack (getHealthPack () - 1);
					setHealth (Health);
				} else {
					// The IsDeath guard makes sure the death rewards are granted only once.
					if (IsDeath == false) {
						IsDeath = true;
						levelManager.IncreaseInXp (Constants.XpKillAnimal);
						QuestKillDataSend();
						if(!UserPrefs.IsTutorialFinished && !UserPrefs.UseElectricAttackTutorial && GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().Tutorial == TutorialManager.TutorialState.UseElectricAttack)
						{
							UserPrefs.UseElectricAttackTutorial = true;
							UserPrefs.Save ();
							GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().CompleteTutorial();
						}
						// The else belongs only to this AttackAnimal check, so no respawn is
						// scheduled when that tutorial step completes here.
						if(!UserPrefs.IsTutorialFinished && !UserPrefs.AttackAnimalTutorial && GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().Tutorial == TutorialManager.TutorialState.AttackAnimal)
						{
							UserPrefs.AttackAnimalTutorial = true;
							UserPrefs.Save ();
							GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().CompleteTutorial();
						}
						else
						{
							levelManager.StartCoroutine (initNewAndDestroyOld (name));
						}

						Destroy (HealthSystem);
						// The boss is recognised by its name here, while getPowerhit uses the
						// "EnemyBoss" tag.
						if (GetComponent<Controller> () != null && !name.Contains ("WolfMaleBoss")) {
							// A dying object with a Controller becomes a clan candidate instead of
							// a corpse.
							gameObject.tag = "JoinClan";
						} else {
							if (name.Contains ("WolfMaleBoss")) {
								GameObject.FindWithTag ("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.ScreenOverlay> ().enabled = false;
								GameObject.FindWithTag ("MainCamera").GetComponent<SmoothFollow> ().RotationY = 0;
								levelManager.IncreaseInXp (Constants.XpKillAnimal * 10);
								Destroy (gameObject, 3f);
							}
							GetComponent<CapsuleCollider> ().enabled = true;
							GetComponent<Rigidbody> ().isKinematic = true;
							gameObject.GetComponent<NavMeshAgent> ().enabled = false;
							gameObject.tag = "Dead";
							if (SingletonForScripts<QualitySetting>.Instance.Blood == true) {
								var NewBlood = (GameObject)Instantiate (Resources.Load ("Effects/bloodSpread"), transform.position, Quaternion.identity);
								NewBlood.transform.parent = gameObject.transform; 
							}
						}
					}

				}

			}
		}
	}
	/// <summary>
	/// Unlike gethit, there is no ishit guard, so every call applies damage. Any bar it creates is
	/// destroyed after 0.05 seconds.
	/// </summary>
	public void getPowerhit (float damageAmount)

	{
		if (HealthSystem == null) {
			HealthSystem = (GameObject)Instantiate (Resources.Load ("UIPrefabs/EnemyHealthBar"), Vector3.zero, Quaternion.identity);
			Invoke ("DestroyHealthSystem", 0.05f);
		}
		PlaySound ();
		Start_Helath ();
		setHealth (getHealth () - damageAmount);
		levelManager.IncreaseInXp (Random.Range (3, 7));
		if (HealthSystem != null) {
			HealthSystem.transform.GetChild (0).GetComponent<HealthSystem> ().SetReferanceHealth (Health, getHealth (), HealthPack, getHealthPack ());

		}
		if (getHealth () <= 0f) {
			if (getHealthPack () > 0) {
				setHealthPack (getHealthPack () - 1);
				setHealth (Health);
			} else {
				if (IsDeath == false) {
					IsDeath = true;
					levelManager.IncreaseInXp (Constants.XpKillAnimal);
					QuestKillDataSend();
					// Unlike gethit, the respawn here is scheduled whatever the tutorial state.
					levelManager.StartCoroutine (initNewAndDestroyOld (name));
					Destroy (HealthSystem);
					if (GetComponent<Controller> () != null && !gameObject.CompareTag ("EnemyBoss")) { 
						gameObject.tag = "JoinClan";
					} else {
						if (gameObject.CompareTag ("EnemyBoss")) {
							GameObject.FindWithTag ("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.ScreenOverlay> ().enabled = false;
							GameObject.FindWithTag ("MainCamera").GetComponent<SmoothFollow> ().RotationY = 0;
							levelManager.IncreaseInXp (Constants.XpKillAnimal * 10);
							Destroy (gameObject, 3f);
						}
						GetComponent<CapsuleCollider> ().enabled = true;
						GetComponent<Rigidbody> ().isKinematic = true;
						gameObject.GetComponent<NavMeshAgent> ().enabled = false;
						gameObject.tag = "Dead";
						if (SingletonForScripts<QualitySetting>.Instance.Blood == true) {
							var NewBlood = (GameObject)Instantiate (Resources.Load ("Effects/bloodSpread"), transform.position, Quaternion.identity);
							NewBlood.transform.parent = gameObject.transform; 
						}
					}
				}

			}

		}
	}
	/// <summary>
	/// Example: "Fox(Clone)" waits 8 seconds, looks for a "FoxArea" object and, if found, loads
	/// "WolfPrefabsRagdoll/Fox". The prefab is placed at x offset -20..19 and z offset -40..39,
	/// since integer Random.Range excludes its upper bound.
	/// </summary>
	private System.Collections.IEnumerator initNewAndDestroyOld(string name)
	{
		yield return new WaitForSeconds (8f);
		if (GameObject.Find (name.Replace ("(Clone)", string.Empty) + "Area")) {
			var NewCharactor = (GameObject)Instantiate (Resources.Load ("WolfPrefabsRagdoll/" + name.Replace ("(Clone)", string.Empty)), GameObject.Find (name.Replace ("(Clone)", string.Empty) + "Area").transform.position + new Vector3 (Random.Range (-20, 20), 0, Random.Range (-40, 40)), Quaternion.identity);
			// The new object gets the base name without "(Clone)", so later respawns find the same
			// area and prefab.
			NewCharactor.name = name.Replace ("(Clone)", string.Empty);

		}
	}
	/// <summary>
	/// Works only on bodies tagged "Dead". Example: DeadPack 3 needs three calls. The third hides
	/// the Grab and Eat buttons, removes the tag so the body can't be eaten again, reports the
	/// Fight activity and destroys it after 2 seconds.
	/// </summary>
	public void EatObject ()
	{

		if (gameObject.tag == "Dead") {

			DeadPack--;
			if (DeadPack <= 0) {
				SingletonForScripts<UIReferenceManager>.Instance.HideButton ("Grab");
				// Clamped so a negative starting value doesn't stay below zero.
				DeadPack = 0;
				gameObject.tag = "Untagged";
				SingletonForScripts<UIReferenceManager>.Instance.HideButton ("Eat");
				gameObject.GetComponent<CapsuleCollider> ().enabled = false;
				gameObject.GetComponent<NavMeshAgent> ().enabled = false;
				gameObject.GetComponent<Rigidbody> ().isKinematic = false;
				SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity ("Fight", gameObject.name);
				Destroy (gameObject, 2);

			}

		}

	}

	/// <summary>
	/// Called by name through Invoke one second after gethit, which reopens the hit window.
	/// </summary>
	public void ResetHit ()
	{
		ishit = false;
	}

	/// <summary>
	/// Invoked by name after the bar's lifetime runs out.
	/// </summary>
	public void DestroyHealthSystem ()
	{
		Destroy (HealthSystem);
	}

	/// <summary>
	/// Works only while an object tagged "Player" exists. The target is refreshed in the behavior
	/// tree before damage is applied.
	/// </summary>
	public void Attack ()
	{
		if (GameObject.FindWithTag ("Player")) {
			if (gameObject.GetComponent<Controller> () != null) {
				EnemeyAI.SetVariableValue ("PlayerTarget", Player.gameObject);
			} else if (transform.GetComponent<BehaviorTree> () != null) {
				transform.GetComponent<BehaviorTree> ().SetVariableValue ("PlayerTarget", Player.gameObject);
			}
			PlaySound ();
			Player = GameObject.FindWithTag ("Player").GetComponent<Controller> ();
			HitObject = Player.gameObject;
			// Deals this animal's damge value to the player's Controller.
			Player.gethit (damge);
			if (HitEffect != null) {
				HitEffect.SetActive (true);
			}
			if (ClawEffect != null) {
				ClawEffect.SetActive (true);
			}
		}
	}

	void FixedUpdate ()
	{
		// A dead animal never regenerates.
		if (IsDeath == true) {

			return;
		}
		if (getHealth () < Health) {
			Update_IncreaseHelath ();
		}

	}
	#region reference health increse
	/// <summary>
	/// Each hit restarts the timer, so the first regeneration tick comes one full delay after the
	/// latest hit.
	/// </summary>
	public void Start_Helath ()
	{
		// The delay is a tenth of Constants.IncreaseEnemyHealthBy, so a value of 5 gives one tick
		// every 0.5 seconds.
		Healthdelay = Constants.IncreaseEnemyHealthBy / 10f;
		HealthStartTime = Time.time;
	}
	//This will allow us to run the timer 
	public void Update_IncreaseHelath ()
	{
		// Called from FixedUpdate only while health is below maximum.
		HealthcurrentTime = Time.time - HealthStartTime;
		IncreseInHealth (HealthTimeRecord ());
        
	}

	//Adjusting Time From start/
	public float HealthTimeRecord ()
	{
		//If the current time is greater then the delay update the time 
		if (HealthcurrentTime > Healthdelay) {
 
			// Set a new time 
			HealthcurrentTime = 0.0f; 
			// Restarting the start time makes ticks land once per delay period, not on every fixed
			// step after the first delay.
			HealthStartTime = Time.time;  
			return HealthIncreaseby;

		} else {
			return 0.0f;
		}

	}

	/// <summary>
	/// Health at zero or below never regenerates. Example: max 100, health 99.995, a 0.01 tick
	/// reaches 100.005, which is capped back to 100.
	/// </summary>
	public void IncreseInHealth (float Value)
	{
		if (getHealth () > 0) {
			setHealth (getHealth () + Value);
			if (getHealth () >= Health) {
				setHealth (Health);
			}
		}

	}
	#endregion

	public void JoinClan ()
	{
		// Picks a random partner name. Integer Random.Range excludes the upper bound, so any index
		// into Lion_Names is valid.
		string PartnerName = Constants.Lion_Names [Random.Range (0, Constants.Lion_Names.Length)];
		if (GetComponent<Controller> ().isFemale == false) {

			// Both branches instantiate the same partner prefab at this animal's position and
			// rotation.
			GameObject Partner = (GameObject)Instantiate (Resources.Load ("Prefabs/SnowLeopard_Player_Partner"), transform.position, transform.rotation);
			Partner.GetComponent<Controller> ().Name = PartnerName;
			Partner.name = PartnerName;
			// The data key is this object's name plus a number from 1 to 14.
			Partner.GetComponent<Controller> ().DataKey = name + Random.Range (1, 15);
			Partner.GetComponent<Controller> ().SaveData ();
		} else if (GetComponent<Controller> ().isFemale == true) {

			GameObject PartnerFemale = (GameObject)Instantiate (Resources.Load ("Prefabs/SnowLeopard_Player_Partner"), transform.position, transform.rotation);
			PartnerFemale.GetComponent<Controller> ().Name = PartnerName;
			PartnerFemale.name = PartnerName;
			PartnerFemale.GetComponent<Controller> ().DataKey = name + Random.Range (1, 15);
			PartnerFemale.GetComponent<Controller> ().SaveData ();
		}
		// The player is saved after the partner, then this object is removed.
		GameObject.FindWithTag ("Player").GetComponent<Controller> ().SaveData ();
		Destroy (gameObject);
	}
	private void QuestKillDataSend()
	{
		// checking Survival Quest complete or not
		SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Survival",gameObject.name);
		// checking Fight Quest complete or not
		SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Fight",gameObject.name);

	}
	private void OnTriggerEnter (Collider other)
	{ 
	}
	private void OnTriggerExit (Collider other)
	{ 
	}

	/// <summary>
	/// Each check is independent, so a name can play several sounds. "Lioness" matches "Lion" twice
	/// and "Lioness" once, playing three sounds, and "PolarBear" plays "Attack" twice.
	/// </summary>
	public void PlaySound(){
		if (name.Contains ("Lion")) {
			SingletonForScripts<SoundManager>.Instance.playAnimalSound ("Roar");
		}
		if (name.Contains ("Lioness")) {
			SingletonForScripts<SoundManager>.Instance.playAnimalSound ("Roar");
		}
		if (name.Contains ("Stag")) {
			SingletonForScripts<SoundManager>.Instance.playAnimalSound ("Stag");
		}
		if (name.Contains ("Deer")) {
			SingletonForScripts<SoundManager>.Instance.playAnimalSound ("Stag");
		}
		if (name.Contains ("RHINOCEROS")) {
			SingletonForScripts<SoundManager>.Instance.playAnimalSound ("Rhino");
		}
		if (name.Contains ("Lion")) {
			SingletonForScripts<SoundManager>.Instance.playAnimalSound ("Lioness");
		}
		if (name.Contains ("Elephant")) {
			SingletonForScripts<SoundManager>.Instance.playAnimalSound ("Elephant");
		}
		if (name.Contains ("Zebra")) {
			SingletonForScripts<SoundManager>.Instance.playAnimalSound ("Zebra");
		}
		if (name.Contains ("Fox")) {
			SingletonForScripts<SoundManager>.Instance.playAnimalSound ("Fox");
		}
		if (name.Contains ("Leopard")) {
			SingletonForScripts<SoundManager>.Instance.playAnimalSound ("Leopard");
		}
		if (name.Contains ("Hyena")) {
			SingletonForScripts<SoundManager>.Instance.playAnimalSound ("Hyena");
		}
		if (name.Contains ("Rabbit")) {
			SingletonForScripts<SoundManager>.Instance.playAnimalSound ("Rabbit");
		}
		if (name.Contains ("Rabbit")) {
			SingletonForScripts<SoundManager>.Instance.playAnimalSound ("Rabbit");
		}
		if (name.Contains ("Buffalo")) {
			SingletonForScripts<SoundManager>.Instance.playAnimalSound ("Buffalo");
		}
		if (name.Contains ("Bear")) {
			SingletonForScripts<SoundManager>.Instance.playAnimalSound ("Attack");
		}
		if (name.Contains ("PolarBear")) {
			SingletonForScripts<SoundManager>.Instance.playAnimalSound ("Attack");
		}
	}
	/// <summary>
	/// Plays the shared fight effect, with no dependence on the animal's name.
	/// </summary>
	public void FightEffectSound(){
		SingletonForScripts<SoundManager>.Instance.playGameEffectSound ("FightEffect");
	}
}
