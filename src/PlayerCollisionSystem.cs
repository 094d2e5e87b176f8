/*
 * Turns the character's trigger contacts into gameplay flags and UI buttons. OnTriggerEnter,
 * OnTriggerStay and OnTriggerExit match the other collider's tag. They set flags such as canEat,
 * canDrink, canAttack and inDenArea, store the matching object in fields like TargetObject or
 * DenObject, and show or hide named buttons through the UIReferenceManager singleton. None of this
 * runs unless the Controller on the same object is active; for an inactive character, only Water
 * changes its NavMeshAgent offset. Awake must cache the Controller before Start and the handlers
 * use it.
 */
using UnityEngine;

public class PlayerCollisionSystem : MonoBehaviour
{
	/// <summary>
	/// True between entering and leaving a DenArea trigger; the Mate check reads DenObject only
	/// while this is true.
	/// </summary>
	public bool inDenArea;
	public bool isSwim;
	public bool canEat;
	public bool canDrink;
	public bool isSprint;
	public bool isSneak;
	public bool ishitRagdoll;
	public bool canAttack;
	/// <summary>
	/// The attack target, set on entering an Enemy or EnemyBoss trigger and cleared on leaving one.
	/// </summary>
	public GameObject TargetObject;
	public GameObject DenObject;
	public GameObject MateObject;
	/// <summary>
	/// The object to eat or grab, set by Dead, Eatable and Cub contacts and cleared when leaving
	/// any of them.
	/// </summary>
	public GameObject TargetEatObject;
	public GameObject ClanObject;

	Controller _controller;
	public GameObject RaddollBones;

