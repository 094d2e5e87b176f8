/*
 * Lets the player carry a character and then put it down. JoinObject parents PlayerObject to the
 * DragPoint of the Player-tagged Controller and zeroes its local position. It then disables its
 * animators, behavior tree, gravity, navigation and collider, and makes its Rigidbody kinematic.
 * UnJoinObject puts the character down just below this object and unparents it, re-enabling its
 * AI, gravity, collider and agent only when this object's name contains "Cub".
 */
using UnityEngine;

public class GrabObject : MonoBehaviour {
	public CharacterJoint GrabJoin;
	public CharacterJoint PelvisisJoint;
	public GameObject PlayerObject;
	public GameObject PelvisisObject;
	public Animator ObjectAnimator;
	Vector3 GrabPosition;

	public bool isDragAble;


	public void JoinObject()
	{
		PlayerObject.transform.parent=GameObject.FindWithTag("Player").GetComponent<Controller>().DragPoint.transform;
		PlayerObject.transform.localPosition=Vector3.zero;
		ObjectAnimator.enabled=false;
		if(PlayerObject.GetComponent<Charactor>())
		{	PlayerObject.GetComponent<Charactor>().enabled=false;
		}
		PlayerObject.GetComponent<Animator>().enabled=false;
		PlayerObject.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled=false;
		PlayerObject.GetComponent<Rigidbody>().isKinematic = true;
		PlayerObject.GetComponent<Rigidbody>().useGravity = false;
		PlayerObject.GetComponent<NavMeshAgent>().enabled=false;
		PlayerObject.GetComponent<CapsuleCollider>().enabled=false;

	}
	public void UnJoinObject()
	{
		// This runs while still parented, so the coordinates are read in the drag point's space:
		// this object's own local position, lowered by 0.4 on y.
		PlayerObject.transform.localPosition=new Vector3(transform.localPosition.x,transform.localPosition.y-0.4f,transform.localPosition.z);
		if(name.Contains("Cub")){
			if(PlayerObject.GetComponent<Charactor>())
			{	PlayerObject.GetComponent<Charactor>().enabled=true;

			}
			PlayerObject.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled=true;
			PlayerObject.GetComponent<Rigidbody>().isKinematic = true;
			PlayerObject.GetComponent<Rigidbody>().useGravity = true;
			PlayerObject.GetComponent<CapsuleCollider>().enabled=true;
			PlayerObject.GetComponent<NavMeshAgent>().enabled=true;
		}
		ObjectAnimator.enabled=true;
		PlayerObject.transform.parent=null;
	}


}