	/// <summary>
	/// Awake runs before Start, so _controller is ready for the isActive check in Start and in
	/// every trigger handler.
	/// </summary>
	void Awake ()
	{

		_controller = GetComponent<Controller> ();

		isSwim = false;
		isSneak = false;

	}
	void Start() {



		// Only the active character hides these context buttons at start; trigger entries show
		// them again later.
		if (_controller.isActive) {
						SingletonForScripts<UIReferenceManager>.Instance.HideButton ("Eat");
						SingletonForScripts<UIReferenceManager>.Instance.HideButton ("Drink");
						SingletonForScripts<UIReferenceManager>.Instance.HideButton ("Mate");
						SingletonForScripts<UIReferenceManager>.Instance.HideButton ("Pee");
						SingletonForScripts<UIReferenceManager>.Instance.HideButton ("Sleep");
		}
	}
	void OnTriggerEnter(Collider other)
	{

		// An inactive character in water gets its agent base offset lowered to -0.45;
		// OnTriggerExit restores it to 0.03.
		if (!_controller.isActive) {
			if (other.gameObject.tag=="Water") {
				this.gameObject.GetComponent<NavMeshAgent>().baseOffset= -0.45f;
			}
						return;
		}
		if (other.gameObject.tag == "DenArea") {
			inDenArea=true;
			DenObject=other.gameObject;
			// Den stats appear only after the tutorial, but inDenArea and DenObject are set either
			// way.
			if(UserPrefs.IsTutorialFinished)
				{
				SingletonForScripts<UIReferenceManager> .Instance.ShowButton ("DenStats");
				other.GetComponent<DenScript>().DisplayStats();
			}
		}
		// For a den this character does not own, Pee is offered. During the tutorial, if the
		// mark-den step is not yet done, the directional arrows are cleared and the first child of
		// the Pee button is shown.
		if (other.gameObject.tag == "DenArea" && !other.gameObject.GetComponent<DenScript>().OwnDen ) {
			SingletonForScripts<UIReferenceManager> .Instance.ShowButton ("Pee");
			if(!UserPrefs.IsTutorialFinished)
			{
				if(!UserPrefs.MarkDenTutorial)
				{
					GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().OffAllDirectionalArrow();
					SingletonForScripts<UIReferenceManager> .Instance.GetButtonReferance("Pee").transform.GetChild(0).gameObject.SetActive(true);
				}
			}
		}
		// For an owned den, Sleep is offered. During the tutorial, once marking is done, the first
		// child of the Sleep button is shown.
		if (other.gameObject.tag == "DenArea" && other.gameObject.GetComponent<DenScript>().OwnDen ) {
			SingletonForScripts<UIReferenceManager> .Instance.ShowButton ("Sleep");
			if(!UserPrefs.IsTutorialFinished)
			{
				if(UserPrefs.MarkDenTutorial)
				{
					SingletonForScripts<UIReferenceManager> .Instance.GetButtonReferance("Sleep").transform.GetChild(0).gameObject.SetActive(true);
				}
			}

		}
		// canEat and TargetEatObject are set even while the tutorial keeps Eat and Store hidden.
		if(other.gameObject.tag=="Dead")
		{	if(UserPrefs.IsTutorialFinished)
			{
				SingletonForScripts<UIReferenceManager> .Instance.ShowButton ("Eat");
				SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Store");
			}	
			canEat=true;
			TargetEatObject=other.gameObject;
		}
		if (other.gameObject.tag == "Enemy") {
			canAttack=true;
			TargetObject=other.gameObject;
		}
		if (other.gameObject.tag == "EnemyBoss") {
			canAttack=true;
			TargetObject=other.gameObject;
		}
		if(other.gameObject.tag == "Eatable")
		{
			canEat=true;
			TargetEatObject=other.gameObject;
			
		}
		// Grab is offered only for a draggable GrabObject, but the cub becomes TargetEatObject in
		// every case.
		if(other.gameObject.tag == "Cub")
		{
			if(other.gameObject.GetComponent<GrabObject>()){
				if(	other.gameObject.GetComponent<GrabObject>().isDragAble)
				{
					SingletonForScripts<UIReferenceManager> .Instance.ShowButton ("Grab");
				}
			}
			TargetEatObject=other.gameObject;
		}
		if (other.gameObject.tag == "JoinClan") {
			// The partner count is the number of PlayerPartner-tagged objects in the scene;
			// JoinClan is offered only while that count is below Constants.MaxPartnerCount.
			if(getPartnerCount() < Constants.MaxPartnerCount){
				SingletonForScripts<UIReferenceManager> .Instance.ShowButton ("JoinClan");
				ClanObject=other.gameObject;
			}
			
		}
		if (other.gameObject.tag == "PlayerPartnerUnJoined") {
			if(getPartnerCount() < Constants.MaxPartnerCount){
				SingletonForScripts<UIReferenceManager> .Instance.ShowButton ("JoinClan");
				ClanObject=other.gameObject;
			}

		}
		// Entering water sets the swim state and resets stamina. It also moves the first capsule
		// collider's center to (0, 1, 0.5), shows Drink, hides Sprint and ElectricAttack, and dims
		// the stats panel to 0.3 alpha with input disabled. OnTriggerExit reverses these steps.
		if (other.gameObject.tag == "Water") {
			//Sound
			SingletonForScripts<SoundManager>.Instance.playAnimalSound("Water");
			isSwim=true;
			_controller.ResetStamina();
			GetComponents<CapsuleCollider>()[0].center=new Vector3(0f,1f,0.5f);
			SingletonForScripts<UIReferenceManager> .Instance.ShowButton ("Drink");
			SingletonForScripts<UIReferenceManager> .Instance.HideButton ("Sprint");
			SingletonForScripts<UIReferenceManager> .Instance.HideButton ("ElectricAttack");
			canDrink=true;
			if(!UserPrefs.IsTutorialFinished)
			{
				if(!UserPrefs.DrinkTutorial)
				{
					GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().OffAllDirectionalArrow();
					SingletonForScripts<UIReferenceManager> .Instance.GetButtonReferance("Drink").transform.GetChild(0).gameObject.SetActive(true);
				}
			}
			SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("PlayerStatsArea").GetComponent<CanvasGroup>().alpha = 0.3f;
			SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("PlayerStatsArea").GetComponent<CanvasGroup>().interactable = false;
			SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("PlayerStatsArea").GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
		// Mate needs all of these: inside a den this character owns, a living female
		// PlayerPartner, and CurrentLevel of at least 1. Because && short-circuits, DenObject is
		// read only when inDenArea is true.
		if(inDenArea && DenObject.GetComponent<DenScript>().OwnDen && other.gameObject.tag == "PlayerPartner" && !other.GetComponent<Controller>().IsDeath && other.GetComponent<Controller>().isFemale && UserPrefs.CurrentLevel>=1)
		{	SingletonForScripts<UIReferenceManager> .Instance.ShowButton ("Mate");
			MateObject=other.gameObject;

		}
		// Sneak is not offered while sprinting; OnTriggerStay checks again each physics step, so
		// the button appears once sprinting stops.
		if(other.gameObject.tag == "SneakArea" &&  !isSprint){
			SingletonForScripts<UIReferenceManager> .Instance.ShowButton ("Sneak");
		}
		if(other.gameObject.tag=="Graveyard")
		{
			SingletonForScripts<EffectReferance> .Instance.ShowEffect("DustStorm");
		}
		// A power-up pickup bumps and saves its counter, destroys the pickup, checks the quest
		// activity and refreshes the special attack buttons; PowerAttack below follows the same
		// steps.
		if(other.gameObject.tag=="ElectricAttack")
		{
			UserPrefs.ElectricAttack++;
			UserPrefs.Save();
			Destroy(other.gameObject);
			SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Survival","FindElectricAtack");

			//Sound
			SingletonForScripts<SoundManager>.Instance.playGameEffectSound("PowerUp");
			SingletonForScripts<GameManager>.Instance.SpecialAttackButtons();
		}		
		if(other.gameObject.tag=="PowerAttack")
		{
			UserPrefs.PowerAttack++;
			UserPrefs.Save();
			Destroy(other.gameObject);
			SingletonForScripts<QuestManager>.Instance.CheckCompletedActivity("Survival","FindPowerAtack");

			//Sound
			SingletonForScripts<SoundManager>.Instance.playGameEffectSound("PowerUp");
			SingletonForScripts<GameManager>.Instance.SpecialAttackButtons();
		}


	}

	/// <summary>
	/// Mirrors OnTriggerEnter for the active character; JumpPosition is handled only here, on exit,
	/// and plays JumpAttack.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		if (!_controller.isActive) {	
			if (other.gameObject.tag=="Water") {
				this.gameObject.GetComponent<NavMeshAgent>().baseOffset=0.03f;
			}
						return;
		}
		if (other.gameObject.tag == "JumpPosition") {
			_controller.PlayAnimation("JumpAttack");
		}
		// Leaving a den clears the den state and hides all three den buttons.
		if (other.gameObject.tag == "DenArea") {
			inDenArea=false;
			DenObject=null;
			SingletonForScripts<UIReferenceManager> .Instance.HideButton ("Pee");
			SingletonForScripts<UIReferenceManager> .Instance.HideButton ("Sleep");
			SingletonForScripts<UIReferenceManager> .Instance.HideButton ("DenStats");
		}
		if (other.gameObject.tag == "Enemy") {
			canAttack=false;
			TargetObject=null;
		}
		if (other.gameObject.tag == "EnemyBoss") {
			canAttack=false;
			TargetObject=null;
		}
		if(other.gameObject.tag=="Dead")
		{	SingletonForScripts<UIReferenceManager> .Instance.HideButton ("Eat");
			SingletonForScripts<UIReferenceManager>.Instance.HideButton("Store");
			canEat=false;
			TargetEatObject=null;
		}
		if(other.gameObject.tag=="Eatable")
		{	SingletonForScripts<UIReferenceManager> .Instance.HideButton ("Eat");
			canEat=false;
			TargetEatObject=null;
		}
		if (other.gameObject.tag == "JoinClan") {
			SingletonForScripts<UIReferenceManager> .Instance.HideButton ("JoinClan");
			ClanObject=null;
		}
		if (other.gameObject.tag == "PlayerPartnerUnJoined") {
			SingletonForScripts<UIReferenceManager> .Instance.HideButton ("JoinClan");
			ClanObject=null;
		}
		if (other.gameObject.tag == "Water") {
			isSwim=false;
			SingletonForScripts<UIReferenceManager> .Instance.HideButton ("Drink");
			SingletonForScripts<UIReferenceManager> .Instance.ShowButton ("Sprint");
			GetComponents<CapsuleCollider>()[0].center=new Vector3(0f,0.6f,0.6f);
			// ElectricAttack comes back only after the tutorial, though entering water hid it in
			// every case.
			if(UserPrefs.IsTutorialFinished)
			{
				SingletonForScripts<UIReferenceManager> .Instance.ShowButton ("ElectricAttack");
			}
			canDrink=false;
			SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("PlayerStatsArea").GetComponent<CanvasGroup>().alpha = 1f;
			SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("PlayerStatsArea").GetComponent<CanvasGroup>().interactable = true;
			SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("PlayerStatsArea").GetComponent<CanvasGroup>().blocksRaycasts = true;
		}
		if (other.gameObject.tag == "SneakArea") {
			SingletonForScripts<UIReferenceManager> .Instance.HideButton ("Sneak");
			isSneak=false;
		}
		// Leaving any female PlayerPartner hides Mate and clears MateObject, whether or not it was
		// the stored partner.
		if(other.gameObject.tag == "PlayerPartner" && other.GetComponent<Controller>().isFemale)
		{	SingletonForScripts<UIReferenceManager> .Instance.HideButton ("Mate");
			MateObject=null;
			
		}
		if(other.gameObject.tag=="Graveyard")
		{
			SingletonForScripts<EffectReferance> .Instance.HideEffect("DustStorm");
		}
		if(other.gameObject.tag == "Cub")
		{
				SingletonForScripts<UIReferenceManager> .Instance.HideButton ("Grab");
			TargetEatObject=null;
		}
	}
	/// <summary>
	/// Runs every physics step during an overlap and shows buttons again that another trigger's
	/// exit may have hidden, such as Eat after leaving one of two overlapping food objects.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		if (!_controller.isActive) {
						return;
		}
		if (other.gameObject.tag == "DenArea" && !other.gameObject.GetComponent<DenScript>().OwnDen) {
			SingletonForScripts<UIReferenceManager> .Instance.ShowButton ("Pee");
		}
		if (other.gameObject.tag == "JoinClan") {
			// The ClanObject==null check keeps the first clan object found until its exit clears
			// the field.
			if(getPartnerCount() < Constants.MaxPartnerCount && ClanObject==null){
				SingletonForScripts<UIReferenceManager> .Instance.ShowButton ("JoinClan");
				ClanObject=other.gameObject;
			}
			
		}
		if(other.gameObject.tag=="Dead" ) 
		{	
			// Unlike OnTriggerEnter, this sets canEat and TargetEatObject only after the tutorial.
			if(UserPrefs.IsTutorialFinished)
			{
				SingletonForScripts<UIReferenceManager> .Instance.ShowButton ("Eat");
				SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Store");
				canEat=true;
				TargetEatObject=other.gameObject;
			}
		}
		if(other.gameObject.tag == "Eatable")
		{   SingletonForScripts<UIReferenceManager> .Instance.ShowButton ("Eat");
			canEat=true;
			TargetEatObject=other.gameObject;
			
		}
		// Only canDrink is refreshed here; the Drink button stays as OnTriggerEnter left it.
		if(other.gameObject.tag == "Water")
		{   
			canDrink=true;
		}
		if(other.gameObject.tag == "SneakArea" &&  !isSprint){
			SingletonForScripts<UIReferenceManager> .Instance.ShowButton ("Sneak");
		}
	}


	public void RagdollEffect()
	{
	}

	/// <summary>
	/// Moves this object 5 units back along world z.
	/// </summary>
	void changeCam()
	{
		transform.position=new Vector3(transform.position.x,transform.position.y,transform.position.z-5f);
	}
	
	/// <summary>
	/// Turns the Animator back on, hides the ragdoll bones and clears ishitRagdoll.
	/// </summary>
	void ResetEffect()
	{
		gameObject.GetComponent<Animator>().enabled=true;
		RaddollBones.SetActive(false);
		ishitRagdoll=false;
	}
	/// <summary>
	/// Searches the scene by tag on every call, so the cost grows with the number of objects
	/// carrying that tag.
	/// </summary>
	int getPartnerCount()
	{
		return GameObject.FindGameObjectsWithTag("PlayerPartner").Length;
	}
	
}
